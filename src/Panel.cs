/*
 * Base for animated UI panels that tracks an open or closed state. Open and Close play their clip
 * only on a real state change, so repeated calls do not replay it. Start hides the first child
 * without animation and marks the panel closed.
 */
using UnityEngine;


[RequireComponent(typeof(Animation))]
public class Panel : MonoBehaviour {

   public Animation animation;    
    public PanelState myState;

    public virtual void Start () {
        animation= GetComponent<Animation>();
       CloseNoAnim();
        myState = PanelState.Close;
    }

    public virtual void Update () {
	
	}

    public virtual void Open()
    {
        if (!IsOpen())
        {
            myState = PanelState.Open;
            animation.Play("Open");
        }
    }
    public virtual void Close()
    {
        if (IsOpen())
        {
            myState = PanelState.Close;
            animation.Play("Close");
        }
    }
    public virtual bool IsOpen()
    {
        if (myState != PanelState.Open)
        {
            return false;
        }

        return true;
        
    }
    public virtual void CloseNoAnim()
    {
        // Requires at least one child, which holds the visible content.
        transform.GetChild(0).gameObject.SetActive(false);
    }
}

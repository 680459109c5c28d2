/*
 * Click handler: before completion it hides its own object, or its parent when flagged; afterwards
 * it reveals the parent's Complete child and hides itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickFalse : MonoBehaviour,IPointerClickHandler
{
    public bool _isParent;
    public bool _isComplete;

    public void OnPointerClick(PointerEventData data)
    {
        if (!_isComplete) {
            if (!_isParent)
            {
                gameObject.SetActive(false);
                return;
            }
            transform.parent.gameObject.SetActive(false);
            return;
        }
        
            // Needs a Complete child under the parent.
            transform.parent.Find("Complete").gameObject.SetActive(true);
            transform.gameObject.SetActive(false);
    }
}

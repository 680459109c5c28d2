using UnityEngine;

/// <summary>
/// Removes its object on the first frame GameStatu is not Finish.
/// </summary>
public class DestroyObject : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
    {
        if(GameManager.Instance.GameStatu != GameStatu.Finish)
            Destroy(gameObject);
	}
}

/*
 * Lazy singleton base for MonoBehaviours: Instance searches the scene on first access, and Awake
 * lets only the first instance keep the slot while any later duplicate destroys its component, not
 * its GameObject.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static private T instance;

    static public T Instance {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType( typeof( T ) );
            }
            return instance;
        }
    }
    protected bool CheckInstance ()
    {
        if (instance == null) {
            instance = this as T;
        }
        if ( this == Instance ) {
            return true;
        }
        Destroy( this );
        return false;
    }
    protected virtual void Awake () { CheckInstance(); }

}

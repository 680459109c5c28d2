/*
 * The same lazy singleton pattern for Panel subclasses, so singleton panels keep Panel's open and
 * close behavior while duplicates destroy their component in Awake.
 */
using UnityEngine;

public class  SingletonPanel<T> : Panel where T  : Panel
{
    static private T instance;

    static public T Instance {
        get
        {
            if ( instance == null )
            {
                instance = (T)FindObjectOfType( typeof( T ) );
            }
            return instance;
        }
    }
    protected bool CheckInstance ()
    {
        if ( instance == null ) {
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

/*
 * Each frame, asks PointerOnUI.Check about this object. When that returns true, the object is
 * deactivated and callBack runs once, then every handler is removed so a later hide does not fire
 * them again.
 */
using System;
using UnityEngine;

public class ClickHide : MonoBehaviour
{
    public Action callBack;
    void Update()
    {
        if (PointerOnUI.Check(gameObject))
        {
            gameObject.SetActive(false);
            if(callBack!=null)
            {
                callBack.Invoke();
                // GetInvocationList returns an array, so removing handlers from callBack inside
                // the loop does not disturb the iteration; afterwards callBack is null.
                foreach(var v in callBack.GetInvocationList())
                {
                    callBack -= v as Action;
                }
            }
        }

    }
}

/*
 * Pools the merge effects as the children of this object, all hidden in Awake. Get returns the
 * first inactive one or null, and the caller marks it as used by activating it.
 */
using UnityEngine;

public class SheepShowUpEffects : MonoBehaviourStaticSingleton<SheepShowUpEffects>
{
    Transform[] mEffects;
    protected override void Awake()
    {
        base.Awake();
        mEffects = new Transform[this.transform.childCount];
        for (int i = 0; i < mEffects.Length; i++)
        {
            mEffects[i] = this.transform.GetChild(i);
            mEffects[i].SetActive(false);
        }
    }

    public static Transform Get()
    {
        foreach (var v in Instance.mEffects)
        {
            if (!v.ActiveSelf())
            {
                return v;
            }
        }
        return null;
    }
}

/*
 * Lets a component stand in for its GameObject: show or hide it, read its own active flag, or
 * destroy the whole object.
 */
using UnityEngine;

public static class ComponentExtension
{
    public static void SetActive(this Component _com, bool _active)
    {
        _com.gameObject.SetActive(_active);
    }

    public static bool ActiveSelf(this Component _com)
    {
        return _com.gameObject.activeSelf;
    }

    public static void Destroy(this Component _com)
    {
        Object.Destroy(_com.gameObject);
    }
}

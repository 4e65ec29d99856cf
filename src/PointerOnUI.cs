using UnityEngine;

public static class PointerOnUI
{
    /// <summary>
    /// True on the frame a press begins while _obj is shown; the pages it serves cover the screen.
    /// </summary>
    public static bool Check(GameObject _obj)
    {
        return _obj.activeInHierarchy && Input.GetMouseButtonDown(0);
    }
}

/*
 * Static helpers that map positions between the main camera, the UI camera and the screen, using
 * the instance stored in Awake. The cameras and SheepNum are looked up in Start, so the helpers
 * need Start to have run.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    Transform root;
    static UIManager mIns;
    Camera mUICam;
    Camera mMainCam;
    public Transform SheepNum;

    private void Awake()
    {
        mIns = this;
    }

    private void Start()
    {
        mUICam = transform.Find("UICamera").GetComponent<Camera>();
        mMainCam = Camera.main;
        SheepNum =  transform.Find("SheepNum");
    }

    public static Vector3 ConvertToUIPoint(Vector3 _worldPos)
    {
        // Goes world to screen through the main camera, then screen to world through the UI
        // camera, with z flattened onto the UI plane.
        var pos =mIns.mMainCam.WorldToScreenPoint(_worldPos);
        pos = mIns.mUICam.ScreenToWorldPoint(pos);
        pos.z = 0;
        return pos;
    }
    public static Vector3 ConvertToWorldPoint(Vector3 _screenPos)
    {
        return mIns.mMainCam.ScreenToWorldPoint(_screenPos);
    }
    public static Vector3 ConvertScreenToUIPoint(Vector3 _screenPos)
    {
        var pos = mIns.mUICam.ScreenToWorldPoint(_screenPos);
        pos.z = 0;
        return pos;
    }
    public static Transform GetSheepNumTrans()
    {
        return mIns.SheepNum;
    }
}

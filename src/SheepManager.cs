/*
 * Keeps a pool of sheep objects under the scene object SheepPool and hands them out under
 * SheepInScene. The pool and the in-scene set are simply the children of those two transforms. The
 * constructor makes ten sheep from the SheepObj resource, and each reaches the pool when its own
 * Start calls Recycle. The class also sets all in-scene sheep to End or Idle and maps a sheep
 * number to its body color, scale and label color.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SheepManager : Singleton<SheepManager>
{
    Transform mSheepPool;
    Transform mSheepInScene;
    GameObject mSheepObj;
    public SheepManager()
    {
        mSheepPool = GameObject.Find("SheepPool").transform;
        mSheepInScene = GameObject.Find("SheepInScene").transform;
        mSheepObj = Resources.Load<GameObject>("SheepObj");

        

        for (int i=0;i<10;i++)
        {
            AddSheep();
        }
    }
    void AddSheep()
    {
        var sheepObj = GameObject.Instantiate(mSheepObj);
        // Sheep.OnCollisionEnter finds merge partners by the name SheepObj, so this name must stay
        // as set here.
        sheepObj.name = "SheepObj";
    }

    public static Sheep GetSheep()
    {
        // Takes the first pooled child, so the pool must hold at least one sheep; if this empties
        // it, one more sheep is made to refill it.
        var sheep = instance.mSheepPool.GetChild(0);
        sheep.SetParent(instance.mSheepInScene);

        if (instance.mSheepPool.childCount == 0)
        {
            instance.AddSheep();
        }

        return sheep.GetComponent<Sheep>();
    }

    public static void RecycleSheep(Transform _sheep)
    {
        _sheep.SetParent(instance.mSheepPool);
    }

    public static void SetSheepStateEnd()
    {
        SetSheepState(true);
    }
    public static void SetSheepStatePlaying()
    {
        SetSheepState(false);
    }
    static void SetSheepState( bool _isEnd)
    {
         

        foreach(Transform trans in instance.mSheepInScene)
        {
            var sheep = trans.GetComponent<Sheep>();
            if (_isEnd)
            {
                sheep.SetStateEnd();
            }
            else
            {
                sheep.SetStatePlaying();
            }
        }
    }

    public static List<Sheep> GetSheepInSceneList()
    {
        List<Sheep> sheepList = new List<Sheep>();
        foreach (Transform trans in instance.mSheepInScene)
        {
            sheepList.Add(trans.GetComponent<Sheep>());
        }
        return sheepList;
    }

    public static void RecycleSheepsInScene()
    {
        
        // GetSheepInSceneList copies the children first, because Recycle moves each sheep to the
        // pool and would change the hierarchy being iterated.
        foreach (var sheep in GetSheepInSceneList())
        {
            sheep.Recycle();

        }
    }
   
   

    /// <summary>
    /// Returns an object array of body Color, float scale and label Color, in that order, which
    /// Sheep.SetNum casts by index. Numbers 2 to 1024 have their own entry; any other number, such
    /// as 2048, falls to the default with scale 1.8.
    /// </summary>
    public static object[] GetNumColor_Scale(int _num)
    {
        string color = "";
        float scale = 1;

        string textColor = "";
        switch (_num)
        {
            case 2:
                color = "FFF788";
                scale = 0.5f;
                textColor = "595303";
                break;
            case 4:
                color = "FFFFFF";
                scale = 0.6f;
                textColor = "3E4446";
                break;
            case 8:
                color = "FFDBAC";
                scale = 0.8f;
                textColor = "6C6C6C";
                break;
            case 16:
                color = "84DDFF";
                scale = 1f;
                textColor = "007CA6";
                break;
            case 32:
                color = "FFA0A6";
                scale = 1.1f;
                textColor = "7B282D";
                break;
            case 64:
                color = "3CB9A1";
                scale = 1.2f;
                textColor = "065B4B";
                break;
            case 128:
                color = "AD97E9";
                scale = 1.4f;
                textColor = "553A9F";
                break;
            case 256:
                color = "FF9B53";
                scale = 1.5f;
                textColor = "8E2E28";
                break;
            case 512:
                color = "45C2FF";
                scale = 1.6f;
                textColor = "206282";
                break;
            case 1024:
                color = "FF7279";
                scale = 1.7f;
                textColor = "821C21";
                break;
            default:
                color = "FFFFFF";
                scale = 1.8f;
                textColor = "000000";
                break;
        }
        Color _color = Color.white;
        ColorUtility.TryParseHtmlString("#" + color, out _color);
        Color _textColor = Color.white;
        ColorUtility.TryParseHtmlString("#" + textColor, out _textColor);
        return new object[] { _color, scale, _textColor };
    }
}

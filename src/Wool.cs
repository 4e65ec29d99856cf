/*
 * Tracks shaving on the wool mesh. Touches raycast into the scene and mark mesh vertices near the
 * hit. LateUpdate then paints each newly marked vertex's UV pixel black in mTex and sends a coin
 * effect to the money text. GetPercent reports the share of marked vertices. ShavingScene calls
 * ReWool at the start of each round to clear the texture and marks, and reads GetPercent to decide
 * when the round ends.
 */
using DG.Tweening;
using UnityEngine;

public class Wool : MonoBehaviour
{
    [SerializeField]
    Texture2D mTex;
    [SerializeField]
    ParticleSystem[] mEffect;
    [SerializeField]
    Transform mMoneyText;

    Vector3[] mVertex;
    Vector2[] mUVs;
    /// <summary>
    /// One entry per UV, read as a per-vertex state: 0 untouched, 1 hit but not yet painted, 2
    /// painted. GetPercent counts any nonzero entry.
    /// </summary>
    byte[] mIsShaved;
    Camera mCam;
    int mPlaySoundTimes;

    Vector3 mHitPoint;//点到的顶点对应在模型表面的点
    private void Awake()
    {
        var mesh = GetComponent<MeshFilter>().mesh;
        mVertex = mesh.vertices; 
        mUVs = mesh.uv;
        mIsShaved = new byte[mUVs.Length];
        mCam = Camera.main;
    }

    public void ReWool(Color _woolColor)
    {
        GetComponent<Renderer>().material.SetColor("_Color", _woolColor);
        Color[] colors = new Color[mTex.width * mTex.height];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = Color.white;
        }
        mTex.SetPixels(colors);

        mTex.Apply();
        
        for (int i = 0; i < mIsShaved.Length; i++)
        {
            mIsShaved[i] = 0;
        }
        foreach (var v in mEffect)
        {
            v.SetActive(false);
        }
        mPlaySoundTimes = -1;
    }


    public float GetPercent()
    {
        int shavedCount = 0;
        foreach (var v in mIsShaved)
        {
            if (v > 0)
            {
                shavedCount++;
            }
        }
        return shavedCount / (float)mIsShaved.Length;
    }

    void Update()
    {
        if (ShavingScene.Instance.canShave == false)
        {
            return;
        }

        if (Input.touchCount!=0)
        {
            HitVertex();
        }
    }
    private void LateUpdate()
    {
        CalculateColor();
    }

    void HitVertex()
    {
        RaycastHit hit;
        if (Physics.Raycast(mCam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
        {
            mHitPoint= hit.point;
            var localPos = transform.InverseTransformPoint(mHitPoint);
            for(int i = 0; i < mVertex.Length; i++)
            {
                // Distance is measured in the mesh's local space, so 0.1 is in mesh units.
                if (Vector3.Distance(mVertex[i], localPos) < 0.1f && mIsShaved[i] == 0)
                {
                    mIsShaved[i] = 1;
                }
            }
        }
    }

    
    void CalculateColor()
    {
        var hasValue = false;
        for (int index = 0; index < mIsShaved.Length; index++)
        {
            if (mIsShaved[index] == 1)
            {
                mIsShaved[index] = 2;
                hasValue = true;
                Vector2 indexUV = mUVs[index];

                // UVs map to pixels by scaling; UV (0.5, 0.25) on a 256 by 256 texture paints
                // pixel (128, 64).
                int coorX = Mathf.FloorToInt(indexUV.x * mTex.width);
                int coorY = Mathf.FloorToInt(indexUV.y * mTex.height);
                mTex.SetPixel(coorX, coorY, Color.black);
            }
        }
        if (hasValue)
        {
            var effect =GetEffect();
            if (effect)
            {
                mHitPoint = UIManager.ConvertToUIPoint(mHitPoint);
                effect.position = mHitPoint;
                effect.DOMove(mMoneyText.position-new Vector3(0,0.6f,0), 1).onComplete=()=> {
                    ShavingScene.Instance.AddMoney();
                };

                // The counter starts at -1, so the shave sound plays on the first painting frame
                // that gets an effect and then on every fifth such frame, as the counter wraps
                // from 4 back to -1.
                mPlaySoundTimes++;
                if (mPlaySoundTimes == 0)
                {
                    SoundManager.PlaySound(SoundManager.Shave);
                }
                if (mPlaySoundTimes == 4)
                {
                    mPlaySoundTimes = -1;
                }
            }
            // Apply uploads all pixels set this frame in a single call.
            mTex.Apply();
        }
    }
   
    Transform GetEffect()
    {
        foreach (var v in mEffect)
        {
            if (!v.ActiveSelf()) {
                v.SetActive(true);
                return v.transform;
            }
        }
        return null;
    }

    private void OnDestroy()
    {
        ReWool(Color.white);
    }
}

/*
 * Drives one pooled sheep through a small state machine. Show launches it rolling toward the
 * player, Rolling switches it to Idle once it slows, and Move wanders it while Idle. When two
 * touching sheep carry equal numbers, Combine merges them into one sheep with double the number.
 * Each sheep owns a UI label, created in Start under UIManager's sheep-number parent, which
 * follows it on screen outside the Shaving state. Recycle returns the sheep to SheepManager's
 * pool, and SheepManager switches all sheep in the scene to End or Idle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Sheep : MonoBehaviour
{
    [SerializeField]
    Transform mSheepTextTrans;
    Rigidbody mRig;
    Animator mTor;
    SphereCollider mCol;
    Material mMat;
    Text mNumText;
    Vector3 mPrePos;
    Vector3 mAngles;
    Transform mTrans;

    float mDeltaTime;
    int mNum;
    /// <summary>
    /// None means pooled and ignored by Update and collisions; End freezes a sheep and blocks
    /// merging.
    /// </summary>
    enum SheepState
    {
        None=0,
        ShowUp,
        Idle,
        Combine,
        End,
    }
    [SerializeField]
    SheepState mState;

    void Start()
    {
        mTrans = transform;
        mRig = GetComponent<Rigidbody>();
        mTor = GetComponentInChildren<Animator>();
        mCol = GetComponent<SphereCollider>();
        mMat = transform.Find("Sheep/Yang").GetComponent<Renderer>().materials[1];
        mSheepTextTrans = Instantiate(mSheepTextTrans);
        mSheepTextTrans.SetParent(UIManager.GetSheepNumTrans());
        mSheepTextTrans.localScale = Vector3.one;
        mNumText = mSheepTextTrans.GetComponent<Text>();

        var v = SheepManager.instance;
        // Recycle at the end of Start deactivates the new sheep and parents it under the pool,
        // which is how sheep instantiated by SheepManager.AddSheep enter it.
        Recycle();
    }

    float mRotateTime;
    int mRotateDir;
    private void Update()
    {
        if (mState == SheepState.None)
        {
            return;
        }
        mDeltaTime = Time.deltaTime;
        Rolling();
        Move();
        Combine();
        if (GameManager.Instance.gameState != GameManager.GameState.Shaving)
        {


            // The label moves only when the sheep has moved since the last frame, and it sits 0.3
            // units above the sheep, converted through UIManager.ConvertToUIPoint.
            if (mPrePos != mTrans.position)
            {
                if (!mSheepTextTrans.gameObject.activeSelf)
                {
                    mSheepTextTrans.SetActive(true);
                }
                mPrePos = mTrans.position;
                var pos = mTrans.position;
                pos.y += 0.3f;
                pos = UIManager.ConvertToUIPoint(pos);
                mSheepTextTrans.position = pos;
            }
        }
        else
        {
            if (mSheepTextTrans.gameObject.activeSelf)
            {
                mSheepTextTrans.SetActive(false);
            }
        }

    }

    void Move()
    {
        if (mState != SheepState.Idle)
        {
            return;
        }

        // Every 1 to 6 seconds a new heading is drawn from 0..99. Below 80 the sheep turns to face
        // 180 degrees and drifts backward; 80..89 turns at +30 degrees per second; 90..99 turns at
        // -30 degrees per second.
        mRotateTime -= mDeltaTime;
        if (mRotateTime <= 0)
        {
            mRotateTime = UnityEngine.Random.Range(1f, 6);
            mRotateDir = UnityEngine.Random.Range(0, 100);
            if (mRotateDir < 80)
            {
                mRotateDir = 0;
                mTrans.DOLocalRotate(new Vector3(0, 180, 0), 1);
            }
            else if (mRotateDir < 90)
            {
                mRotateDir = 1;
            }
            else
            {
                mRotateDir = -1;
            }
        }

        if (mRotateDir != 0)
        {
            Rotate(mRotateDir * 30);
            mRig.velocity = transform.forward * mDeltaTime * 10;
        }
        else
        {
            mRig.velocity = Vector3.back * mDeltaTime * 30;
        }
    }

    void Rotate(float _speed)
    {
        mAngles.y += mDeltaTime * _speed;
        if (mAngles.y > 360)
        {
            mAngles.y -= 360;
        }
        if (mAngles.y < -360)
        {
            mAngles.y += 360;
        }
        mTrans.localEulerAngles = mAngles;
    }

    void Rolling()
    {
        if (mState != SheepState.ShowUp)
        {
            return;
        }
        // Spin grows with squared speed: at the launch speed of 12 it is 144 × 300 = 43200 degrees
        // per second. Below a squared speed of 5 (about 2.24 units per second) the sheep stops and
        // becomes Idle.
        Rotate(mRig.velocity.sqrMagnitude * 300);
        if (mRig.velocity.sqrMagnitude < 5)
        {
            mRig.velocity = Vector3.zero;
            mState = SheepState.Idle;
            mTor.Play("Sheep_spherical_1");
            SoundManager.PlaySound(SoundManager.Hit);
        }
    }

    public void Show(int _num, float _x)
    {
        SDKManager.ActionLog(EventID.Act_001_Jump_in);

        mState = SheepState.ShowUp;
        gameObject.SetActive(true);
        mTor.Play("Sheep_spherical_2");
        SetNum(_num, false);
        var pos = mTrans.position;
        pos.x = _x;
        pos.z = 2.8f;
        mTrans.position = pos;
        mTrans.localEulerAngles = new Vector3(0, 180, 0);
        mRig.velocity = new Vector3(0, 0, -12);
        // A collider left as a trigger by SetCombine or MoveOut becomes solid again here.
        mCol.isTrigger = false;
    }
    public Color color { get; private set; }
    void SetNum(int _num, bool _tweenColor = true)
    {
        if (!mSheepTextTrans.gameObject.activeSelf)
        {
            mSheepTextTrans.gameObject.SetActive(true);
        }
        mNumText.text = _num.ToString();
        mNum = _num;
        GameManager.Instance.CheckNum(_num, this);
        var obj = SheepManager.GetNumColor_Scale(_num);
        color = (Color)obj[0];
        var scale = (float)obj[1];
        if (_tweenColor)
        {
            mMat.DOColor(color, 1);
        }
        else
        {
            mMat.SetColor("_Color", color);
        }
        
        mTrans.localScale = Vector3.one * scale;
        mNumText.color = (Color)obj[2];
        // The label is drawn half a unit larger than the body; for example, 8 gives a body scale
        // of 0.8 and a label scale of 1.3.
        mSheepTextTrans.localScale = Vector3.one * (scale + 0.5f);
    }

    public void Recycle()
    {
        mCol.isTrigger = false;
        mState = SheepState.None;
        gameObject.SetActive(false);
        mSheepTextTrans.gameObject.SetActive(false);
        SheepManager.RecycleSheep(mTrans);
    }

    void Combine()
    {
        if (mState != SheepState.Combine)
        {
            return;
        }
        // The partner was given no target by SetCombine, so it waits here at rest until the moving
        // sheep reaches it and recycles it.
        if (!mCombineTrans)
        {
            return;
        }
        var dir = mCombineTrans.position - mTrans.position;
        mRig.velocity = dir.normalized * mDeltaTime * 250;

        // Within 0.1 units (squared 0.01) the moving sheep absorbs its partner: the partner is
        // recycled and this sheep takes the doubled number, so two 8s become one 16.
        if (dir.sqrMagnitude < 0.01f)
        {
            mTor.Play("Sheep_spherical_1");
            mState = SheepState.Idle;
            mCol.isTrigger = false;
            mCombineTrans.GetComponent<Sheep>().Recycle();
            mRig.velocity = Vector3.zero;
            SetNum(mNum * 2);

            var effect = SheepShowUpEffects.Get();
            if (effect)
            {
                var pos = transform.position;
                pos.y += 1;
                pos.z -= 0.5f;
                effect.SetActive(true);
                effect.position = pos;
            }

            // Random.Range(0, 100) yields 0..99, so SynRedPacket acts as a percent chance; a value
            // of 30 shows a red packet on about 30 of 100 merges.
            if (UnityEngine.Random.Range(0, 100) < ConfigData.Config.gameConfig.SynRedPacket)
            {
               
                FlyingRedPacket.Show();
            }

            SoundManager.PlaySound(SoundManager.Syn);
        }
    }

    Transform mCombineTrans;
    public void SetCombine(Transform _tarTrans = null)
    {
        mCombineTrans = _tarTrans;
        // As a trigger, the sheep passes through others while it closes in on its partner.
        mCol.isTrigger = true;
        mState = SheepState.Combine;
        mRig.velocity = Vector3.zero;
    }

    public void SetBellwether(bool _bellwether)
    {
        if (_bellwether)
        {
            mTor.Play("Sheep_Run");
            mRig.mass = 250;
            mRig.isKinematic = true;
        }
        else
        {
            mRig.mass = 1;
            mRig.isKinematic = false;
        }
    }

    public void MoveOut(TweenCallback _callBack)
    {

        SoundManager.PlaySound(SoundManager.Run);
        SetBellwether(false);
        mCol.isTrigger = true;
        var moveToPos = new Vector3(0f, 0.18f, -3.5f);
        var movetoPos2 = new Vector3(0f, 0.18f, -6f);
        // Walks shorter than 3 take one second per unit, and longer ones take half a second per
        // unit; a distance of 2 gives 2 seconds.
        var dis = (moveToPos - mTrans.localPosition).magnitude;
        float second;
        if (dis < 3f)
        {
            second = 1f;
        }
        else
        {
            second = 2f;
        }
        // For example, a distance of 4 gives a walk of 4/2 = 2 seconds.
        var duration = dis / second;
        mRig.angularVelocity = Vector3.zero;
        mRig.velocity = Vector3.zero;
        Sequence moveSeq = DOTween.Sequence();
        moveSeq.Append(mTrans.DOMove(moveToPos, duration).SetEase(Ease.Linear));
        moveSeq.Insert(0, mTrans.DORotate(new Vector3(0, 180, 0), 0.3f).SetEase(Ease.Linear));
        moveSeq.Append(mTrans.DOMove(movetoPos2, 0.8f).SetEase(Ease.Linear));
        // The callback runs only after both walks finish, 0.8 seconds after the sheep reaches the
        // first point.
        moveSeq.AppendCallback(_callBack);
    }
    public void SetStateEnd()
    {
        mState = SheepState.End;

        mRig.angularVelocity = Vector3.zero;
        mRig.velocity = Vector3.zero;
    }
    public void SetStatePlaying()
    {
        mTor.Play("Sheep_Idie");

        mState = SheepState.Idle;

        mCol.isTrigger = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (mState == SheepState.None)
        {
            return;
        }
        if (collision.collider.name == "SheepObj")
        {
            // Both sheep receive this collision. After the first handler puts both into Combine,
            // the second one returns here, so only one merge starts per pair.
            if (mState == SheepState.Combine || mState == SheepState.End)
            {
                return;
            }
            var tarSheep = collision.collider.GetComponent<Sheep>();
            if (tarSheep.mState == SheepState.Combine || tarSheep.mState == SheepState.End)
            {
                return;
            }
            if (tarSheep.mNum != mNum)
            {
                return;
            }

            SetCombine(collision.collider.transform);
            tarSheep.SetCombine();
        
        }
        else if (collision.collider.name == "RiverTrigger")
        {
            // Only an Idle sheep touching the river ends the game, so sheep still rolling in or
            // merging do not.
            if (mState != SheepState.Idle)
            {
                return;
            }
            GameManager.Instance.GameOver();
        }
    }
}

/*
 * Controls the thrower. Pad events from EventMgr set a target x, Update eases the man toward it
 * while the pad is held, and releasing starts a throw. The throw animation hides the number,
 * spawns a sheep from SheepManager carrying mCurNum at the release x, then draws a new number
 * through SetNum. The throwing flag blocks pad input until the sequence ends, and any pad event
 * outside GameState.Playing just hides the aim line.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Man : MonoBehaviourSingleton<Man>
{
    [SerializeField] GameObject mReadySheep;
    [SerializeField] TextMesh mNum;
    [SerializeField] GameObject mLine;
    [SerializeField] Animator mTor;

    int mCurNum;
    Vector3 mManPos;
    bool throwing;
    public override void Awake()
    {
        base.Awake();
        mLine.SetActive(false);
        mManPos = transform.position;

        EventMgr.AddListener("GameControllPad_Down", ControlEvent);
        EventMgr.AddListener("GameControllPad_Drag", ControlEvent);
        EventMgr.AddListener("GameControllPad_Up", ControlEvent);
    }

    void ControlEvent(string _eventName, object _data)
    {
        if (GameManager.Instance.gameState != GameManager.GameState.Playing)
        {
            mLine.SetActive(false);
            return;
        }
        if (throwing) return;
        Vector3 _pp = (_data as PointerEventData).position;
        float _x = UIManager.ConvertToWorldPoint(_pp).x;
        // Values beyond ±1.5 snap to ±1.6: 1.55 becomes 1.6, while 1.5 itself stays.
        if (_x > 1.5f) _x = 1.6f;
        if (_x < -1.5f) _x = -1.6f;

        mManPos.x = _x;

        if (_eventName == "GameControllPad_Down") OnPadDown();
        else if (_eventName == "GameControllPad_Up")
            StartCoroutine(Throw(_x));
    }

    void Update()
    {
        if (isDown)
        {
            Vector3 _dir = mManPos - transform.position;
            // Each frame moves a share of the remaining gap, which gives an ease-out; at 60 fps
            // that share is 20/60, about a third.
            transform.position += _dir * Time.deltaTime * 20;
        }
    }

    bool isDown;
    void OnPadDown()
    {
        mLine.SetActive(true);
        isDown = true;
    }

    IEnumerator Throw(float _x)
    {
        mLine.SetActive(false);
        // A release with no press before it does nothing, for example one whose press arrived
        // while not Playing.
        if (!isDown) yield break;
        // Snapping to the target puts the man at the same x that the sheep is launched from.
        transform.position = mManPos;
        isDown = false;
        throwing = true;
        yield return StartCoroutine(PlayThrowAni(_x));
    }

    IEnumerator PlayThrowAni(float _x)
    {
        SoundManager.PlaySound(SoundManager.Shot);
        bool _finished = false;
        mNum.gameObject.SetActive(false);
        Sequence _seq = DOTween.Sequence();
        Vector3 _angle = mTor.transform.localEulerAngles;
        _angle.y = 215;
        _seq.Append(mTor.transform.DORotate(_angle, 0.1f).SetEase(Ease.Linear));
        _seq.AppendCallback(() =>
        {
            mTor.Play("Throw");
        });
        _seq.AppendInterval(0.8f);
        // The inserted callbacks run at fixed times: the sheep spawns at 0.4 s and the ready sheep
        // with a new number returns at 0.7 s. Both fall inside the 0.1 s turn plus the 0.8 s
        // interval.
        _seq.InsertCallback(0.4f, () =>
        {
            mReadySheep.SetActive(false);
            // Checked again because the level may have completed during the windup, and then no
            // sheep is spawned.
            if (GameManager.Instance.gameState == GameManager.GameState.Playing)
                SheepManager.GetSheep()?.Show(mCurNum, _x);
        });
        _seq.InsertCallback(0.7f, () =>
        {
            mReadySheep.SetActive(true);
            SetNum();
        });

        _seq.AppendCallback(() =>
        {
            _angle.y = 130;
            mTor.transform.DORotate(_angle, 0.1f).SetEase(Ease.Linear);
            mTor.Play("Idle");
            _finished = true;
            throwing = false;
        });
        while (!_finished)
        {
            yield return 0;
        }
    }

    public void SetNum()
    {
        mNum.gameObject.SetActive(true);
        mCurNum = GameManager.Instance.GetRandomNum();
        mNum.text = mCurNum.ToString();
        Material _readyMat = mReadySheep.GetComponent<Renderer>().materials[0];
        // Entry 0 of the returned array colors the ready sheep and entry 2 colors the number text.
        object[] _arg = SheepManager.GetNumColor_Scale(mCurNum);
        _readyMat.SetColor("_Color", (Color)_arg[0]);
        mNum.color = (Color)_arg[2];
    }

    private void OnDestroy()
    {
        EventMgr.RemoveListener("GameControllPad_Down", ControlEvent);
        EventMgr.RemoveListener("GameControllPad_Drag", ControlEvent);
        EventMgr.RemoveListener("GameControllPad_Up", ControlEvent);
    }
}

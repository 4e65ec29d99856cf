/*
 * Runs the sheep-throwing level loop. Start reads the level table, finds the door, target text and
 * completion collider in the scene, and begins at level 0. SetLevel sets the range of numbers that
 * can be thrown and the target shown on the door. CheckNum receives each sheep's number, and a
 * match starts CompleteLevel, which plays the door-crash sequence and then either goes to the next
 * level or opens the red packet popup. That popup's callbacks lead to the shaving scene or to
 * LevelUp. gameState gates everything: only Playing accepts a match, Complete covers the
 * animation, and Shaving covers the shaving scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameManager : MonoBehaviourSingleton<GameManager>
{
    public enum GameState
    {
        None,
        Playing,
        Complete,
        Shaving
    }

    public int curLevel;
    public List<Level> levelData;
    int mPower;
    int mTarget;
    private TextMesh mTargetText;
    Transform mDoor;
    GameObject mCompleteCol;
    public GameState gameState;

    void Start()
    {
        SDKManager.ActionLog(2001);
        levelData = ConfigData.Config.level;
        mTargetText = GameObject.Find("Target_3DText").GetComponent<TextMesh>();
        mDoor = GameObject.Find("Door").transform;
        mCompleteCol = GameObject.Find("CompleteCol");
        var _sheepManager = SheepManager.instance;//等待进入场景时回收羊
        PlayLevel_0();
        if (LocalPlayerPrefs.FirstPlayThrowScene)
            ThrowSceneGuide.Show();
    }

    /// <summary>
    /// Past the end of levelData the last level repeats.
    /// </summary>
    void SetLevel(int _level)
    {
        curLevel = _level;
        if (curLevel > LocalPlayerPrefs.HighestLevel)
        {
            LocalPlayerPrefs.HighestLevel = curLevel;
            MainUI.RefreshLevelProgress();
        }
        Level _levelData = levelData[Mathf.Min(curLevel, levelData.Count - 1)];
        // mPower is the base-2 exponent of maxNum, truncated to an int; maxNum 64 gives 6, and
        // maxNum 100 also gives 6 because log2(100) is about 6.64.
        mPower = (int)Mathf.Log(_levelData.maxNum, 2f);
        mTarget = _levelData.target;
        mTargetText.text = mTarget.ToString();
        DoorAni(false);
        mCompleteCol.SetActive(false);
        Man.Instance.SetNum();
        gameState = GameState.Playing;
    }

    public int GetRandomNum()
    {
        // The int overload of Random.Range excludes its upper bound, so the exponent runs from 1
        // to mPower; with mPower 6 the result is one of 2, 4, 8, 16, 32 or 64.
        return (int)Mathf.Pow(2, Random.Range(1, mPower + 1));
    }

    public float GetMoney()
    {
        Level _levelData = levelData[Mathf.Min(curLevel, levelData.Count - 1)];
        float _min = _levelData.RedPacketMin;
        float _max = _levelData.RedPacketMax;
        // The float overload of Random.Range can return either end, so the amount lies between
        // RedPacketMin and RedPacketMax inclusive.
        return Random.Range(_min, _max);
    }

    public void CheckNum(int _num, Sheep _sheep)
    {
        if (gameState != GameState.Playing)
            return;
        // Only an exact match with mTarget completes the level; any other number is ignored.
        if (_num != mTarget) return;
        FlyingRedPacket.Hide();
        StartCoroutine(CompleteLevel(_sheep));
    }

    IEnumerator CompleteLevel(Sheep _sheep)
    {
        // Setting Complete first makes later CheckNum calls return early, so a second sheep cannot
        // start another completion during the animation.
        gameState = GameState.Complete;
        mCompleteCol.SetActive(true);
        SheepManager.SetSheepStateEnd();
        yield return StartCoroutine(PlayCompleteAni(_sheep));
        // The color is read before Recycle so that ShowShavingScene can still use it after this
        // sheep is recycled.
        mShavingColor = _sheep.color;
        _sheep.Recycle();
        // When WhitePack is 1 the red packet step is skipped. Otherwise the popup's success
        // callback opens shaving and its failure callback goes to the next level.
        if (ConfigData.Config.gameConfig.WhitePack == 1)
        {
            LevelUp();
        }
        else
        {
            ThrowRedPacketUI.Show();
            ThrowRedPacketUI.SusCallBack = ShowShavingScene;
            ThrowRedPacketUI.FailCallBack = LevelUp;
        }
        Debug.Log("完成");
    }

    public void GameOver()
    {
        SheepManager.SetSheepStateEnd();
        LoseUI.Show();
    }

    public void RePlayCurLevel()
    {
        SheepManager.RecycleSheepsInScene();
        SetLevel(curLevel);
    }

    public void PlayLevel_0()
    {
        SheepManager.RecycleSheepsInScene();
        curLevel = 0;
        SetLevel(0);
    }

    Color mShavingColor;
    public void ShowShavingScene()
    {
        gameState = GameState.Shaving;
        ShavingScene.Instance.Show(mShavingColor);
    }

    public void LevelUp()
    {
        //活动需求，在升级前向服务器发送当前等级，反馈玩家玩到了哪个等级
        Debug.LogError(curLevel);
        SDKManager.ActionLog(3000, curLevel.ToString());
        // SetLevel raises HighestLevel and refreshes the progress bar whenever the new level is
        // above the stored one.
        curLevel++;
        SheepManager.SetSheepStatePlaying();
        SetLevel(curLevel);
    }

    IEnumerator PlayCompleteAni(Sheep _sheep)
    {
        Transform _myTrans = _sheep.transform;
        float _allTime = 1f;
        float _time = _allTime / 2;
        bool _finished = false;
        //翻身
        Sequence _seq = DOTween.Sequence();
        _seq.Append(_myTrans.DOLocalMoveZ(2, _allTime).SetEase(Ease.Linear));
        _seq.Insert(0, _myTrans.DORotate(new Vector3(0, 180, 0), _allTime).SetEase(Ease.Linear));
        _seq.Insert(0, _myTrans.DOLocalMoveX(0, _allTime).SetEase(Ease.Linear));
        //起飞
        _seq.Insert(0, _myTrans.DOMoveY(2, _time).SetEase(Ease.OutCirc));
        _seq.Insert(_time, _myTrans.DOMoveY(.18f, _time).SetEase(Ease.InCirc));
        _seq.AppendCallback(() =>
        {
            SoundManager.PlaySound(SoundManager.Run);
            _sheep.SetBellwether(true);
        });
        _seq.AppendInterval(0.5f);
        //撞门
        _seq.Append(_myTrans.DOMove(new Vector3(0, 0.18f, -3.5f), 0.8f).SetEase(Ease.InCirc));
        _seq.AppendCallback(() => {
            SoundManager.PlaySound(SoundManager.Bump);
            DoorAni(true);
        });
        _seq.AppendInterval(0.6f);
        _seq.AppendCallback(() =>
        {
            _sheep.MoveOut(() =>
            {
                _finished = true;
            });
        });
        // Polls once per frame until MoveOut calls back, so CompleteLevel does not recycle the
        // sheep before it has left.
        while (!_finished)
        {
            yield return 0;
        }
    }

    void DoorAni(bool _open)
    {
        // Child 0 and child 1 are the two door leaves. Opening swings them to 120 and -120 degrees
        // about Y over 0.5 s and clears the target text; closing returns both to 0.
        Transform _l = mDoor.GetChild(0);
        Transform _r = mDoor.GetChild(1);
        int _lAngle;
        int _rAngle;
        if (_open)
        {
            _lAngle = 120;
            _rAngle = -120;
            mTargetText.text = "";
        }
        else
        {
            _lAngle = 0;
            _rAngle = 0;
        }
        _l.DORotate(new Vector3(0, _lAngle, 0), 0.5f);
        _r.DORotate(new Vector3(0, _rAngle, 0), 0.5f);
    }
    

    void OnDestroy()
    {
    }
}

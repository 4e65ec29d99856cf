/*
 * Runs the timed shaving round. Show moves the main camera to a perspective shaving view, rewools
 * the sheep, and resets the money and a 15-second clock. Update ends the round once more than 95%
 * of the wool is shaved or time runs out. Wool calls AddMoney as each coin effect lands, and
 * WatchAD or Skip leads to Hide, which restores the orthographic throw view and calls LevelUp. The
 * clock runs only after code outside this class sets timing to true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShavingScene : MonoBehaviourSingleton<ShavingScene>
{
    public Wool wool;
    public bool canShave { get; private set; }
    public GameObject root;
    [SerializeField]
    private GameObject mEffect;

    public void Show(Color _color)
    {
        SDKManager.ActionLog(EventID.Act_009_in);

        if (LocalPlayerPrefs.FirstPlayShavingScene)
        {
            ShaveingSceneGuide.Show();
        }

        ShavingGameUI.Show();
        root.SetActive(true);
        wool.ReWool(_color);
        var cam = Camera.main.transform;
        var camPoint = GameObject.Find("ShavedCamPos").transform;
        cam.position = camPoint.position;
        cam.rotation = camPoint.rotation;
        Camera.main.orthographic = false;
        mEffect.SetActive(false);
        // Money and clock are reset on every Show, so each new round starts from zero.
        mCurMoney = 0;
        ShavingGameUI.SetMoney(mCurMoney);
        canShave = true;
        timing = false;
        mTime = 15;
        ShavingGameUI.SetTime(mTime);
    }

    public void Hide()
    {
        ShavingGameUI.Hide();
       
        root.SetActive(false);
        var cam = Camera.main.transform;
        var camPoint = GameObject.Find("ThrowSceneCamPos").transform;
        cam.position = camPoint.position;
        cam.rotation = camPoint.rotation;
        Camera.main.orthographic = true;

        GameManager.Instance.LevelUp();
    }

    float mCurMoney;

    public void AddMoney()
    {
        // After the round has ended, coins still flying (their tweens take one second) add
        // nothing.
        if (canShave == false)
        {
            return;
        }
        mCurMoney += 0.01f;
        ShavingGameUI.SetMoney(mCurMoney);
    }

    float mTime;
    public bool timing = false;
    private void Update()
    {
        if (GameManager.Instance.gameState != GameManager.GameState.Shaving)
        {
            return;
        }
       
        if (canShave == false)
        {
            return;
        }
        if (timing == false)
        {
            return;
        }
        // canShave is cleared in this branch, so the win effect, sound and log run once per round.
        if (wool.GetPercent() > 0.95f || mTime <= 0)
        {

            mEffect.SetActive(true);
            SoundManager.PlaySound(SoundManager.Win);
            canShave = false;
            mTime = 0;
            ShavingGameUI.SetTime(mTime);
            ShavingGameUI.ShowHideGetMoneyTrans(true, mCurMoney);
            SDKManager.ActionLog(EventID.Act_019_1, GameManager.Instance.curLevel.ToString());
        }
        else
        {
            mTime -= Time.deltaTime;
            if (mTime <= 0)
            {
                mTime = 0;
            }
            ShavingGameUI.SetTime(mTime);
        }
    }

    public void WatchAD()
    {
        SDKManager.ShowVideo((_status) =>
        {
            if (_status)
            {
                // The reward is credited only for a completed video; a failed view keeps the panel
                // so the player can retry or Skip.
                LocalPlayerPrefs.CurMoney += mCurMoney;
                MainUI.RefreshMoney();
                Hide();
            }
            else
            {
                ToastManager.Show("观看完整视频获取奖励");
            }
        });
    }

    public void Skip()
    {
        Hide();
    }
}

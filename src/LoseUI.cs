/*
 * Lose popup. Watching a full rewarded video replays the current level, while skipping restarts
 * from level 0; both paths hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseUI : BaseSingletonUI<LoseUI>
{
    public override void ShowUI()
    {
        base.ShowUI();
        SDKManager.ActionLog(2014);
    }

    public void ClickContinueGame()
    {
        SDKManager.ActionLog(1024);
        SDKManager.ShowVideo((bool _status) =>
        {
            // If the video was not completed, the popup stays open and a toast is shown instead.
            if (_status)
            {
                GameManager.Instance.RePlayCurLevel();
                LoseUI.Hide();
            }
            else
                ToastManager.Show("请观看完整视频");
        });
    }

    public void ClickSkip()
    {
        GameManager.Instance.PlayLevel_0();
        SDKManager.ActionLog(1025);//记录点击次数
        LoseUI.Hide();
    }
}

/*
 * Main HUD showing the saved money and the highest-level progress. The static refresh methods go
 * through the singleton instance so that other classes can update it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUI : BaseSingletonUI<MainUI>
{
    [SerializeField] Text mMoneyText;
    [SerializeField] Transform mLevelProgress;

    void Start()
    {
        RefreshMoney();
        RefreshLevelProgress();
    }

    public void ShowClockinUI()
    {
        ClockInUI.Show();
    }

    public void ShowOptionUI()
    {
        OptionUI.Show();
    }

    public void ShowDrawUI()
    {
        LucyDrawUI.Show();
    }
    
    public static void RefreshMoney()
    {
        Instance.mMoneyText.text = "￥" + LocalPlayerPrefs.CurMoney.ToString("f2");
    }

    public static void RefreshLevelProgress()
    {
        int _level = LocalPlayerPrefs.HighestLevel;
        // Above level 1024 the bar is hidden. Otherwise it fills in proportion, so level 256 fills
        // a quarter and reads 256/1024.
        if (_level > 1024)
        {
            Instance.mLevelProgress.SetActive(false);
            return;
        }
        var _fill = Instance.mLevelProgress.Find("Fill").GetComponent<Image>();
        _fill.fillAmount = _level / 1024f;
        _fill.transform.Find("Text_level").GetComponent<Text>().text = _level + "/1024";
    }
}

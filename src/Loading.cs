/*
 * Fills a progress bar while GameScene loads in the background and the config arrives, and holds
 * back scene activation until both are done. Progress starts at 0.2. It gains 0.6 when the scene
 * load reaches 0.9 and 0.2 when ConfigData reports loaded. Once it reaches 1, Jump activates the
 * scene 0.3 s later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SDKManager;

public class Loading : MonoBehaviour
{
    [SerializeField] public Image mProgressBar; //读条

    AsyncOperation mLoading; //异步加载场景

    float mProgress = 0f;
    bool mLoadedGameConfig;
    bool mScenePreloaded;
    bool mCanJumpScene;
    Tweener mTweener;

    void Start()
    {
        mProgress = 0.2f;
        DOFillAmount(mProgress);
        mLoading = SceneManager.LoadSceneAsync("GameScene", LoadSceneMode.Single);
        // With activation disabled, Unity holds the async load at progress 0.9, which is why
        // Update tests for 0.9 rather than 1.
        mLoading.allowSceneActivation = false;
        SDKManager.Login();
        ActionLog(3004);
    }

    void Update()
    {
        if (!mScenePreloaded && mLoading.progress >= 0.9f)
        {
            mScenePreloaded = true;
            Debug.Log("场景预加载完成");
            mProgress += 0.6f;
            DOFillAmount(mProgress);
        }
        if (!mLoadedGameConfig && ConfigData.ConfigLoaded)
        {
            mLoadedGameConfig = true;
            mProgress += 0.2f;
            DOFillAmount(mProgress);
            Debug.Log("配置加载完成"+mProgress);
        }
        if (mProgress >= 1 && !mCanJumpScene)
        {
            mCanJumpScene = true;
            Invoke("Jump", 0.3f);
        }
    }
    
    void DOFillAmount(float _arg)
    {
        // Killing the running tween stops two fills from fighting when progress steps arrive close
        // together.
        mTweener?.Kill();
        mTweener = mProgressBar.DOFillAmount(_arg, 0.1f);
    }

    void Jump()
    {
        mLoading.allowSceneActivation = true;
        ActionLog(3005);
    }
}

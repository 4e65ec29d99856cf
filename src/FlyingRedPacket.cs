/*
 * Floating red-packet panel. ShowUI shows it only when it is hidden, the config WhitePack is not 1
 * and the game state is Playing. DoMove then tweens this transform to a random local point within
 * ±300 over 3 seconds after a 1-second delay, and chains itself on completion.
 */
using UnityEngine;

using DG.Tweening;

public class FlyingRedPacket : BaseSingletonUI<FlyingRedPacket>
{
    public override void ShowUI()
    {

        if (mRoot.ActiveSelf()) return;
        if (ConfigData.Config.gameConfig.WhitePack == 1) return;
        if (GameManager.Instance.gameState != GameManager.GameState.Playing) return;
        base.ShowUI();
        DoMove();

    }

    void DoMove()
    {
        // The chain ends on the first DoMove after the root has been deactivated, which returns
        // without starting a new tween.
        if (mRoot.ActiveSelf() == false) return;
        float x = UnityEngine.Random.Range(-300f, 300f);
        float y = UnityEngine.Random.Range(-300f, 300f);
        transform.DOLocalMove(new Vector3(x, y, 0), 3).SetDelay(1).onComplete = () => { DoMove(); };
    }
}

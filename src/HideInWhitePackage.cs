/*
 * Deactivates its GameObject at Start when the config's WhitePack flag is 1.
 */
using UnityEngine;

public class HideInWhitePackage : MonoBehaviour
{
    private void Start()
    {
        if (ConfigData.Config.gameConfig.WhitePack == 1)
        {
            gameObject.SetActive(false);
        }
    }
}

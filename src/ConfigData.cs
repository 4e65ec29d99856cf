/*
 * Loads the game config once per process into the static Config, either from the serialized
 * TextAsset or through the WebRequest.GetGameConfig callback. On the remote path Config stays null
 * until that callback runs. Readers such as ClockInUI and DrawalUI therefore depend on the
 * callback having completed first.
 */
using Newtonsoft.Json;
using UnityEngine;

public class ConfigData : MonoBehaviourStaticSingleton<ConfigData>
{
    public static game_config_Class Config { get; private set; }
    public bool useLocalConfig = false;

    [SerializeField]
    TextAsset json;
    public static bool ConfigLoaded = false;
    protected override void Awake()
    {
        base.Awake();
        // ConfigLoaded is static, so it survives scene loads and stops later instances from
        // loading again.
        if (ConfigLoaded) return;

        if (useLocalConfig)
        {
            Config = JsonConvert.DeserializeObject<game_config_Class>(json.text);
            ConfigLoaded = true;
        }
        else
        {
            WebRequest.GetGameConfig((_jsonString) =>
            {
                Config = JsonConvert.DeserializeObject<game_config_Class>(_jsonString);
                // The flag is set only inside the callback, so an Awake that runs before the
                // response arrives issues another request.
                ConfigLoaded = true;
            });
        }
    }



}

/*
 * Keeps GameScene's AudioSource and clip list on the singleton. PlaySound looks up a clip by name
 * and plays it once, unless the saved sound flag is off.
 */
using UnityEngine;

/// <summary>
/// Plays the named clips on GameScene's AudioSource unless the sound is off.
/// </summary>
public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
    public const string Money = "Money";
    public const string Shave = "Shave";
    public const string Run = "Run";
    public const string Bump = "Bump";
    public const string Shot = "Shot";
    public const string Syn = "Syn";
    public const string Hit = "Hit";
    public const string Win = "Win";

    [SerializeField] AudioClip[] mClips;
    AudioSource mSource;

    public override void Awake()
    {
        base.Awake();
        mSource = GetComponent<AudioSource>();
    }

    public static void PlaySound(string _clip)
    {
        if (!LocalPlayerPrefs.CanSound) return;
        // Array.Find gives the first clip with that name, or null when none has it.
        Instance.mSource.PlayOneShot(System.Array.Find(Instance.mClips, (_c) => _c.name == _clip));
    }

    public static void SetCanSound(bool _canSound)
    {
        // This only stores the flag; a sound already playing is not stopped.
        LocalPlayerPrefs.CanSound = _canSound;
    }
}

using UnityEngine;

/// <summary>
/// Plays the background music of each screen and the match effects. Clips are indexed by their enum
/// value; the pin count has one clip per count.
/// </summary>
public class SoundsHandler : MonoBehaviour
{
    public static SoundsHandler Instance;

    public AudioSource maudio_bgSource;
    public AudioSource maudio_effectSource;

    public AudioClip[] mclip_bgSounds;
    public AudioClip[] mclip_effectSounds;
    public AudioClip[] mclip_pinCounts;

    void Awake()
    {
        Instance = this;
    }

    public void OnChangeBGSound(eBGSoundSource _source)
    {
        AudioClip _clip = mclip_bgSounds[(int)_source];
        // The same music keeps playing instead of restarting.
        if (maudio_bgSource.clip == _clip && maudio_bgSource.isPlaying)
        {
            return;
        }
        maudio_bgSource.clip = _clip;
        maudio_bgSource.loop = true;
        maudio_bgSource.Play();
    }

    /// <summary>
    /// For PinCount, _index is the count (1 to 3) and picks its clip.
    /// </summary>
    public void OnPlayEffect(eEffectSoundSource _source, int _index = 0)
    {
        if (_source == eEffectSoundSource.PinCount)
        {
            maudio_effectSource.PlayOneShot(mclip_pinCounts[_index - 1]);
        }
        else
        {
            maudio_effectSource.PlayOneShot(mclip_effectSounds[(int)_source]);
        }
    }

    public void ChangeSoundState()
    {
        StaticVariables.iSoundStatus = PlayerPrefs.GetInt(StaticVariables.sv_iprefSoundStatus) == 1 ? 0 : 1;
        PlayerPrefs.SetInt(StaticVariables.sv_iprefSoundStatus, StaticVariables.iSoundStatus);
        if (UIHandler.Instance)
        {
            UIHandler.Instance.SetSoundImgBasedOnState();
        }
    }
}

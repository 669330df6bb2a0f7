using UnityEngine;
/// <summary>
/// Music and sound effects; a silence flag of 1 means muted.
/// </summary>
public class AudioController : MonoBehaviour {
    public AudioSource musicSource;
    public AudioSource effectSource;
    public int musicSilence;
    public int effectSilence;

    public void onClickMusicBtn()
    {
        musicSilence = 1 - musicSilence;
        musicSource.mute = musicSilence == 1;
    }
    public void onClickEffectBtn()
    {
        effectSilence = 1 - effectSilence;
        effectSource.mute = effectSilence == 1;
    }
    public void play(AudioClip clip)
    {
        if (effectSilence != 1)
            effectSource.PlayOneShot(clip);
    }
    /// <summary>
    /// Plays the clip on a source of its own, muted with the effects, and hands that source back.
    /// </summary>
    public AudioSource customPlay(AudioClip clip)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.mute = effectSilence == 1;
        source.Play();
        return source;
    }
}

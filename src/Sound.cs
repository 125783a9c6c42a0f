/*
 * Plays sound effects as one-shots on a shared AudioSource. Clips are picked by an enum value's
 * index in buttonClips or otherClips, and every play is skipped while the saved sound_enabled flag
 * is off.
 */
using System.Collections;
using UnityEngine;

public class Sound : MonoBehaviour
{
    public static Sound instance;

    public enum Button { Default }
    public enum Others { MouseOut, Angry, Clear, StarIn, StarIn1, StarIn2, HintGet, Slide }

    public AudioSource audioSource;
    public AudioClip[] buttonClips;
    public AudioClip[] otherClips;
    public AudioClip[] catSounds;
    public AudioClip[] mouseSounds;

    void Awake()
    {
        // Only the first Sound to wake becomes instance.
        if (instance == null)
            instance = this;
    }

    public void Play(AudioClip clip)
    {
        if (IsEnabled())
            audioSource.PlayOneShot(clip);
    }

    public void Play(Others type)
    {
        Play(otherClips[(int)type]);
    }

    public void PlayButton(Button type)
    {
        Play(buttonClips[(int)type]);
    }

    /// <summary>
    /// The caller must start this coroutine, and the enabled flag is checked after the delay, not
    /// before it.
    /// </summary>
    public IEnumerator PlayAfterDelay(Others type, float delay)
    {
        yield return new WaitForSeconds(delay);
        Play(type);
    }

    public bool IsEnabled()
    {
        return CPlayerPrefs.GetBool("sound_enabled", true);
    }

    public void SetEnabled(bool enabled)
    {
        CPlayerPrefs.SetBool("sound_enabled", enabled);
    }
}

/*
 * Plays background music on one AudioSource. Play picks a clip by its Type's index in musicClips
 * and loops it, but only starts it while the saved music_enabled flag is on. FadeOutAndIn is a
 * coroutine that takes the volume down and back to where it began.
 */
using System.Collections;
using UnityEngine;

public class Music : MonoBehaviour
{
    public static Music instance;

    public enum Type { OpeningMusic, NormalMusic, HellMusic }

    public AudioSource audioSource;
    public AudioClip[] musicClips;

    void Awake()
    {
        // Only the first Music to wake is kept as instance.
        if (instance == null)
            instance = this;
    }

    // Loops the clip of this type; a clip already playing goes on without restarting.
    public void Play(Type type)
    {
        AudioClip clip = musicClips[(int)type];
        if (audioSource.clip == clip && audioSource.isPlaying)
            return;
        audioSource.clip = clip;
        audioSource.loop = true;
        // With music off, the clip is still set and looped, so a later SetEnabled(true) plays it.
        if (IsEnabled())
            audioSource.Play();
    }

    public bool IsEnabled()
    {
        return CPlayerPrefs.GetBool("music_enabled", true);
    }

    public void SetEnabled(bool enabled, bool updateMusic = false)
    {
        CPlayerPrefs.SetBool("music_enabled", enabled);
        if (!enabled)
            audioSource.Stop();
        else if (!audioSource.isPlaying)
            audioSource.Play();
    }

    // Lowers the volume to nothing, waits, then raises it back.
    public IEnumerator FadeOutAndIn(float fadeOut, float wait, float fadeIn)
    {
        float volume = audioSource.volume;
        for (float t = 0; t < fadeOut; t += Time.deltaTime)
        {
            // Linear: with volume 0.8, fadeOut 2 and t 0.5, this gives 0.6.
            audioSource.volume = volume * (1 - t / fadeOut);
            yield return null;
        }
        audioSource.volume = 0;
        yield return new WaitForSeconds(wait);
        for (float t = 0; t < fadeIn; t += Time.deltaTime)
        {
            audioSource.volume = volume * t / fadeIn;
            yield return null;
        }
        audioSource.volume = volume;
    }
}

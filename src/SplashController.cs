/*
 * Plays the splash video on start and, 2.5 seconds later, loads level 1 through CUtils.LoadLevel,
 * whether or not the video has ended.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Video;
using ZKWCryptoPlayerPrefs;

public class SplashController : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    
    // Use this for initialization
    void Start()
    {
        videoPlayer.Play();
        StartCoroutine(LoadHomeWithDelay(2.5f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator LoadHomeWithDelay(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        CUtils.LoadLevel(1);
    }
}

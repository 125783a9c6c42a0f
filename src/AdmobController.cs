/*
 * Keeps the first instance as the shared one, loading a reward video whose reward adds one hint,
 * and starts a new load right after each show.
 */
using UnityEngine;

public class AdmobController : MonoBehaviour
{
    public static AdmobController instance;

    Ads.RewardVideo rewardVideo;

    public bool rewardVideoReadyToPlay
    {
        get { return rewardVideo != null && rewardVideo.IsLoaded(); }
    }

    void Awake()
    {
        if (instance != null)
            return;
        instance = this;
        rewardVideo = new Ads.RewardVideo(CommonConst.REWORD_ADMOB_ANDROID);
        // A watched video gives one hint, as the free reward does.
        rewardVideo.Rewarded += () => CUtils.AddPlayerHintCount(1);
        rewardVideo.Load();
    }

    public void ShowRewardVideo()
    {
        rewardVideo.Show();
        rewardVideo.Load();
    }
}

/*
 * Shows the level-complete dialog and saves the level's results. SetInfo stores the current world,
 * level and level count in static fields, then raises the unlock level, records the best move and
 * star count, and starts the star animations. Show and OnDialogCompleteClosed read those static
 * values. On a world's last level Show runs a timed ending sequence, and on other levels it
 * reveals the navigation buttons one by one. The retry and next flags choose which scene loads
 * once the dialog has finished closing.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;


public class EndLevelDialog : Dialog
{
    public Text moveText;
    public Text bestMoveText;
    public Image[] stars;

    public GameObject RewardAd;

    public GameObject RewardAdsBtn_disabled;

    public GameObject RetryBtn;
    public GameObject SelectLevel;
    public GameObject NextBtn;
    public GameObject ClearEffect;

    /// <summary>
    /// These fields are static, so every instance of the dialog shares the values written by the
    /// most recent SetInfo call.
    /// </summary>
    public static int world;
    public static int level;
    public static int numLevel;

    public GameObject[] hideForEnding;
    public GameObject ModeClearText;
    public GameObject HomeBtn;

    bool toMenu = false;
    bool retry = false;
    bool nextLevel = false;


    public void SetInfo(int move, int designMove)
    {
        world = LevelController.GetCurrentWorld();
        level = LevelController.GetCurrentLevel(world);
        numLevel = Const.WORLD_LEVELS[world - 1];

        title.SetText(level.ToString("000"));

        // The unlock level only ever rises. Clearing level 5 while the unlock level is 5 raises it
        // to 6, but replaying level 3 later leaves it unchanged.
        if (LevelController.GetUnlockLevel(world) < level + 1)
        {
            LevelController.SetUnlockLevel(world, level + 1);
        }

        moveText.SetText("Move: " + move);

        int bestMove = LevelController.GetBestMove(world, level);
        
        // The best move is shown as the smaller of this run's count and the value LevelController
        // returns. It is read before SetBestMove stores this run.
        int minMove = Mathf.Min(move, LevelController.GetBestMove(world, level, move));


        // A stored best move of 0 with a positive move count adds the level to the score and
        // reports the total to the leaderboard, but only when the local user is signed in.
        if(bestMove == 0 && move > 0)
        {
            LevelController.SetScore(level);
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(LevelController.GetScore(0), "YOUR_LEADERBOARD_ID", (bool success) =>
                {
                    Debug.Log(success ? "Reported score successfully" : "Failed to report score");
                });
            }
        }
        

            
        bestMoveText.SetText("Best Move: " + minMove);
        LevelController.SetBestMove(world, level, move);

        // Stars are given against the designed move count. With designMove 10, up to 12 moves
        // earns 3 stars, up to 15 earns 2, and anything more earns 1, so numStar is never below 1.
        int numStar = move <= (designMove * 1.2f) ? 3 : move <= (designMove * 1.5f) ? 2 : 1;

        LevelController.SetNumStarInWorld(world, level, numStar);

        float delay = 0.55f;

        // The delay grows by i*0.25 on each pass, so the stars appear at 0.55, 0.80 and 1.30
        // seconds.
        for (int i = 0; i < numStar; i++)
        {
            delay += i * 0.25f;
            StartCoroutine(ShowStar(i, delay));
        }

        if( numStar > 0 )
        {
            CUtils.SetStarCount(CUtils.GetStarCount(0) + numStar);
        }
    }

    IEnumerator ShowStar(int starIndex, float delay)
    {
        yield return new WaitForSeconds(delay);
        stars[starIndex].GetComponent<Animator>().SetTrigger("show");

        Sound.Others soundType = starIndex == 0 ? Sound.Others.StarIn : starIndex == 1 ? Sound.Others.StarIn1 : Sound.Others.StarIn2;
        Sound.instance.Play(soundType);
    }

    public void OnNextButtonClick ()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        nextLevel = true;
        Close();
    }

    public void OnMenuClick ()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        DialogController.instance.ShowDialog(DialogType.SelectLevels, DialogShow.STACK);
    }

    public void OnRetryClick ()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        retry = true;
        Close();
    }

    /// <summary>
    /// Scene 4 is reloaded both for a retry and for the next level. For the next level, the current
    /// level is advanced first, and only while level &lt; numLevel, so closing after the last level
    /// loads nothing here.
    /// </summary>
    public override void OnDialogCompleteClosed()
    {
        base.OnDialogCompleteClosed();
    
        if (toMenu)
        {
            CUtils.LoadLevel(3);
        }
        else if (retry)
        {
            CUtils.LoadLevel(4);
        }
        else if (nextLevel == true && level < numLevel)
        {
            LevelController.SetCurrentLevel(world, level + 1);
            CUtils.LoadLevel(4);
        }
    }

    public void showRewardAdd()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        StartCoroutine(RunWithDelayRewardAds(0.4f));
    }

    protected override void Awake()
    {
        base.Awake();
        ClearEffect.SetActive(true);
    }


    public override void Show()
    {
        base.Show();

        CUtils.RunLater(() =>
        {
            ClearEffect.SetActive(false);
        }, 1.0f);

        // On the world's last level the flag "isClearWorld_" + world decides between the
        // first-clear ending with a hint bonus and the shorter repeat ending. Both endings hide
        // the reward-ad button.
        if (level == numLevel && !CPlayerPrefs.GetBool("isClearWorld_" + world, false))
        {
            CPlayerPrefs.SetBool("isClearWorld_" + world, true);
            Debug.Log("world : " + world);


            RewardAd.SetActive(false);

            // The bonus is captured by both closures. The 3-second callback changes it to 100
            // outside world 1 before the 10-second callback reads it to show the effect and add
            // the hints.
            int allClearBonusHintCount = 50;
            CUtils.RunLater(() => {
                foreach (GameObject bar in hideForEnding)
                    bar.SetActive(false);
                if (world == 1)
                    ModeClearText.SetText("Congraturation!!\nYou have cleared all 1000 levels of normal mode.\nyou get 50 hints as compensation.\nPlease challenge Hell mode!!!");
                else
                {
                    ModeClearText.SetText("Congraturation!!\nYou have cleared all 1000 levels of hell mode.\nyou get 100 hints as compensation.\nPlease challenge all level 3star!!!");
                    allClearBonusHintCount = 100;
                }
                ModeClearText.SetActive(true);
            }, 3.0f);

            CUtils.RunLater(() => {
                GameObject prefab = (GameObject)Resources.Load("etc/HintGetEffectPrefab", typeof(GameObject));

                GameObject hintPlusEffect = Instantiate(prefab, transform);
                HintGetEffectController exec = hintPlusEffect.GetComponent<HintGetEffectController>();
                exec.DoEffect(null, allClearBonusHintCount);
                CUtils.AddPlayerHintCount(allClearBonusHintCount);
            }, 10.0f);

            CUtils.RunLater(() => {
                HomeBtn.SetActive(true);
            }, 15.0f);

        }
        else if (level == numLevel && CPlayerPrefs.GetBool("isClearWorld_" + world, true))
        {
            RewardAd.SetActive(false);
            CUtils.RunLater(() => {
                foreach (GameObject bar in hideForEnding)
                    bar.SetActive(false);
                if (world == 1)
                {
                    ModeClearText.SetText("Congraturation!!\nYou have cleared all 1000 levels of normal mode.");
                    LevelController.SetCurrentLevel(2, 1);
                }
                else
                {
                    ModeClearText.SetText("Congraturation!!\nYou have cleared all 1000 levels of hell mode.");
                    LevelController.SetCurrentLevel(1,1);
                }

                ModeClearText.SetActive(true);
            }, 3.0f);

            CUtils.RunLater(() => {
                HomeBtn.SetActive(true);

            }, 4.0f);
        }
        else
        {
            // Any level other than the last shows Next after 0.5 seconds, then Select Level and
            // Retry after 1.5 seconds.
            StartCoroutine(CUtils.ActiveGameObject(NextBtn, 0.5f));
            StartCoroutine(CUtils.ActiveGameObject(SelectLevel, 1.5f));
            StartCoroutine(CUtils.ActiveGameObject(RetryBtn, 1.5f));
        }
    }

    IEnumerator RunWithDelayRewardAds(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        // Showing the disabled overlay once the ad starts blocks a second request from this
        // dialog, because the check also requires the overlay to be inactive.
        if (AdmobController.instance.rewardVideoReadyToPlay && !RewardAdsBtn_disabled.activeSelf )
        {
            CUtils.CheckAndShowRewardAds();
            RewardAdsBtn_disabled.SetActive(true);
        }
    }

    /// <summary>
    /// Both branches load scene 1. They differ only in the saved isHellMode flag, which is set to
    /// true after world 1 and false otherwise.
    /// </summary>
    public void goHome()
    {
        if (world == 1)
        {
            CPlayerPrefs.SetBool("isHellMode", true);
            CUtils.LoadLevel(1);
        }
        else
        {
            CPlayerPrefs.SetBool("isHellMode", false);
            CUtils.LoadLevel(1);
        }
    }

   
}

/*
 * Pause dialog that shows the current level, best and current move counts, saved stars and hint
 * count. It routes each button through one OnClick index to ads, other dialogs, a timed free hint,
 * or closing.
 */
using UnityEngine;
using UnityEngine.UI;
public class PauseForRewardDialog : Dialog
{
    public Image[] stars;
    public Text MoveText;
    public Text MoveBestText;
    public Text StageText;

    public Text HintCount;
    public Text RewardRemainTime;

    public GameObject RewardRemainTimeBg;
    
    public GameObject HintGetEffectPrefab;

    public GameObject RewardAd;
    public GameObject RewardAd_disabled;

    /// <summary>
    /// These indexes must match the integer each button passes to OnClick.
    /// </summary>
    const int REWORD = 0;
    const int LEVELSELECT = 1;
    const int RESUME = 2;
    const int RANKING = 3;
    const int ARCHIVEMENT = 4;
    const int FREEREWARD = 5;
    const int SETTING = 6;
    const int SHOP = 7;

    /// <summary>
    /// The stars are set in Awake, which runs once when the dialog is created. Star 1 shows for
    /// numStar ≥ 1, and star 3 only for 3.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        int world = LevelController.GetCurrentWorld();
        int level = LevelController.GetCurrentLevel(world);
        int numStar = LevelController.GetNumStarInWorld(world, level);

        stars[0].gameObject.SetActive(numStar >= 1);
        stars[1].gameObject.SetActive(numStar >= 2);
        stars[2].gameObject.SetActive(numStar >= 3);
    }

    public override void Show()
    {
        base.Show();


        int world = LevelController.GetCurrentWorld();
        int level = LevelController.GetCurrentLevel(world);

        StageText.SetText(level + "");
        MoveBestText.SetText(LevelController.GetBestMove(world, level) + "");
        MoveText.SetText(BarRegion.instance.moveCount + "");
        HintCount.SetText(CPlayerPrefs.GetLong("playerHintCount") + "");
    }

    public override void OnDialogCompleteClosed()
    {
        base.OnDialogCompleteClosed();
    }

    /// <summary>
    /// An index with no matching case does nothing but still plays the button sound, which runs
    /// after the switch for every click.
    /// </summary>
    public void OnClick(int index)
    {
        switch (index)
        {
            case REWORD:
                if (AdmobController.instance.rewardVideoReadyToPlay && !RewardAd_disabled.activeSelf )
                {
                    Debug.Log("리워드 눌림");
                    CUtils.CheckAndShowRewardAds();
                    RewardAd_disabled.SetActive(true);
                }
                break;
            case LEVELSELECT:
                DialogController.instance.ShowDialog(DialogType.SelectLevels, DialogShow.OVER_CURRENT);
                break;

            case RESUME:
                Close();
                break;

            case RANKING:
                StartCoroutine(CUtils.RunWithDelayLadder(0.4f));
                break;

            case ARCHIVEMENT:
                StartCoroutine(CUtils.RunWithDelayArchivement(0.4f));
                break;

            case FREEREWARD:
                
                // One hint is granted only when the "free_reward" action is available for
                // FREE_REWARD_PERIOD. Its time is then recorded, so the next click within the
                // period does nothing.
                if (CUtils.IsActionAvailable("free_reward", CommonConst.FREE_REWARD_PERIOD))
                {
                    CUtils.AddPlayerHintCount(1);
                    // The effect is parented under the dialog instance found by its Unity clone
                    // name, and it gets HintCount so it can work with the on-screen count.
                    GameObject hintPlusEffect = Instantiate(HintGetEffectPrefab, GameObject.Find("PauseForRewardDialog(Clone)").transform);
                    HintGetEffectController exec = hintPlusEffect.GetComponent<HintGetEffectController>();
                    exec.DoEffect(HintCount, 1);
                    CUtils.SetActionTime("free_reward");
                }
                break;
            case SETTING:
                DialogController.instance.ShowDialog(DialogType.Settings, DialogShow.STACK);
                break;

            case SHOP:
                DialogController.instance.ShowDialog(DialogType.Shop, DialogShow.STACK);
                break;
        }

        Sound.instance.PlayButton(Sound.Button.Default);
    }



}

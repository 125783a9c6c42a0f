/*
 * Home scene controller. Start activates Google Play Games, restores the hell or normal mode from
 * CPlayerPrefs and applies its sprites, syncs the sound, music and vibration toggles, and starts a
 * one-second timer that shows the gift badge when the free reward is claimable. OnClick sends
 * button indices to scene loads, ranking and achievement screens, mode switching and the free hint
 * reward. The PLAY path first decompresses the level data once, through a coroutine that records
 * completion and then runs PLAY again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZKWCryptoPlayerPrefs;
using System.IO;

public class HomeController : BaseController {

    public static HomeController instance;

    /// <summary>
    /// Button indices passed to OnClick from the UI; they are not contiguous, and MULTIPLAYER has
    /// no case, so index 1 only plays the click sound.
    /// </summary>
    const int PLAY = 0;
    const int MULTIPLAYER = 1;
    const int RATE = 2;
    const int MODECHANGE = 5;
    const int BACKHOME = 6;
    const int RANKING = 7;
    const int ACHIEVEMENT = 8;
    const int SETTING = 10;
    const int GIFT = 9;
    const int SHOP = 11;
    const int LANGUAGE = 12;
    const int DEPTH2_TO_SETTING = 13;
    const int WORLD_SELECT = 14;

    /// <summary>
    /// Mirrors the "isHellMode" preference; MODECHANGE flips and stores them together.
    /// </summary>
    public bool isHellMode;

    public ToggleButton tgSound;
    public ToggleButton tgMusic;
    public ToggleButton tgVibration;

    public Sprite hellModeImage;
    public Sprite heavenModeImage;

    /// <summary>
    /// Index 0 holds the normal variant and index 1 the hell variant; changeMode needs at least two
    /// entries in each array.
    /// </summary>
    public Sprite[] modeButtonImage;
    public Sprite[] startButtonImage;
    public Sprite[] TitleImage;

    public GameObject ModeChange;
    public GameObject StartButton;
    public GameObject mainTitle;
    public Text hintCount;
    public GameObject presentBadge;

    public GameObject HintGetEffectPrefab;
    public GameObject HellModeText;
    public GameObject DebugText;
    public GameObject DecompressInfo;

    // Initialization
    protected override void Start () {
        if (instance == null) {
            instance = this;
        }

        // Sets Play Games as the active Social platform used by the ranking and achievement calls.
        GooglePlayGames.PlayGamesPlatform.Activate();

        isHellMode = CPlayerPrefs.GetBool("isHellMode", false);
        changeMode();

        base.Start();
        GameState.currentMode = GameState.GameMode.Challenge;
        tgSound.IsOn = Sound.instance.IsEnabled();
        tgMusic.IsOn = Music.instance.IsEnabled();
        tgVibration.IsOn = CPlayerPrefs.GetBool("vibration_enabled", true);
        CUtils.updateHintCount(hintCount);
        Music.instance.Play(Music.Type.OpeningMusic);

        // These paths are only shown in DebugText; decompression goes through ZipController with
        // the name "Levels.gzip".
        string dataPath = Path.Combine(Application.persistentDataPath, "Levels");
        string dataPath2 = Path.Combine(Application.streamingAssetsPath, "Levels.gzip");
        CExtension.SetText(DebugText, dataPath + ", " + dataPath2);

        // Polls every second, so the badge appears once the reward period has passed and hides
        // within a second after a claim.
        InvokeRepeating("checkFreeReward", 0.1f, 1f);
    }

    public void OnClick(int index) {
        Sound.instance.PlayButton(Sound.Button.Default);

        switch (index) {
            case PLAY:
                // While the flag is unset, PLAY shows DecompressInfo and starts decompression
                // instead of the game; fileDecompress sets the flag and calls OnClick(PLAY) again,
                // which then takes the normal path.
                if (!CPlayerPrefs.GetBool("fileDecompressed", false))
                {
                    DecompressInfo.SetActive(true);
                    StartCoroutine(fileDecompress());
                    break;
                }

                GameState.currentMode = GameState.GameMode.Challenge;

                // Hell mode plays world 2, normal mode world 1.
                int worldIndex = 1;
                if (isHellMode) {
                    worldIndex = 2;
                }

                LevelController.SetCurrentWorld(worldIndex);

                int currentWorld = LevelController.GetCurrentWorld();
                int unlockedLevel = LevelController.GetUnlockLevel(currentWorld);

                // Stores the world's current level again for that world, using the value
                // GetCurrentLevel returns.
                LevelController.SetCurrentLevel(LevelController.GetCurrentWorld(), LevelController.GetCurrentLevel(currentWorld));

                // Music is chosen from the stored preference, which MODECHANGE keeps equal to
                // isHellMode.
                if (CPlayerPrefs.GetBool("isHellMode", false)) {
                    Music.instance.Play(Music.Type.HellMusic);
                } else {
                    Music.instance.Play(Music.Type.NormalMusic);
                }

                CUtils.LoadLevel(4);

                break;
            case RATE:

                StartCoroutine(CUtils.RunWithDelayRateGame(0.3f));
                break;
            case BACKHOME:
                CUtils.LoadLevel("Home");
                break;
            case DEPTH2_TO_SETTING:
                CUtils.LoadLevel("Setting");
                break;
            case MODECHANGE:
                isHellMode = !isHellMode;
                CPlayerPrefs.SetBool("isHellMode", isHellMode);
                changeMode();
                break;
            case RANKING:
                StartCoroutine(CUtils.RunWithDelayLadder(0.4f));                
                break;
            case ACHIEVEMENT:
                StartCoroutine(CUtils.RunWithDelayArchivement(0.4f));
                break;
            case GIFT:

                // Claimable only when FREE_REWARD_PERIOD has passed since the last recorded
                // "free_reward" time; recording the time after granting one hint blocks further
                // claims until the period passes again.
                if (CUtils.IsActionAvailable("free_reward", CommonConst.FREE_REWARD_PERIOD)) {
                    CUtils.AddPlayerHintCount(1);
                     
                     // Needs a GameObject named "MainUI" in the scene; the effect animates the
                     // hint counter by 1.
                     GameObject gObj = Instantiate(HintGetEffectPrefab, GameObject.Find("MainUI").transform);
                     gObj.GetComponent<HintGetEffectController>().DoEffect(hintCount, 1);
                     CUtils.SetActionTime("free_reward");
                }

                break;
            case SETTING:
                CUtils.LoadLevel("Setting");
                break;
            case SHOP:
                CUtils.LoadLevel("Shop");
                break;
            case LANGUAGE:
                CUtils.LoadLevel("SelectLanguage");
                break;
            case WORLD_SELECT:
                CUtils.LoadLevel("SelectWorld");
                break;
        }
    }

    private void changeMode() {
        // If no object carries this tag, none of the sprites or HellModeText change.
        GameObject bgObj = GameObject.FindGameObjectWithTag("mainUiBackground");

        if (bgObj) {
            if (isHellMode) {
                bgObj.GetComponent<Image>().overrideSprite = hellModeImage;
                ModeChange.GetComponent<Image>().overrideSprite = modeButtonImage[1];
                StartButton.GetComponent<Image>().overrideSprite = startButtonImage[1];
                mainTitle.GetComponent<Image>().overrideSprite = TitleImage[1];
                HellModeText.SetActive(true);
                CPlayerPrefs.GetBool("isHellMode", true);
            } else {
                bgObj.GetComponent<Image>().overrideSprite = heavenModeImage;
                ModeChange.GetComponent<Image>().overrideSprite = modeButtonImage[0];
                StartButton.GetComponent<Image>().overrideSprite = startButtonImage[0];
                mainTitle.GetComponent<Image>().overrideSprite = TitleImage[0];
                HellModeText.SetActive(false);
                CPlayerPrefs.GetBool("isHellMode", false);
            }
        }
    }

    private void checkFreeReward() {
        presentBadge.SetActive(CUtils.IsActionAvailable("free_reward", CommonConst.FREE_REWARD_PERIOD));
    }

    public void OnToggleSound() {
        tgSound.Toggle();
        Sound.instance.SetEnabled(tgSound.IsOn);
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    public void OnToggleMusic() {
        tgMusic.Toggle();
        Music.instance.SetEnabled(tgMusic.IsOn);
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    public void OnToggleVibration() {
        tgVibration.Toggle();
        Vibration.instance.SetEnabled(tgVibration.IsOn);
        Sound.instance.PlayButton(Sound.Button.Default);
    }


    public void PlayMultiplayer() {
    }

    /// <summary>
    /// Selects the world and loads scene index 3; the stored level for that world is left as it is.
    /// </summary>
    public void StartWorld(int worldIndex) {
        Sound.instance.PlayButton(Sound.Button.Default);
        LevelController.SetCurrentWorld(worldIndex);

        CUtils.LoadLevel(3);
    }

    /// <summary>
    /// The 0.1-second wait lets frames render with the info panel shown before decompression.
    /// Afterwards the flag is persisted, the panel hidden and PLAY run again through the static
    /// instance.
    /// </summary>
    public IEnumerator fileDecompress() {
        yield return new WaitForSeconds(0.1f);

        Debug.Log(Application.dataPath + "/Resources/Levels.gzip" + ", " + Application.persistentDataPath);
        yield return StartCoroutine(fileDeconpress2());

        CPlayerPrefs.SetBool("fileDecompressed", true);
        DecompressInfo.SetActive(false);
        instance.OnClick(PLAY);
    }

    public IEnumerator fileDeconpress2()
    {
        // A plain call, not yielded on, so it finishes before this coroutine yields.
        ZipController.readBinaryFileFromStreamingResourceFolderAndDecompress("Levels.gzip", "Levels");

        yield return null;
    }
}

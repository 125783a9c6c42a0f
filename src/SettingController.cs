/*
 * Runs the settings menu. Start activates Google Play Games, switches the game to Challenge mode,
 * matches the three toggles to the saved sound, music and vibration state, and shows the stored
 * hint count. OnClick maps an integer code to a scene load or a dialog, and for some codes the
 * choice depends on whether the active scene is Setting or Main. Escape is sent through the same
 * path as BACKHOME. Each toggle handler flips its button first and then passes the new state to
 * the matching Sound, Music or Vibration instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

public class SettingController : BaseController 
{
    /// <summary>
    /// Set only by the first controller whose Start runs.
    /// </summary>
    public static SettingController instance;

    public ToggleButton tgSound;
	public ToggleButton tgMusic;
	public ToggleButton tgVibration;

    public Sprite hellModeImage;
    public Sprite heavenModeImage;

    public Text hintCount;
    public GameObject HellModeText;
    /// <summary>
    /// These are the codes OnClick switches on. PLAY, MULTIPLAYER, RATE and MODECHANGE have no
    /// case, so those codes, like any unlisted value, only play the click sound.
    /// </summary>
    private const int PLAY = 0;
    private const int MULTIPLAYER = 1;
    private const int RATE = 2;
    private const int MODECHANGE = 5;
    private const int BACKHOME = 6;
    private const int RANKING = 7;
    private const int SETTING = 10;
    private const int GIFT = 9;
    private const int SHOP = 11;
    private const int LANGUAGE = 12;
    private const int DEPTH2_TO_SETTING = 13;
    private const int WORLD_SELECT = 14;

    protected override void Start()
	{
        if (null == instance)
            instance = this;
        // Play Games is activated in Start, before any RANKING click can open the leaderboard.
        PlayGamesPlatform.Activate();
		base.Start();
        GameState.currentMode = GameState.GameMode.Challenge;
        tgSound.IsOn = Sound.instance.IsEnabled();
		tgMusic.IsOn = Music.instance.IsEnabled();

		// Vibration counts as on when no value has been saved yet.
		tgVibration.IsOn = CPlayerPrefs.GetBool("vibration_enabled", true);

        updateHintCount();
	}
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick(BACKHOME);
        }
    }
    public void updateHintCount()
    {
        // Unity's object-to-bool check skips the update when no text is assigned or the object has
        // been destroyed.
        if (hintCount)
            hintCount.text = CPlayerPrefs.GetLong("playerHintCount") + "";
	}

	public void OnClick(int index)
    {
        switch (index)
        {
            case BACKHOME:
                // In Main, settings is shown as a dialog, so going back means closing it; from any
                // other scene, going back loads Home.
                if (SceneManager.GetActiveScene().name.Equals("Main"))
                {
                    DialogController.instance.CloseCurrentDialog();
                }
                else
                {
                    CUtils.LoadLevel("Home");
                }
                break;
            case DEPTH2_TO_SETTING:
				CUtils.LoadLevel("Setting"); 
                break;
            case RANKING:
                PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                break;
            case GIFT:
                DialogController.instance.ShowDialog(DialogType.GetHint, DialogShow.REPLACE_CURRENT);
                break;
            case SETTING:
                CUtils.LoadLevel("Setting");
                break;
            case SHOP:
                // From scenes other than Setting or Main, SHOP does nothing except play the click
                // sound.
                if (SceneManager.GetActiveScene().name.Equals("Setting"))
                {
                    CUtils.LoadLevel("Shop");
                }
                else if (SceneManager.GetActiveScene().name.Equals("Main"))
                {
                    DialogController.instance.ShowDialog(DialogType.Shop, DialogShow.STACK);
                }
                break;
            case LANGUAGE:
                if (SceneManager.GetActiveScene().name.Equals("Setting"))
                {
                    CUtils.LoadLevel("SelectLanguage");
                }
                else if (SceneManager.GetActiveScene().name.Equals("Main"))
                {
                    DialogController.instance.ShowDialog(DialogType.SelectLanguage, DialogShow.STACK);
                }
                break;
            // 설정창 -> 월드창 
            case WORLD_SELECT:
                CUtils.LoadLevel("SelectWorld");    
                break;
            default:
                break;
        }
        // The click sound plays for every code, including the default case, after the action has
        // been started.
        Sound.instance.PlayButton(Sound.Button.Default);
    }
    
    // 소리 끄기/켜기 버튼
    public void OnToggleSound()
	{
		// The toggle is flipped before IsOn is read, so the new state is the one passed on.
		tgSound.Toggle();
        Sound.instance.SetEnabled(tgSound.IsOn);
		Sound.instance.PlayButton(Sound.Button.Default);
	}
    // 음악 끄기 커기 버튼
    public void OnToggleMusic()
	{
		tgMusic.Toggle();
        Music.instance.SetEnabled(tgMusic.IsOn, true);
		Sound.instance.PlayButton(Sound.Button.Default);
	}
    // 진동 끄기 커기 버튼
    public void OnToggleVibration()
	{
		tgVibration.Toggle();
        Vibration.instance.SetEnabled(tgVibration.IsOn);
		Sound.instance.PlayButton(Sound.Button.Default);
    }
    
    public void PlayMultiplayer()
    {
    }

	/// <summary>
	/// Takes a one-based world index, unlike WorldController.StartWorld, which adds 1, and then
	/// loads scene 3.
	/// </summary>
	public void StartWorld(int worldIndex)
	{
        Sound.instance.PlayButton(Sound.Button.Default);
        LevelController.SetCurrentWorld(worldIndex);
        CUtils.LoadLevel(3);
	}

    public void ShowArchivements()
    {
        // Logs in first if needed; if login fails, no achievements are shown.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(success => {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });

        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }
}

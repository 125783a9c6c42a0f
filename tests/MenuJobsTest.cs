/*
 * Walks the menus from the splash through home, settings, language, world and level select, the
 * shop and the test scenes. Host commands drive each step, and the checks read the active scene,
 * the saved CPlayerPrefs values and the controllers that Active finds. Scene gives the name of the
 * scene loaded now, so most steps end with a short wait that lets a pending load run. Calling
 * Host.Start again on the same save folder acts as a relaunch, showing that a choice outlives a
 * restart. CUtils.LoadLevel jumps straight to a scene without tapping through the menus.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuJobsTest : GameTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void SplashPlaysVideoThenOpensHome()
    {
        // At 2.4 s the splash video still plays in Splash, and by 2.6 s Home is open.
        Do("wait 2.4");
        Assert.True(Active<SplashController>().videoPlayer.isPlaying);
        Assert.Equal("Splash", Scene);
        Do("wait 0.2");
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void HomeSwitchesModeSavedWithArt()
    {
        Do("wait 3");
        Image bg = GameObject.FindGameObjectWithTag("mainUiBackground").GetComponent<Image>();
        // Art is heaven by default; OnClick 5 switches to hell mode, saves isHellMode and swaps
        // the background.
        Assert.Equal("heavenBackground", bg.overrideSprite.name);
        Do("tap HomeController.OnClick 5");
        Assert.True(CPlayerPrefs.GetBool("isHellMode"));
        Assert.Equal("hellBackground", bg.overrideSprite.name);
        Assert.True(Active<HomeController>().HellModeText.activeSelf);

        // Restarting on the same save brings the hell art back from the saved flag; reading with a
        // default of true proves the key was written false rather than left absent.
        Host.Start(save);
        Do("wait 3");
        Assert.Equal("hellBackground", GameObject.FindGameObjectWithTag("mainUiBackground").GetComponent<Image>().overrideSprite.name);
        Do("tap HomeController.OnClick 5");
        Assert.False(CPlayerPrefs.GetBool("isHellMode", true));
        Assert.False(Active<HomeController>().HellModeText.activeSelf);
    }

    [Fact]
    public void PlayUnpacksThenOpensCurrentLevelWithMusic()
    {
        // Play stays in Home while the levels unpack into save/Levels; a second later the files
        // exist and Main opens on world 1 level 1, with 3 design moves and the normal music.
        Do("wait 3", "tap HomeController.OnClick 0");
        Assert.Equal("Home", Scene);
        Do("wait 1");
        Assert.True(File.Exists(Path.Combine(save, "Levels", "world2", "level_3.json")));
        Assert.Equal("Main", Scene);
        Assert.Equal(3, BarRegion.instance.designMove);
        Assert.Equal("NormalMusic", Music.instance.audioSource.clip.name);

        // This second start keeps the save folder of the first; in hell mode, play opens world 2
        // at its current level 2, with 7 design moves and the hell music playing.
        Host.Start(save);
        LevelController.SetCurrentLevel(2, 2);
        Do("wait 3", "tap HomeController.OnClick 5", "tap HomeController.OnClick 0", "wait 0.1");
        Assert.Equal("Main", Scene);
        Assert.Equal(2, LevelController.GetCurrentWorld());
        Assert.Equal(7, BarRegion.instance.designMove);
        Assert.Equal("HellMusic", Music.instance.audioSource.clip.name);
        Assert.True(Music.instance.audioSource.isPlaying);
    }

    [Fact]
    public void SoundMusicVibrationSwitchesSaved()
    {
        // Each flag is read with a default of true, so false means it was saved off; the music
        // stops along with it.
        Do("wait 3", "tap HomeController.OnToggleSound", "tap HomeController.OnToggleMusic", "tap HomeController.OnToggleVibration");
        Assert.False(CPlayerPrefs.GetBool("sound_enabled", true));
        Assert.False(CPlayerPrefs.GetBool("music_enabled", true));
        Assert.False(CPlayerPrefs.GetBool("vibration_enabled", true));
        Assert.False(Music.instance.audioSource.isPlaying);

        // OnClick 10 opens settings, whose toggles show the saved off state; toggling there turns
        // all three back on and starts the music again.
        Do("tap HomeController.OnClick 10", "wait 0.1");
        SettingController setting = Active<SettingController>();
        Assert.False(setting.tgSound.IsOn);
        Assert.False(setting.tgVibration.IsOn);
        Do("tap SettingController.OnToggleSound", "tap SettingController.OnToggleMusic", "tap SettingController.OnToggleVibration");
        Assert.True(CPlayerPrefs.GetBool("sound_enabled"));
        Assert.True(CPlayerPrefs.GetBool("music_enabled"));
        Assert.True(CPlayerPrefs.GetBool("vibration_enabled"));
        Assert.True(Music.instance.audioSource.isPlaying);
        Assert.Equal("VibrationToggleOn", setting.tgVibration.GetComponent<Image>().sprite.name);

        // OnClick 6 returns to Home, whose toggle reflects the change made in settings.
        Do("tap SettingController.OnClick 6", "wait 0.1");
        Assert.True(Active<HomeController>().tgVibration.IsOn);
    }

    [Fact]
    public void HomeGiftGivesOneHintEveryThreeHours()
    {
        // A fresh save has never claimed the gift, so its badge shows; OnClick 9 grants one hint
        // and puts a +1 effect under MainUI.
        Do("wait 3");
        Assert.True(Active<HomeController>().presentBadge.activeSelf);
        Do("tap HomeController.OnClick 9");
        Assert.Equal(1, CPlayerPrefs.GetLong("playerHintCount"));
        HintGetEffectController effect = Active<HintGetEffectController>();
        Assert.Equal("MainUI", effect.transform.parent.name);
        Assert.Equal("+1", effect.transform.Find("HintPlusText").GetComponent<Text>().text);

        // A second tap within three hours gives nothing: the count stays 1 and the badge is
        // hidden.
        Do("tap HomeController.OnClick 9", "wait 3");
        Assert.Equal(1, CPlayerPrefs.GetLong("playerHintCount"));
        Assert.Equal("1", Active<HomeController>().hintCount.text);
        Assert.False(Active<HomeController>().presentBadge.activeSelf);
        Assert.Contains(Sound.instance.audioSource.played, c => c.name == "HintGet");
        // The effect object is gone 5.1 s after the first tap.
        Do("wait 2.1");
        Assert.Null(Active<HintGetEffectController>());
    }

    [Fact]
    public void RateLeaderboardAchievements()
    {
        // Home buttons 2, 7 and 8 are rate, leaderboard and achievements, and each shows up only
        // as a log line.
        Do("wait 3", "tap HomeController.OnClick 2", "tap HomeController.OnClick 7", "tap HomeController.OnClick 8", "wait 0.5");
        Assert.Contains("Application.OpenURL: " + CommonConst.ANDROID_LINK, Log);
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID:", Log);
        Assert.Contains("Achievement ACHIEVEMENT_PUSH_1: ", Log);
    }

    [Fact]
    public void WorldSelectShowsStarsProgressAndOpensWorld()
    {
        LevelController.SetUnlockLevel(1, 3);
        LevelController.SetUnlockLevel(2, 2);
        LevelController.SetNumStarInWorld(1, 1, 3);
        LevelController.SetNumStarInWorld(1, 3, 2);
        LevelController.SetNumStarInWorld(1, 4, 3);
        LevelController.SetNumStarInWorld(2, 1, 1);
        Do("wait 3", "tap HomeController.OnClick 14", "wait 0.1");
        WorldController world = Active<WorldController>();
        // The total is 6 = 3 (level 1) + 2 (level 3) of world 1 + 1 of world 2; level 4's 3 stars
        // lie past world 1's unlocked level 3 and are not counted.
        Assert.Equal("6", world.totalStarText.text);
        // Each world's label shows its unlocked level over its 1000 levels.
        Assert.Equal("3/1000", world.currentLevels[0].text);
        Assert.Equal("2/1000", world.currentLevels[1].text);

        // StartWorld takes an index from 0, so 1 opens world 2.
        Do("tap WorldController.StartWorld 1", "wait 0.1");
        Assert.Equal("SelectLevel", Scene);
        Assert.Equal(2, LevelController.GetCurrentWorld());
    }

    [Fact]
    public void LevelSelectPagesStarsLocksAndPlay()
    {
        LevelController.SetUnlockLevel(1, 3);
        LevelController.SetNumStarInWorld(1, 1, 3);
        LevelController.SetNumStarInWorld(1, 2, 1);
        PlayFromHome();
        // Goes from Main straight to SelectWorld; StartWorld 0 then opens world 1's level pages.
        CUtils.LoadLevel("SelectWorld");
        Do("wait 0.1", "tap WorldController.StartWorld 0", "wait 1");
        LevelButton[] buttons = Object.FindObjectsOfType<LevelButton>();
        // A page holds 9 buttons: levels 1 to 9 sit on the first of 112 pages, since 112 × 9 =
        // 1008 is the smallest multiple that covers 1000.
        Assert.Equal(Enumerable.Range(1, 9), buttons.Select(b => b.level).OrderBy(l => l));
        LevelButton Button(int level) => buttons.Single(b => b.level == level);
        // stars[2] lit means three stars, and level 2 has one; level 3, unlocked but not cleared,
        // shows cat2, and level 4 past it has the locked background and sprite.
        Assert.True(Button(1).stars[2].gameObject.activeSelf);
        Assert.True(Button(2).stars[0].gameObject.activeSelf);
        Assert.False(Button(2).stars[1].gameObject.activeSelf);
        Assert.True(Button(3).cat2.activeSelf);
        Assert.True(Button(4).bg2.activeSelf);
        Assert.Equal("levelLocked", Button(4).GetComponent<Image>().sprite.name);
        Assert.Equal("1/112", Active<SelectLevelController>().pageIndexText.text);

        // After one swipe, two pages of buttons exist (18), and level 10 heads page 2 at local x
        // 773.
        Do("swipe 1", "wait 1");
        Assert.Equal("2/112", Active<SelectLevelController>().pageIndexText.text);
        buttons = Object.FindObjectsOfType<LevelButton>();
        Assert.Equal(18, buttons.Length);
        Assert.Equal(773, Button(10).transform.localPosition.x);
        Assert.Equal("10", Button(10).GetComponent<CButton>().text.text);

        // LevelButton[2] opens level 2 in Main, with 4 design moves.
        Do("tap LevelButton[2].OnClick", "wait 0.1");
        Assert.Equal("Main", Scene);
        Assert.Equal(2, LevelController.GetCurrentLevel(1));
        Assert.Equal(4, BarRegion.instance.designMove);
    }

    [Fact]
    public void SettingSceneAndDialog()
    {
        CPlayerPrefs.SetLong("playerHintCount", 5);
        Do("wait 3", "tap HomeController.OnClick 10", "wait 0.1");
        // Settings shows the stored hint count, 5.
        Assert.Equal("5", Active<SettingController>().hintCount.text);
        Do("tap SettingController.OnClick 7", "tap SettingController.ShowArchivements");
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID:", Log);
        Assert.Contains("Achievement ACHIEVEMENT_PUSH_1: ", Log);
        // The Setting scene is reloaded before each tap; buttons 6, 11, 12 and 14 load Home, Shop,
        // SelectLanguage and SelectWorld.
        foreach ((int click, string scene) in new[] { (6, "Home"), (11, "Shop"), (12, "SelectLanguage"), (14, "SelectWorld") })
        {
            CUtils.LoadLevel("Setting");
            Do("wait 0.1", "tap SettingController.OnClick " + click, "wait 0.1");
            Assert.Equal(scene, Scene);
        }

        CUtils.LoadLevel("Home");
        PlayFromHome();
        // In Main the same settings open as a dialog over the pause dialog. Its language button
        // opens a language dialog, and back followed by OnClick 6 returns to the pause dialog
        // without leaving Main.
        Do("tap MainController.OnClick 3", "tap PauseForRewardDialog.OnClick 6", "wait 0.1");
        Dialog settings = DialogController.instance.current;
        Assert.Equal(DialogType.Settings, settings.dialogType);
        Assert.Equal("5", settings.GetComponentInChildren<SettingController>().hintCount.text);
        Do("tap SettingController.OnClick 12");
        Assert.Equal(DialogType.SelectLanguage, DialogController.instance.current.dialogType);
        Do("tap SelectLanguageController.OnBackClick", "tap SettingController.OnClick 6", "wait 0.1");
        Assert.Equal(DialogType.PauseForReward, DialogController.instance.current.dialogType);
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void LanguageSavedAndBackReturns()
    {
        Do("wait 3", "tap HomeController.OnClick 10", "wait 0.1", "tap SettingController.OnClick 12", "wait 0.1");
        // Index 4 is saved as given, but index 9 is saved as 1.
        Do("tap SelectLanguageController.SetLanguage 4");
        Assert.Equal(4, CPlayerPrefs.GetInt("language"));
        Do("tap SelectLanguageController.SetLanguage 9");
        Assert.Equal(1, CPlayerPrefs.GetInt("language"));
        // Back from the language scene returns to Setting.
        Do("tap SelectLanguageController.OnBackClick", "wait 0.1");
        Assert.Equal("Setting", Scene);
    }

    [Fact]
    public void MonitoringOverlayPrintsValues()
    {
        CUtils.LoadLevel("SelectLevel");
        Do("wait 0.1");
        MonitoringController monitor = Active<MonitoringController>();
        // Entries keep the order they were first added in, and a new value for a key replaces its
        // old one; null for b leaves y=2 in place. The joined text is refreshed within a second,
        // and within 0.4 s after c is added.
        monitor.addOrUpdate("a", "x=1 ");
        monitor.addOrUpdate("b", "y=2");
        monitor.addOrUpdate("a", "x=3 ");
        monitor.addOrUpdate("b", null);
        Do("wait 1");
        Assert.Equal("x=3 y=2", monitor.GetComponent<Text>().text);
        monitor.addOrUpdate("c", "!");
        Do("wait 0.4");
        Assert.Equal("x=3 y=2!", monitor.GetComponent<Text>().text);
    }

    [Fact]
    public void TestScenes()
    {
        Do("scene DialogTest", "wait 0.1");
        for (int i = 0; i < 5; i++)
        {
            // Each of DialogTest's buttons 0 to 4 opens and shows the dialog whose DialogType has
            // that number.
            Do("tap DialogTestController.OnClick " + i);
            Assert.Equal((DialogType)i, DialogController.instance.current.dialogType);
            Assert.True(DialogController.instance.current.gameObject.activeSelf);
        }

        Do("scene AnchorTest", "wait 1");
        Transform button = Active<AnchorTestController>().btn.transform;
        // A second in, the button is still on its way at a y from 5 to 10; it reaches 300,1000 by
        // 106 s and stays there.
        Assert.InRange(button.position.y, 5, 10);
        Do("wait 105");
        Assert.Equal(new Vector3(300, 1000), button.position);
        Do("wait 1");
        Assert.Equal(new Vector3(300, 1000), button.position);

        // AnimationTest has the anim2 clone at 4.1 s and anim3 4 s later; cat2vTest goes from
        // anim3 at 1.1 s to anim2 3 s later. The log holds these four names in that order, one
        // line each.
        Do("scene AnimationTest", "wait 4.1");
        Animator animator = Active<AnimationTestController>().GetComponent<Animator>();
        Assert.Equal("anim2(Clone)", animator.runtimeAnimatorController.name);
        Do("wait 4");
        Assert.Equal("anim3", animator.runtimeAnimatorController.name);

        Do("scene cat2vTest", "wait 1.1");
        animator = Active<cat2vTestController>().GetComponent<Animator>();
        Assert.Equal("anim3", animator.runtimeAnimatorController.name);
        Do("wait 3");
        Assert.Equal("anim2", animator.runtimeAnimatorController.name);
        Assert.Equal(new[] { "anim2(Clone)", "anim3", "anim3", "anim2" }, Log.Split('\n').Where(l => l.StartsWith("anim")));

        Do("scene LerpTest", "wait 0.3");
        LerpTest lerp = Active<LerpTest>();
        // At 0.3 s the object is part way along, at an x between 2 and 4; by 0.6 s it sits on the
        // end marker.
        Assert.InRange(lerp.transform.position.x, 2, 4);
        Do("wait 0.3");
        Assert.Equal(lerp.endMarker.position, lerp.transform.position);
    }

    [Fact]
    public void ShopOpensAndCloses()
    {
        // OnClick 11 opens the Shop scene with its dialog, and Close removes the dialog.
        Do("wait 3", "tap HomeController.OnClick 11", "wait 0.1");
        Assert.Equal("Shop", Scene);
        Assert.NotNull(Active<ShopDialog>());
        Do("tap ShopDialog.Close", "wait 0.1");
        Assert.Null(Active<ShopDialog>());
    }

    [Fact]
    public void LevelSelectOpensOnLastPlayedPage()
    {
        LevelController.SetUnlockLevel(1, 12);
        LevelController.SetLastPlayedLevel(1, 11);
        // With level 11 last played, the list opens at once on page 2 (levels 10 to 18), scrolled
        // to 1/111: page index 1 of the 111 steps between 112 pages. The marker is on 11, and the
        // loading cover is hidden.
        Do("wait 3", "tap HomeController.OnClick 14", "wait 0.1", "tap WorldController.StartWorld 0", "wait 1");
        SelectLevelController select = Active<SelectLevelController>();
        Assert.Equal("2/112", select.pageIndexText.text);
        Assert.Equal(1f / 111, select.scrollRect.scroll.horizontalNormalizedPosition, 5);
        LevelButton[] buttons = Object.FindObjectsOfType<LevelButton>();
        Assert.Equal(Enumerable.Range(10, 9), buttons.Select(b => b.level).OrderBy(l => l));
        Assert.Equal(new[] { 11 }, buttons.Where(b => b.currentLevel.activeSelf).Select(b => b.level));
        Assert.False(select.nowLoading.activeSelf);
    }

    [Fact]
    public void BackKeyLeavesMenus()
    {
        // Escape steps back from SelectLevel to SelectWorld to Home; from Setting it also returns
        // to Home.
        Do("wait 3", "tap HomeController.OnClick 14", "wait 0.1", "tap WorldController.StartWorld 0", "wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal("SelectWorld", Scene);
        Do("key Escape", "wait 0.1");
        Assert.Equal("Home", Scene);
        Do("tap HomeController.OnClick 10", "wait 0.1", "key Escape", "wait 0.1");
        Assert.Equal("Home", Scene);
    }
}

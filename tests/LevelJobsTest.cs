/*
 * Plays world 1 level 1 through Host commands the way a player would, then checks the results in
 * the game's singletons and in CPlayerPrefs. Each test gets a fresh save folder from GameTest, so
 * progress, hints and stars start empty unless the test sets them before PlayFromHome. Cells,
 * MoveLabel and Current read the board, the move label and the open dialog after each step. A
 * 'drag x y n' command moves the bar that covers cell x,y by n cells along its axis, and it stops
 * at the first bar in the way. A 'wait' lets frames run so that loads, animations and delayed
 * rewards can finish.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelJobsTest : GameTest
{
    // World 1 level 1 as its file places the bars (x,y from the bottom left), "R" the red bar, in listBars' order.
    const string Start = "3,4 5,3 R0,3 4,2 1,0 2,2 2,1 4,0";

    /// <summary>
    /// Writes every bar as x,y, with R before the red bar, so one string compares the whole board.
    /// </summary>
    static string Cells() => string.Join(" ", BarRegion.instance.listBars.Values.Select(b => (b.isRedBar ? "R" : "") + b.pos.x + "," + b.pos.y));

    static string MoveLabel() => BarRegion.instance.moveText.text;

    /// <summary>
    /// Null when no dialog is open, which the pause and get-hint tests rely on.
    /// </summary>
    static Dialog Current() => DialogController.instance.current;

    // World 1 level 1 in three drags (d up, c down, the red bar out), then the end dialog and its stars.
    void Solve() => Do("drag 5 3 1", "drag 4 3 -1", "drag 0 3 6", "wait 3");

    [Fact]
    public void LevelLoadsDragsCountsUndoesReplaysAndEnds()
    {
        PlayFromHome();
        Assert.Equal(Start, Cells());
        // Sizes are width x height in cells: the red bar is 2x1, so it slides only along row 3.
        Assert.Equal("2x1 1x2 2x1 1x2 1x3 2x1 2x1 2x1", string.Join(" ", BarRegion.instance.listBars.Values.Select(b => b.sizeH + "x" + b.sizeV)));

        // Asked to go 5 cells, the red bar stops at 2,3: the 1x2 bar at 4,2 also covers 4,3, so
        // the red bar's two cells end on 2,3 and 3,3.
        Do("drag 0 3 5");
        Assert.Equal("3,4 5,3 R2,3 4,2 1,0 2,2 2,1 4,0", Cells());
        Do("drag 5 3 1");
        Assert.Equal("3,4 5,4 R2,3 4,2 1,0 2,2 2,1 4,0", Cells());
        // The label shows moves made over the level's design move count, which is 3 here.
        Assert.Equal("2/3", MoveLabel());
        Assert.Equal(2, LevelController.GetPushCount());

        // OnClick 0 undoes only the last move, and the push count drops with it, from 2 to 1.
        Do("tap MainController.OnClick 0", "wait 0.5");
        Assert.Equal("3,4 5,3 R2,3 4,2 1,0 2,2 2,1 4,0", Cells());
        Assert.Equal("1/3", MoveLabel());
        Assert.Equal(1, LevelController.GetPushCount());

        // OnClick 1 puts back the whole start layout at once and sets the counter to 0.
        Do("tap MainController.OnClick 1");
        Assert.Equal(Start, Cells());
        Assert.Equal("0/3", MoveLabel());

        Solve();
        Assert.IsType<EndLevelDialog>(Current());
    }

    [Fact]
    public void EndDialogRecordsTheClearAndOffersMenuRetryNext()
    {
        PlayFromHome();
        Solve();
        var end = Assert.IsType<EndLevelDialog>(Current());
        // A solve in the design count of 3 moves earns three stars; a star counts as shown when
        // its Animator got the show trigger.
        Assert.Equal(3, end.stars.Count(s => s.GetComponent<Animator>().lastTrigger == "show"));
        Assert.Equal(3, LevelController.GetNumStarInWorld(1, 1));
        Assert.Equal(3, LevelController.GetBestMove(1, 1));
        Assert.Equal(2, LevelController.GetUnlockLevel(1));
        Assert.Equal(3, CPlayerPrefs.GetInt("starCount"));
        Assert.Contains("Score 1 reported", Log);

        // Menu opens the level list as a dialog over the end screen; closing it and tapping retry
        // reloads Main with the counter back at 0/3.
        Do("tap EndLevelDialog.OnMenuClick");
        Assert.IsType<SelectLevelsDialog>(Current());
        Do("tap DialogController.CloseCurrentDialog", "tap EndLevelDialog.OnRetryClick", "wait 1");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal("0/3", MoveLabel());

        // Four moves this time (e aside first): two stars, the best stays 3.
        Do("drag 4 0 -1");
        Solve();
        end = Assert.IsType<EndLevelDialog>(Current());
        Assert.Equal(2, end.stars.Count(s => s.GetComponent<Animator>().lastTrigger == "show"));
        Assert.Equal("Best Move: 3", end.bestMoveText.text);
        // starCount adds each clear's stars, 3 + 2 = 5, rather than following the level's best,
        // which stays 3.
        Assert.Equal(5, CPlayerPrefs.GetInt("starCount"));

        // Next moves on to level 2 of world 1, whose title shows the number padded to three
        // digits.
        Do("tap EndLevelDialog.OnNextButtonClick", "wait 1");
        Assert.Equal(2, LevelController.GetCurrentLevel(1));
        Assert.Equal("002", BarRegion.instance.titleText.text);
    }

    [Fact]
    public void ClearingTheWorldsLastLevelShowsTheEndingAndGivesFiftyHints()
    {
        // Setting world 1's current level to its last one before play makes this solve clear the
        // world.
        LevelController.SetCurrentLevel(1, Const.WORLD_LEVELS[0]);
        PlayFromHome();
        Solve();
        var end = Assert.IsType<EndLevelDialog>(Current());
        Assert.True(CPlayerPrefs.GetBool("isClearWorld_1"));
        // The mode-clear text shows only after a further 1.5 s, and the 50 hints arrive only after
        // 7 s more.
        Do("wait 1.5");
        Assert.True(end.ModeClearText.activeSelf);
        Assert.Contains("cleared all 1000 levels of normal mode", end.ModeClearText.GetComponent<Text>().text);
        Assert.Equal(0, CPlayerPrefs.GetLong("playerHintCount"));
        Do("wait 7");
        Assert.Equal(50, CPlayerPrefs.GetLong("playerHintCount"));
    }

    [Fact]
    public void HintSpendsOneUndoesAllAndLeadsTheRedBarOut()
    {
        // With one hint in stock, the hint button spends it rather than opening the get-hint
        // dialog.
        CPlayerPrefs.SetLong("playerHintCount", 1);
        PlayFromHome();
        // The hint first returns the board to the start layout, then marks the next move of the
        // solution: the hint bar stands at 5,4, where bar d goes one cell up.
        Do("drag 0 3 5", "tap MainController.OnClick 2", "wait 2");
        Assert.Equal(0, CPlayerPrefs.GetLong("playerHintCount"));
        Assert.Equal(1, CPlayerPrefs.GetInt("usedTotalHint"));
        Assert.Equal(Start, Cells());
        Assert.True(MainController.instance.HintArrow.activeSelf);
        Assert.Equal(new Vector2(5, 4), MainController.hintObj.GetComponent<Bar>().pos);

        // After these three moves, none of them the marked one, the board still equals the start
        // layout.
        Do("drag 4 0 -1", "drag 0 3 2", "drag 5 3 -1");
        Assert.Equal(Start, Cells());

        // After each marked move the hint steps on: bar c down to 4,1, then the red bar at 5,3,
        // which the last 5-cell drag reaches before the end dialog opens.
        Do("drag 5 3 1", "wait 0.5");
        Assert.Equal(new Vector2(4, 1), MainController.hintObj.GetComponent<Bar>().pos);
        Do("drag 4 2 -1", "wait 0.5");
        Assert.Equal(new Vector2(5, 3), MainController.hintObj.GetComponent<Bar>().pos);
        Do("drag 0 3 5", "wait 2");
        Assert.IsType<EndLevelDialog>(Current());
    }

    [Fact]
    public void PauseDialogShowsTheLevelAndItsButtonsWork()
    {
        // A stored best of 3 and 2 hints give the dialog known values: stage 1, 1 move made, best
        // 3 and hints 2.
        LevelController.SetBestMove(1, 1, 3);
        CPlayerPrefs.SetLong("playerHintCount", 2);
        PlayFromHome();
        Do("drag 0 3 5", "tap MainController.OnClick 3");
        var pause = Assert.IsType<PauseForRewardDialog>(Current());
        Assert.Equal(new[] { "1", "1", "3", "2" }, new[] { pause.StageText, pause.MoveText, pause.MoveBestText, pause.HintCount }.Select(t => t.text));

        // OnClick 2 closes the pause dialog and leaves no dialog open; buttons 1, 6 and 7 open
        // level select, settings and the shop on top of it.
        Do("tap PauseForRewardDialog.OnClick 2");
        Assert.Null(Current());
        Do("tap MainController.OnClick 3", "tap PauseForRewardDialog.OnClick 1");
        Assert.IsType<SelectLevelsDialog>(Current());
        Do("tap DialogController.CloseCurrentDialog", "tap PauseForRewardDialog.OnClick 6");
        Assert.Equal(DialogType.Settings, Current().dialogType);
        Do("tap DialogController.CloseCurrentDialog", "tap PauseForRewardDialog.OnClick 7");
        Assert.IsType<ShopDialog>(Current());
        // Closing the shop makes the pause dialog the current one again.
        Do("tap DialogController.CloseCurrentDialog");
        pause = Assert.IsType<PauseForRewardDialog>(Current());

        // Two taps on the reward ad button give one hint, from 2 to 3, and then show its disabled
        // state.
        Do("tap PauseForRewardDialog.OnClick 0", "tap PauseForRewardDialog.OnClick 0");
        Assert.Equal(3, CPlayerPrefs.GetLong("playerHintCount"));
        Assert.True(pause.RewardAd_disabled.activeSelf);

        // Moving the last free reward 10800 s (three hours) back makes it due: the first tap adds
        // one hint, 3 to 4, and the second tap a second later adds none.
        CPlayerPrefs.SetLong("free_reward_time", CUtils.GetCurrentTime() - 10800);
        Do("tap PauseForRewardDialog.OnClick 5", "wait 1", "tap PauseForRewardDialog.OnClick 5");
        Assert.Equal(4, CPlayerPrefs.GetLong("playerHintCount"));
    }

    [Fact]
    public void WithNoHintLeftTheGetHintDialogShowsAndYesAddsOne()
    {
        PlayFromHome();
        // With no hints left, the hint button opens GetHintDialog; its yes adds one hint and
        // closes it.
        Do("tap MainController.OnClick 2", "wait 0.1");
        Assert.IsType<GetHintDialog>(Current());
        Do("tap GetHintDialog.OnYesClick");
        Assert.Equal(1, CPlayerPrefs.GetLong("playerHintCount"));
        Assert.Null(Current());
    }

    [Fact]
    public void BackKeyInALevelAsksAndYesQuits()
    {
        PlayFromHome();
        // Escape in Main opens the quit dialog; Execute returns false for the yes tap, and the
        // quit flag is set.
        Do("key Escape", "wait 0.1");
        Assert.IsType<QuitGameDialog>(Current());
        Assert.False(Host.Execute("tap QuitGameDialog.OnYesClick"));
        Assert.True(FrameRunner.QuitRequested);
    }

    [Fact]
    public void AchievementsAreReportedInMain()
    {
        CPlayerPrefs.SetLong("playerHintCount", 1);
        PlayFromHome();
        Solve();
        // Level 2 reached, one push, a 3-star clear and one spent hint each appear as an
        // ACHIEVEMENT_ id logged at progress 100.
        Do("tap EndLevelDialog.OnNextButtonClick", "wait 1", "tap MainController.OnClick 2", "wait 6");
        foreach (string id in new[] { "PUSH_1", "STAR_1", "HINT_1", "WORLD1_LEVEL_2" })
            Assert.Contains("Achievement ACHIEVEMENT_" + id + " progress 100", Log);
    }

    [Fact]
    public void FreeHintNotificationIsScheduledOnPauseAndQuitAndClearedOnResume()
    {
        // SetActionTime marks the free reward as taken now, so pausing schedules one notification
        // about three hours ahead; the upper bound of 10810 allows for seconds spent in the test.
        // Resume clears it and quit schedules it again.
        Do("wait 3");
        CUtils.SetActionTime("free_reward");
        Do("pause");
        var delay = Assert.Single(NotificationManager.Scheduled).delay.TotalSeconds;
        Assert.InRange(delay, 10800, 10810);
        Do("resume");
        Assert.Empty(NotificationManager.Scheduled);
        Do("quit");
        Assert.Single(NotificationManager.Scheduled);
    }

    [Fact]
    public void MigrationToolWritesEachLevelsFewestMovesAndHints()
    {
        // The tool writes its results under save/levelData/1 over several seconds, so each loop
        // polls with up to five 4 s waits, 20 s in all; the fewest moves, 3 and 4, match the
        // design counts of levels 1 and 2.
        PlayFromHome();
        Do("tap MigrationController.OnClick 0");
        string dir = Path.Combine(save, "levelData", "1");
        for (int i = 0; i < 5 && !File.Exists(Path.Combine(dir, "level_1.json")); i++) Do("wait 4");
        string level1 = File.ReadAllText(Path.Combine(dir, "level_1.json"));
        Assert.Contains("\"move\" : 3", level1);
        Assert.Contains("\"hintdata\" : [", level1);
        Assert.Contains("1_1 mincount : 3", File.ReadAllText(Path.Combine(dir, "spentTime.txt")));
        for (int i = 0; i < 5 && !File.Exists(Path.Combine(dir, "level_2.json")); i++) Do("wait 4");
        Assert.Contains("\"move\" : 4", File.ReadAllText(Path.Combine(dir, "level_2.json")));
    }

    [Fact]
    public void BackgroundFollowsTheLevel()
    {
        // The background sprite is background0 on level 1 and background1 on level 2.
        PlayFromHome();
        Assert.Equal("background0", UnityEngine.Object.FindObjectOfType<BackgroundChanger>().image.sprite.name);
        Solve();
        Do("tap EndLevelDialog.OnNextButtonClick", "wait 1");
        Assert.Equal("background1", UnityEngine.Object.FindObjectOfType<BackgroundChanger>().image.sprite.name);
    }
}

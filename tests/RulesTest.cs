/*
 * Checks the puzzle's rules through the running game: when blocks overlap, the breadth-first
 * solver and board equality, how bar layouts are read from level JSON, how far bars may slide,
 * stars and best moves at level end, saved level records, the free reward timer and its
 * notification, dialog show modes and pushed achievements. Tests that need a live level call
 * PlayFromHome first, and several drive the game with Do scripts (drag, wait, tap, pause, resume)
 * before reading state or the captured Log.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using GooglePlayGames;
using SimpleJSON;
using UnityEngine;
using Xunit;
using H = BlockOrientation.Orientation;

public class RulesTest : GameTest
{
    [Fact]
    public void BlockIntersects()
    {
        // Row and column give the first cell; a horizontal block runs len cells along its row, a
        // vertical one len cells down its column, so h(1, 2, 2) fills row 1, columns 2 and 3.
        Block h(int row, int col, int len) => new Block(H.Horizontal, row, col, len);
        Block v(int row, int col, int len) => new Block(H.Vertical, row, col, len);
        (Block, Block, bool)[] cases =
        {
            (h(1, 2, 2), h(1, 3, 2), true), (h(1, 0, 4), h(1, 1, 2), true), (v(0, 2, 2), v(1, 2, 3), true),
            (v(0, 1, 4), v(1, 1, 2), true),
            (h(1, 0, 2), h(1, 2, 2), false), (h(1, 0, 2), h(2, 0, 2), false), (v(0, 2, 2), v(2, 2, 2), false),
            (v(0, 2, 2), v(0, 3, 2), false),
            (h(2, 1, 3), v(0, 3, 3), true), (h(4, 0, 2), v(3, 0, 2), true),
            (h(2, 1, 2), v(0, 3, 3), false), (h(2, 1, 3), v(3, 2, 2), false), (h(0, 0, 3), v(1, 1, 2), false),
        };
        // Blocks that only touch end to end, such as columns 0–1 against 2–3, must not meet;
        // crossing blocks meet on a shared cell, e.g. h(2, 1, 3) and v(0, 3, 3) both hold row 2,
        // column 3.
        foreach (var (a, b, meet) in cases)
        {
            // Each pair is checked in both orders, so Intersects must be symmetric.
            Assert.True(meet == a.Intersects(b), $"{a.Orientation} {a.Row},{a.Column} x{a.Length} / {b.Orientation} {b.Row},{b.Column} x{b.Length}");
            Assert.True(meet == b.Intersects(a), $"{b.Orientation} {b.Row},{b.Column} x{b.Length} / {a.Orientation} {a.Row},{a.Column} x{a.Length}");
        }
    }

    [Fact]
    public void BoardMovesAndSolver()
    {
        PlayFromHome();
        Board start = MainController.instance.GetBoardByBarRegion();
        BoardSolution sln = Puzzle.FindSolutionBFS(start);
        // The first level needs three moves, and the move list includes the starting board, hence
        // four boards.
        Assert.Equal(3, sln.MoveCount);
        Board[] boards = sln.Moves.ToArray();
        Assert.Equal(4, boards.Length);
        Assert.Equal(start, boards[0]);
        Assert.True(boards[0].Blocks[0].bar.isRedBar);
        for (int k = 1; k < boards.Length; k++)
        {
            // Pairing blocks by index checks that the solver keeps block order and bar references
            // and moves exactly one block per step.
            var pairs = boards[k].Blocks.Zip(boards[k - 1].Blocks, (n, o) => (n, o)).ToArray();
            Assert.All(pairs.Select((p, i) => (p, i)), x => Assert.Same(start.Blocks[x.i].bar, x.p.n.bar));
            Assert.Single(pairs, p => p.n.Row != p.o.Row || p.n.Column != p.o.Column);
        }
        Board goal = boards.Last();
        Assert.Equal(5, goal.Blocks[0].Column);
        // From the goal no move takes the red block past column 5.
        Assert.All(goal.GetLegalMoves(), b => Assert.True(b.Blocks[0].Column <= 5));
        // From the start every block but the red one keeps start plus length within the six-cell
        // edge.
        Assert.All(start.GetLegalMoves(), b => Assert.All(b.Blocks.Skip(1), k =>
            Assert.True((k.Orientation == H.Horizontal ? k.Column : k.Row) + k.Length <= 6)));

        // A board rebuilt from the start's blocks with bar cleared must still equal the start and
        // give the same hash code, while the board one move on must differ.
        Board bare = new Board(6, 0, start.Blocks.Select(k => { k.bar = null; return k; }).ToArray());
        Assert.True(bare.Equals(start));
        Assert.Equal(start.GetHashCode(), bare.GetHashCode());
        Assert.NotEqual(boards[1], start);

        // Rows 0 and 4 are full, so the vertical block in column 3 cannot leave row 2, and the red
        // block in row 2 stays behind it; the search must then return null.
        Board stuck = new Board(6, 0, new[]
        {
            new Block(H.Horizontal, 2, 0, 2), new Block(H.Vertical, 1, 3, 3),
            new Block(H.Horizontal, 0, 0, 3), new Block(H.Horizontal, 0, 3, 3),
            new Block(H.Horizontal, 4, 0, 3), new Block(H.Horizontal, 4, 3, 3),
        });
        Assert.Null(Puzzle.FindSolutionBFS(stuck));
    }

    [Fact]
    public void GetBarsReadsRowsFromTheTop()
    {
        // Rows are split on '.', cells on spaces, '-' is empty; the first row read is the top, so
        // with four rows it gets y = 3.
        var bars = Utils.GetBars(JSON.Parse("{ \"bars\" : \"a a - -. - b - c. - b - c. 0 0 - c\" }"));
        // Keys come out in first-appearance order, reading rows from the top.
        Assert.Equal(new[] { "a", "b", "c", "0" }, bars.Select(b => b.key));
        var at = bars.ToDictionary(b => b.key);
        Assert.Equal((new Vector2(0, 3), new Vector2(2, 1)), (at["a"].pos, at["a"].size));
        // b sits in column 1 of rows 2 and 3 from the top, that is y = 2 and 1, so its position
        // takes the lower y and its size spans two cells.
        Assert.Equal((new Vector2(1, 1), new Vector2(1, 2)), (at["b"].pos, at["b"].size));
        Assert.Equal((new Vector2(3, 0), new Vector2(1, 3)), (at["c"].pos, at["c"].size));
        Assert.Equal((new Vector2(0, 0), new Vector2(2, 1)), (at["0"].pos, at["0"].size));
    }

    [Fact]
    public void BarLimitsAndExit()
    {
        PlayFromHome();
        var bars = BarRegion.instance.listBars;
        // Bars are looked up by their cell position.
        Bar red = bars[new Vector2(0, 3)];
        Assert.True(red.isRedBar);
        Assert.Equal(new Vector2(0, 3), red.limit);
        Assert.Equal(new Vector2(2, 3), bars[new Vector2(2, 2)].limit);
        Assert.Equal(new Vector2(2, 5), bars[new Vector2(2, 1)].limit);
        Assert.Equal(new Vector2(1, 3), bars[new Vector2(4, 2)].limit);
        Assert.Equal(new Vector2(1, 5), bars[new Vector2(5, 3)].limit);

        // Dragging at (4, 3) and (5, 3), in the red bar's row, raises the second value of its
        // limit from 3 to 4 and then 8; each wait lets the drag settle first.
        Do("drag 4 3 -1", "wait 0.5");
        Assert.Equal(new Vector2(0, 4), red.limit);
        Do("drag 5 3 1", "wait 0.5");
        Assert.Equal(new Vector2(0, 8), red.limit);
        Assert.True(MainController.instance.buttonAble);
        // Dragging the red bar six cells turns buttonAble off.
        Do("drag 0 3 6");
        Assert.False(MainController.instance.buttonAble);
    }

    [Fact]
    public void EndDialogStarsAndBestMove()
    {
        PlayFromHome();
        EndLevelDialog dialog = null;
        // Returns the change in the stored star total from one SetInfo call with 10 as its second
        // argument.
        int Stars(int move)
        {
            int before = CUtils.GetStarCount(0);
            dialog = (EndLevelDialog)DialogController.instance.GetDialog(DialogType.EndGame);
            dialog.SetInfo(move, 10);
            return CUtils.GetStarCount(0) - before;
        }
        // With 10, 13 and 15 moves give 2 stars, 12 gives 3 and 16 gives 1; 16 still adds a star
        // after a three-star run, so each call adds its own stars.
        Assert.Equal(2, Stars(13));
        Assert.Equal("Best Move: 13", dialog.bestMoveText.text);
        Assert.Equal(3, Stars(12));
        Assert.Equal(1, Stars(16));
        // The best move shown stays at the lowest count so far.
        Assert.Equal("Best Move: 12", dialog.bestMoveText.text);
        Assert.Equal(2, Stars(15));
        Assert.Equal(12, LevelController.GetBestMove(1, 1));
    }

    [Fact]
    public void LevelRecords()
    {
        // A fresh save starts at world 1, level 1, one level unlocked and no best move.
        Assert.Equal((1, 1, 1, 0), (LevelController.GetCurrentWorld(), LevelController.GetCurrentLevel(),
            LevelController.GetUnlockLevel(1), LevelController.GetBestMove(1, 1)));
        LevelController.SetNumStarInWorld(2, 4, 2);
        // Star counts only rise: setting 1 after 2 keeps 2.
        LevelController.SetNumStarInWorld(2, 4, 1);
        Assert.Equal(2, LevelController.GetNumStarInWorld(2, 4));
        LevelController.SetNumStarInWorld(2, 4, 3);
        Assert.Equal(3, LevelController.GetNumStarInWorld(2, 4));
        LevelController.SetBestMove(2, 4, 9);
        // Best moves only fall: 12 after 9 keeps 9, while 7 replaces it.
        LevelController.SetBestMove(2, 4, 12);
        Assert.Equal(9, LevelController.GetBestMove(2, 4));
        LevelController.SetBestMove(2, 4, 7);
        Assert.Equal(7, LevelController.GetBestMove(2, 4));
        Assert.Equal(0, LevelController.GetBestMove(2, 5));
    }

    [Fact]
    public void FreeHintWait()
    {
        CPlayerPrefs.SetLong("free_reward_time", CUtils.GetCurrentTime() - 10798);
        // Two seconds short of 10800 is not enough; exactly 10800 is, so the bound is inclusive.
        Assert.False(CUtils.IsActionAvailable("free_reward", 10800));
        CPlayerPrefs.SetLong("free_reward_time", CUtils.GetCurrentTime() - 10800);
        Assert.True(CUtils.IsActionAvailable("free_reward", 10800));
    }

    [Fact]
    public void DialogShowOptions()
    {
        Do("wait 3");
        DialogController dc = DialogController.instance;
        dc.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
        Dialog a = dc.current;
        dc.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
        Dialog b = dc.current;
        Do("wait 0.1");
        // Unity's == reports a destroyed object as null, so the replaced dialog is gone once the
        // 0.1 second wait has passed.
        Assert.True(a == null);
        Assert.NotSame(a, b);
        Assert.True(b.gameObject.activeSelf);

        // STACK hides the dialog underneath and closing the top one shows it again and makes it
        // current.
        dc.ShowDialog(DialogType.Shop, DialogShow.STACK);
        Dialog c = dc.current;
        Assert.NotSame(b, c);
        Assert.False(b.gameObject.activeSelf);
        c.Close();
        Assert.Same(b, dc.current);
        Assert.True(b.gameObject.activeSelf);

        // OVER_CURRENT leaves the dialog underneath active.
        dc.ShowDialog(DialogType.Shop, DialogShow.OVER_CURRENT);
        Dialog d = dc.current;
        Assert.NotSame(b, d);
        Assert.True(b.gameObject.activeSelf);
        d.Close();
        Do("wait 0.1");
        Assert.Same(b, dc.current);
        Assert.True(b.gameObject.activeSelf && d == null);
    }

    [Fact]
    public void PushAchievementsOnlyInMain()
    {
        Do("wait 3");
        CPlayerPrefs.SetInt("push", 10);
        // Waiting on the home screen reports nothing; the counts go out only after the tap.
        Do("wait 6");
        Assert.DoesNotContain("ACHIEVEMENT_PUSH_1 progress 100", Log);
        Do("tap HomeController.OnClick 0", "wait 6");
        Assert.Contains("ACHIEVEMENT_PUSH_1 progress 100", Log);
        Assert.Contains("ACHIEVEMENT_PUSH_10 progress 100", Log);
        // With push set to 10, the 1 and 10 steps reach 100 and the 50 step is not reported at
        // all.
        Assert.DoesNotContain("ACHIEVEMENT_PUSH_50 progress", Log);
    }

    [Fact]
    public void FreeHintNotificationTime()
    {
        CPlayerPrefs.SetLong("free_reward_time", CUtils.GetCurrentTime() - 7200);
        Do("pause");
        // With 7200 of 10800 seconds gone, the single notification is due 9 to 10 seconds after
        // the 3600 remaining.
        Assert.InRange(Assert.Single(NotificationManager.Scheduled).delay.TotalSeconds, 3609, 3610);
        CPlayerPrefs.SetLong("free_reward_time", CUtils.GetCurrentTime() - 14400);
        Do("resume", "pause");
        // When the reward is already due the delay is 600 seconds, and resume then pause still
        // leaves just one scheduled notification.
        Assert.Equal(600, Assert.Single(NotificationManager.Scheduled).delay.TotalSeconds);
    }

    [Fact]
    public void MissingLevelFallsBackToFirst()
    {
        PlayFromHome();
        string first = Utils.LoadLevelJson(1, 1).ToString();
        // An unknown level number loads level 1, while level 2 loads different data.
        Assert.Equal(first, Utils.LoadLevelJson(1, 999).ToString());
        Assert.NotEqual(first, Utils.LoadLevelJson(1, 2).ToString());
    }
}

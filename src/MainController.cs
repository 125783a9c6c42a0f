using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main scene: the level's buttons, the back key, and the hint that replays the solver's
/// solution one board at a time.
/// </summary>
public class MainController : BaseController
{
    public static MainController instance;

    public static bool HintMode;
    public static GameObject hintObj;
    // Index into the solution's boards of the next hint.
    public static int TotalMove;
    public static Board GameBoard;
    public static BoardSolution sln;

    public GameObject HintArrow;
    public Text pushCount;
    public Text minClearCount;
    public Text hintCount;
    public bool buttonAble = true;

    const int UNDO = 0;
    const int REPLAY = 1;
    const int HINT = 2;
    const int PAUSE = 3;

    void Awake()
    {
        instance = this;
    }

    protected override void Start()
    {
        base.Start();
        pushCount.SetText(LevelController.GetPushCount() + string.Empty);
    }

    void Update()
    {
        // Hints also come from the dialogs (reward video, free hint, get-hint).
        CUtils.updateHintCount(hintCount);
        if (Input.GetKeyDown(KeyCode.Escape) && !DialogController.instance.IsDialogShowing())
        {
            InGamePause.instance.ShowConfirmDialog();
        }
    }

    public void OnClick(int index)
    {
        // The buttons are off from the red bar's exit until the end dialog shows.
        if (!buttonAble)
            return;

        switch (index)
        {
            case UNDO:
                BarRegion.instance.Undo();
                break;
            case REPLAY:
                BarRegion.instance.OnReplayClickNew();
                break;
            case HINT:
                long hints = CPlayerPrefs.GetLong("playerHintCount");
                if (hints > 0)
                {
                    CPlayerPrefs.SetLong("playerHintCount", hints - 1);
                    CPlayerPrefs.SetInt("usedTotalHint", CPlayerPrefs.GetInt("usedTotalHint", 0) + 1);
                    // hintModeGo runs once every move is undone.
                    BarRegion.instance.UndoAll();
                }
                else
                {
                    GetHint.instance.ShowConfirmDialog();
                }
                break;
            case PAUSE:
                DialogController.instance.ShowDialog(DialogType.PauseForReward, DialogShow.REPLACE_CURRENT);
                break;
        }
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    /// <summary>
    /// The red bar's block first, as the solver expects, then the others in listBars order.
    /// </summary>
    public Board GetBoardByBarRegion()
    {
        Block[] blocks = BarRegion.instance.listBars.Values.OrderBy(bar => !bar.isRedBar).Select(bar => bar.BarToBlock()).ToArray();
        return new Board(BarRegion.instance.matrixSize, BarRegion.instance.designMove, blocks);
    }

    public Board barRegionToGameBoard()
    {
        return GetBoardByBarRegion();
    }

    public void SetPuzzle(Board board)
    {
        GameBoard = board;
        HintMode = false;
    }

    // A hint step counts as a move here (Bar takes back the one counted ahead once the last step is done).
    public void SetCurrMove()
    {
        TotalMove++;
        BarRegion.instance.moveCount++;
    }

    public void hintModeGo()
    {
        HintMode = true;
        TotalMove = 0;
        // Rebuilt from the bars, which are all back at the start: an earlier hint moved GameBoard's
        // blocks along with the bars.
        GameBoard = GetBoardByBarRegion();
        StartCoroutine(GetSolution());
    }

    IEnumerator GetSolution()
    {
        // Solved off the main thread, as MigrationController.GetSolution does, and polled once a frame.
        Task task = Task.Run(() => sln = Puzzle.FindSolutionBFS(GameBoard));
        while (!task.IsCompleted)
            yield return null;

        SetCurrMove();
        SetHint();
    }

    /// <summary>
    /// Marks the one bar that moves between GameBoard and the next solution board, puts a ghost of
    /// it at its new place and points the arrow at it.
    /// </summary>
    public void SetHint()
    {
        Board next = sln.Moves.ToArray()[TotalMove];
        for (int i = 0; i < next._blocks.Length; i++)
        {
            Block oldBlock = GameBoard._blocks[i];
            Block newBlock = next._blocks[i];
            if (oldBlock.Row == newBlock.Row && oldBlock.Column == newBlock.Column)
                continue;

            foreach (Bar bar in BarRegion.instance.listBars.Values)
                bar.isthiscurrHintObj = bar == oldBlock.bar;

            if (hintObj)
                Destroy(hintObj);
            hintObj = BarRegion.instance.BlockToBar(oldBlock, oldBlock.bar, newBlock).gameObject;

            HintArrow.SetActive(true);
            HintArrow.transform.position = oldBlock.bar.transform.position;
            StopCoroutine("HintArrowAnimate");
            StartCoroutine("HintArrowAnimate");
            break;
        }
    }

    /// <summary>
    /// Slides the arrow from the bar to the ghost, over and over, until Bar stops it by name.
    /// </summary>
    IEnumerator HintArrowAnimate()
    {
        Vector3 from = HintArrow.transform.position;
        while (true)
        {
            for (float t = 0; t < 1; t += Time.deltaTime)
            {
                HintArrow.transform.position = Vector3.Lerp(from, hintObj.transform.position, t);
                yield return null;
            }
        }
    }

    public void getMinMoveFromMitr()
    {
        MigrationController.instance.getMinMove();
    }
}

/*
 * Solves the current level's puzzle and writes the result back into the level data, then moves on
 * to the next level. A click loads scene 4; a second later the bars are read into a Board, a
 * background thread runs the breadth-first search, and a coroutine polls each frame until it
 * finishes. The move count and every intermediate board are spliced into the level's JSON text and
 * saved under persistentDataPath, and MainController.getMinMoveFromMitr is then called. Static sln
 * and GameBoard carry the state between these steps.
 */
using System.Linq;
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class MigrationController : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake sets it; later instances leave it pointing at the first one.
    /// </summary>
    public static MigrationController instance = null;

    public static BoardSolution sln;
    public static Board GameBoard;
    // for find a Min Moves Board
    public static bool FindingSolution;
    public static bool EndFindingSolution;
    public BarRegion barRegion;
    public float fire_start_time;
    public double takesTime;

    void Awake()
    {
        if ( instance == null)
            instance = this;

        FindingSolution = false;
        EndFindingSolution = false;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Index 0 solves the current level after the delay and index 1 runs the regex test; the
    /// delayed step runs on the static instance.
    /// </summary>
    public void OnClick(int index)
    {
        CUtils.LoadLevel(4);
        MigrationController.instance.StartCoroutine(OnClickWithDelay(index));
    }

    private void fileReadWriteReplaceTest()
    {
        string content = CUtils.ReadFileContent("Levels/world1/level_1");

        Debug.Log(content);

        // Greedy .* cannot cross a line feed, so on the line "move" : 12, the match ends at the 2
        // and the trailing comma stays.
        string pattern = "\"move\".*:.*\\d";
        string replacement = "\"move\" : \n";

        Regex rgx = new Regex(pattern);
        string result = rgx.Replace(content, replacement);

        Debug.Log(result);
    }

    public void getMinMove()
    {
        FindingSolution = true;

        barRegion = GameObject.FindGameObjectWithTag("barRegion").GetComponent<BarRegion>();                
        GameBoard = Puzzle.EasyPuzzles().ElementAt(0);

        Dictionary<Vector2, Bar> list = barRegion.listBars;

        Block[] blocks = new Block[list.Count];
        int blocksIndex = 0;

        // The first red bar goes into slot 0, because the search requires block 0 to reach the
        // right edge; the following loop fills the remaining slots with every non-red bar.
        foreach (var o in list.Values)
        {
            if (o.isRedBar == true)
            {
                blocks[blocksIndex++] = o.BarToBlock();
                break;
            }
        }

        foreach (var o in list.Values)
        {
            if (o.isRedBar != true)
            {
                blocks[blocksIndex++] = o.BarToBlock();

            }
        }

        GameBoard = new Board(barRegion.matrixSize, barRegion.designMove, blocks);

        fire_start_time = Time.time;
        instance.StartCoroutine(GetSolution());
    }

    IEnumerator GetSolution()
    {
        object lockHandle = new object();
        var done = false;
        yield return null;

        // The search runs off the main thread so frames keep going; done is shared under the lock,
        // and sln is read only after done is seen as true.
        var myThread = new Thread(() =>
        {
            sln = Puzzle.FindSolutionBFS(GameBoard);
            lock (lockHandle)
            {
                done = true;
            }            
        });

        myThread.Start();

        while (true)
        {
            yield return null;

            lock (lockHandle)
            {
                if (done) break;
            }
        }

        // Time.time was sampled when the solve was set up, so this is the whole solve time in game
        // seconds, rounded to two places.
        takesTime = Math.Round(Time.time - fire_start_time, 2);

        // Moves includes the initial board, so a three-move solution holds four boards and
        // displays 3.
        MainController.instance.minClearCount.SetText(takesTime+" sec\n"+(sln.Moves.Count-1));
        instance.StartCoroutine(SetHintWithDelay());
    }
   
    public void SetHint()
    {
        Stack<Board> hints = sln.Moves;
        int minClearCount = hints.Count - 1;

        int world = LevelController.GetCurrentWorld();
        // Json 생성 file load        
        int level = LevelController.GetCurrentLevel(world);
        string content = CUtils.ReadFileContent("Levels/world" + world + "/level_" + level);

        string pattern = "\"move\".*:.*\\d";
        // For a seven-move solution, "move" : 12, becomes "move" : 7,\r\t"hintdata" : 0, which
        // leaves a numeric hintdata field for the second replacement to find.
        string replacement = "\"move\" : " + minClearCount + ",\r\t\"hintdata\" : 0";
        Regex rgx = new Regex(pattern);
        string result = rgx.Replace(content, replacement);

        // A Stack enumerates from its top, where the search left the initial board, so the boards
        // are written from the starting position through to the solved one.
        JSONArray hintsArray = new JSONArray();
        // Stack에 있는 힌트들을 JSONArray에 넣기
        // 스택을 역순으로 읽어감
        foreach(Board board in hints)
        {
            JSONArray boardJsArray = new JSONArray();
            for(int i=0; i<board._blocks.Length; i++)
            {
                Block block = board._blocks [i];
                JSONClass jBlock = new JSONClass();
                // Each block is written as strings: orientation 0 for horizontal and 1 otherwise,
                // then column, row and length.
                jBlock.Add("orientation", block.Orientation == BlockOrientation.Orientation.Horizontal ? 0+string.Empty : 1+string.Empty);
                jBlock.Add("col", block._col + string.Empty);
                jBlock.Add("row", block._row + string.Empty);
                jBlock.Add("length", block._length + string.Empty);
                boardJsArray.Add(jBlock);
            }
            hintsArray.Add("board", boardJsArray);
        }

        // This matches the "hintdata" : 0 text inserted above and replaces it with the serialized
        // list of boards.
        pattern = "\"hintdata\".*:.*\\d";
        replacement = "\"hintdata\" : " + hintsArray.ToString();
        rgx = new Regex(pattern);
        result = rgx.Replace(result, replacement);

        // Output goes to levelData/{world} under persistentDataPath, and the folder is created on
        // first use; the level JSON is overwritten, and spentTime.txt gains one line per solve.
        string data_path = Application.persistentDataPath + "/levelData/" + world;

        if (!Directory.Exists(data_path))
        {
            Directory.CreateDirectory(data_path);
        }

        File.WriteAllText( data_path + "/level_" + level + ".json", result);
        File.AppendAllText( data_path + "/spentTime.txt", world + "_" + level + " mincount : " + minClearCount + " time : "+ takesTime +"\r");
        
        Debug.Log("File Saved : " + world + "_" + level + " mincount : " + minClearCount);

        // WORLD_LEVELS is indexed from zero, while worlds are numbered from 1.
        int maxLevelcount = Const.WORLD_LEVELS[world - 1];

        // if world = 2 and current level is the last one, then stop
        if (world == 2 && level >= maxLevelcount)
        {
        	// After the last level of world 2, the run stops: progress resets to world 1 level 1,
        	// the end flag is set and no next solve is scheduled.
        	LevelController.SetCurrentWorld (1);
        	LevelController.SetCurrentLevel (1, 1);
            EndFindingSolution = true;

            Debug.Log("종료");
            return;
        }
        // if world = 1 and current level is the last one, then move to world = 2 level = 1
        else if (world == 1 && level >= maxLevelcount)
        {
            LevelController.SetCurrentWorld(2);
            LevelController.SetCurrentLevel(2, 1);

            CUtils.LoadLevel(4);
        }
        // if current level is smaller than max level, then increment level
        else if (level < maxLevelcount)
        {
            LevelController.SetCurrentLevel(world, level + 1);

            CUtils.LoadLevel(4);
        }

        // Runs in every case except the world 2 finish, including a world above 2 at its last
        // level where no branch matches; sln is cleared and the next solve is requested after 0.4
        // seconds.
        sln = null;
        MigrationController.FindingSolution = false;
        MigrationController.instance.StartCoroutine(getMinMoveFromMitr());
    }
    #region  Destroy & Disable & Enable
    /// <summary>
    /// This function is called when the behaviour becomes disabled.
    /// </summary>
    void OnDisable()
    {
        
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable()
    {
        
    }
    #endregion

    IEnumerator WaitForIt()
    {
        yield return new WaitForSeconds(1.0f);
    }

    IEnumerator OnClickWithDelay(int index)
    {
        yield return new WaitForSeconds(1.0f);

        switch(index)
        {
            case 0:
                {
                    getMinMove();
                    break;
                }

            case 1:
                {
                    fileReadWriteReplaceTest();
                    break;
                }
        }
    }

    IEnumerator getMinMoveFromMitr()
    {
        yield return new WaitForSeconds(0.4f);
        MainController.instance.getMinMoveFromMitr();
    }
    
    IEnumerator SetHintWithDelay()
    {
        yield return new WaitForSeconds(1.0f);        
        SetHint();
    }    
}

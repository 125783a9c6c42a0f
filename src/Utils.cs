/*
 * Loads a level's JSON, falling back to world 1 level 1 when the read returns null, and turns its
 * "bars" grid text into bar rectangles grouped by cell key.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;

public class Utils
{
	public static JSONNode LoadLevelJson (int world, int level)
	{
		string json = CUtils.ReadTextFileFromAbsolutePath ("Levels/world" + world + "/level_" + level + ".json");

		if(json == null)
		{
			json = CUtils.ReadTextFileFromAbsolutePath ("Levels/world1/level_1.json");
		}

		return JSON.Parse (json);
	}

	public static List<BarInfo> GetBars (JSONNode jsonNode)
	{
		List<BarInfo> barInfos = new List<BarInfo> ();

		// Rows are split on '.' and cells on whitespace, with '-' marking an empty cell; the first
		// row becomes the top, so with 4 rows, row 0 gets y = 3.
		string[] arr = jsonNode ["bars"].Value.Trim ().Split ('.');
		List<Cell> cells = new List<Cell> ();
		for (int row = 0; row < arr.Length; row++) 
		{
			int y = arr.Length - row - 1;
			string[] rowArr = Regex.Split (arr [row].Trim (), "\\s+");
			for (int col = 0; col < rowArr.Length; col++) 
			{
				if (rowArr [col] != "-") 
				{
					Cell cell = new Cell ();
					cell.pos = new Vector2 (col, y);
					cell.key = rowArr [col];
					cells.Add (cell);
				}
			}
		}

		// All cells that share a key join one bar wherever they sit, and the bar is the bounding
		// box of those cells.
		foreach (Cell cell in cells) {
			if (cell.used == false) {
				List<Cell> tmp = new List<Cell> ();
				cell.used = true;
				tmp.Add (cell);
				foreach (Cell innerCell in cells) {
					if (innerCell.used == false && innerCell.key == cell.key) {
						innerCell.used = true;
						tmp.Add (innerCell);
					}
				}
				BarInfo barInfo = new BarInfo ();
				barInfo.key = cell.key;

				// These starting values assume coordinates below 10 and not negative.
				int minX = 10;
				int minY = 10;
				int maxX = 0;
				int maxY = 0;

				foreach(Cell t in tmp)
				{
					if (t.pos.x < minX) 
					{
						minX = (int)t.pos.x;
					}
					if (t.pos.y < minY) 
					{
						minY = (int)t.pos.y;
					}
					if (t.pos.x > maxX) 
					{
						maxX = (int)t.pos.x;
					}
					if (t.pos.y > maxY) 
					{
						maxY = (int)t.pos.y;
					}
				}

                barInfo.pos = new Vector2(minX, minY);
				// For example, cells with key a at (1,2) and (2,2) give pos (1,2) and size (2,1).
				barInfo.size = new Vector2 (maxX - minX+1, maxY - minY+1);
				barInfos.Add (barInfo);
			}
		}

		return barInfos;
	}

	public class Cell
	{
		public string key;
		public Vector2 pos;
		public bool used;
	}

	public class BarInfo
	{
		public string key;
		public Vector2 pos;
		public Vector2 size;
	}
}

/*
 * Builds and runs one puzzle level: reads the level's JSON, spawns a Bar for each entry on a
 * matrixSize grid, and keeps each bar's movable range current. Bars report moves back through
 * onMoveBar and AddMovingStack, which feed moveCount, the undo stack and the win check; Undo and
 * UndoAll replay that stack in reverse. The instance is published in Awake, and bars and
 * MainController reach it through BarRegion.instance. A win is the red bar moving right with
 * nothing between it and the right edge; it then slides out through the exit gate and the end
 * dialog follows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BarRegion : MonoBehaviour {
	/// <summary>
	/// Keyed by each bar's starting cell; keys are not updated when bars move, and two bars spawned
	/// on the same cell would make Add throw.
	/// </summary>
	public Dictionary<Vector2, Bar> listBars = new Dictionary<Vector2, Bar>();
	/// <summary>
	/// Starting cells in the enumeration order of listBars; OnReplayClickNew pairs the two by
	/// index.
	/// </summary>
	public List<Vector2> listBarsOldPosition = new List<Vector2>(); 
	/// <summary>
	/// Default only; LoadJsonLevel replaces it with the level's matrix value.
	/// </summary>
	public int matrixSize = 6;

	public Bar barPrefab;
	public Bar redBarPrefab;

	public Text moveText;
	public Text titleText;
	public Image boardBackground;
	public Image exitGate;
	public Image OutAni; //Animation
	public Sprite[] exitGateSprites;
	public Sprite[] boardSprites;

	/// <summary>
	/// Counted moves, shown as moveCount/designMove; designMove comes from the level JSON.
	/// </summary>
	public int moveCount; 
	public int designMove;

	private Bar redBar;
	/// <summary>
	/// Pixels per cell, set in LoadJsonLevel as board width / matrixSize, truncated.
	/// </summary>
	private int barSize;

	/// <summary>
	/// Undo stack; each item stores the bar and the cell offset it moved, which Undo negates.
	/// </summary>
	public Stack<StackItem> movingSteps;
	public class StackItem {
		public Bar bar;
		public Vector2 moveAmount;
	}
	
	public GameObject dimLayer;
	public static BarRegion instance = null;
	public MonitoringController monitoringController = null;

	public void Awake () {
		// Keeps the first instance; a later BarRegion does not replace it.
		if (instance == null){
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		MainController.HintMode = false;
		moveCount = 0;
		movingSteps = new Stack<StackItem> ();

		int currentWorld = LevelController.GetCurrentWorld();
		int currentLevel = LevelController.GetCurrentLevel(currentWorld);

		// Three-digit title, so level 7 shows as 007.
		titleText.text = currentLevel.ToString("000");
		LevelController.SetLastPlayedLevel(currentWorld, currentLevel);    // 게임시작시 플레이한 레벨 저장

		// LoadJsonLevel must run first, because it sets matrixSize and barSize, which the gate,
		// animation and hint arrow sizing below read.
		LoadJsonLevel(currentWorld, currentLevel);
		moveText.SetText(moveCount + "/" + designMove);

		// Sprite arrays are indexed from matrix 4, so a 6 board uses index 2. With matrixSize 6
		// and barSize 100 the gate sits at x 686, y 350, the middle of the fourth row from the
		// bottom; boards under 5 use a 1.5-cell offset instead.
		exitGate.sprite = exitGateSprites[matrixSize - 4];
		exitGate.rectTransform.SetLocalScaleY(1f / matrixSize);
		exitGate.transform.localPosition = new Vector3(matrixSize * barSize + 86,
			barSize * (matrixSize - (matrixSize >= 5 ? 2.5f : 1.5f)));
		
		// The out animation scales as 25/matrixSize, sits half a cell left of the gate, and is
		// moved to last sibling so it draws above the bars.
		OutAni.rectTransform.SetLocalScaleX(25f / matrixSize);
		OutAni.rectTransform.SetLocalScaleY(25f / matrixSize);
		OutAni.transform.localPosition = new Vector3(exitGate.transform.localPosition.x - barSize/2, exitGate.transform.localPosition.y, 0);
		OutAni.rectTransform.SetAsLastSibling();
        
		RectTransform originalTransform = (RectTransform) MainController.instance.HintArrow.transform;
		originalTransform.sizeDelta = new Vector2(barSize, barSize);
		// Hands MainController the board rebuilt from the freshly spawned bars.
		MainController.instance.SetPuzzle(MainController.instance.GetBoardByBarRegion());
	}

	/// <summary>
	/// Sizes and barSize are set before UpdateSprite and UpdateLocalPosition because both read
	/// them. A 1 by 1 bar counts as vertical, since isHorizontal needs sizeH &gt; sizeV. The red
	/// flag comes from the prefab name.
	/// </summary>
	private Bar SpawnABar (Bar prefab, int barX, int barY, int sizeH, int sizeV, int barSize) {
		Bar bar = Instantiate (prefab, transform.position, Quaternion.identity);
		bar.sizeH = sizeH;
		bar.sizeV = sizeV;
		bar.barSize = barSize;
		bar.isHorizontal = sizeH > sizeV;
		bar.transform.SetParent (transform);
		if (prefab.name.Equals("RedBar2"))
		{
			bar.isRedBar = true;
		}
		bar.UpdateSprite();
		
		// barX = 0 ~ 5, barY = 0 ~ 5
		bar.pos = new Vector2(barX, barY);
		bar.onMoveBar += OnMoveBar;	// prefab의 delegate인 onMoveBar에 OnMoveBar함수 add
		bar.UpdateLocalPosition(false);
		listBars.Add(bar.pos, bar);
		return bar;
	}
	
	/// <summary>
	/// Copies sprite and mirror from oldBar instead of choosing them at random, and does not add
	/// the bar to listBars, so UpdateBarLimit ignores it.
	/// </summary>
	private Bar SpawnABar (Bar prefab, int barX, int barY, int sizeH, int sizeV, int barSize, Bar oldBar) {
		Bar bar = Instantiate (prefab, transform.position, Quaternion.identity);
		bar.sizeH = sizeH;
		bar.sizeV = sizeV;
		bar.barSize = barSize;
		bar.isHorizontal = sizeH > sizeV;
		bar.transform.SetParent (transform);
		if (prefab.name.Equals("RedBar2"))
		{
			bar.isRedBar = true;
		}

		bar.GetComponent<Image>().sprite = oldBar.GetComponent<Image>().sprite;
		bar.transform.localScale = oldBar.transform.localScale;
		bar.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeH * barSize, sizeV * barSize);

		// barX = 0 ~ 5, barY = 0 ~ 5
		bar.pos = new Vector2(barX, barY);
		bar.onMoveBar += OnMoveBar;	// prefab의 delegate인 onMoveBar에 OnMoveBar함수 add
		bar.UpdateLocalPosition(false);
		return bar;
	}
	
	/// <summary>
	/// Reads move and matrix as integers, then the bars. A board 600 wide with matrix 6 gives
	/// barSize 100; a width of 620 would give 103.
	/// </summary>
	private void LoadJsonLevel(int world, int level)
	{
		GameState.LoadedLevelNode = Utils.LoadLevelJson(world, level);
		designMove = int.Parse(GameState.LoadedLevelNode["move"].Value.Trim());
		matrixSize = int.Parse(GameState.LoadedLevelNode["matrix"].Value.Trim());
		barSize = (int)(GetComponent<RectTransform>().rect.width / matrixSize);
		List<Utils.BarInfo> barList = Utils.GetBars(GameState.LoadedLevelNode);               // 현레벨의 바들을 가져옴
		boardBackground.sprite = boardSprites[matrixSize - 4];

		foreach (var bar in barList)
		{
			// Key "0" marks the red bar, kept in redBar for the win check.
			if (bar.key == "0")
			{
				redBar = SpawnABar(redBarPrefab, (int)bar.pos.x, (int) bar.pos.y,
					(int)bar.size.x,
					(int) bar.size.y,
					barSize);
				redBar.isRedBar = true;
			}
			else
			{
			SpawnABar(barPrefab, (int)bar.pos.x, (int) bar.pos.y,
				(int)bar.size.x,
				(int) bar.size.y,
				barSize);
			}
		}
		// Limits depend on every bar, so they are computed only after all spawns; start cells are
		// recorded afterwards for replay.
		UpdateBarLimit();
		
		foreach (var bar in listBars)
		{
			listBarsOldPosition.Add(new Vector2(bar.Value.pos.x, bar.Value.pos.y));
		}
	}

	/// <summary>
	/// Called through each bar's onMoveBar after a counted move.
	/// </summary>
	public void OnMoveBar()
	{
		moveCount++;
		moveText.SetText(moveCount + "/" + designMove);
		UpdateBarLimit();
	}
	
	/// <summary>
	/// Same as OnMoveBar without incrementing moveCount; used for accepted hint moves.
	/// </summary>
	public void OnMoveBarNoMoveCount()
	{
		moveText.SetText(moveCount + "/" + designMove);
		UpdateBarLimit();
	}

	// moveAmount는 pos - oldPos 임 
	public void AddMovingStack(Bar bar, Vector2 amount) {
		StackItem item = new StackItem ();
		item.bar = bar;
		item.moveAmount = amount;

		movingSteps.Push (item);

		// Win check: the red bar moved right and its upper limit reaches the last column, so no
		// bar blocks its row to the right. Callers run UpdateBarLimit before this, so the limit is
		// current; with no blocker the red bar's limit is matrixSize + 2.
		if (bar.isRedBar && amount.x >= 1 && redBar.limit.y >= matrixSize - 1) {
			Sound.instance.Play(Sound.Others.MouseOut);
			MainController.instance.buttonAble = false;
			Sound.instance.Play(Sound.Others.Angry);

			// World-space distance from the red bar to the gate plus two cells, so the bar ends
			// beyond the exit.
			Vector3 gotoTransform = new Vector3(exitGate.transform.position.x - redBar.transform.position.x + bar.barSize * 2, 0, 0);
			float gotoSpeed = 3200;
			iTween.MoveBy(redBar.gameObject, iTween.Hash("amount", gotoTransform, "easetype", iTween.EaseType.easeOutQuad, "speed", gotoSpeed));

			//OutAni
			Timer.Schedule(this, 0.25f, ShowOutAni);

			// In hint mode the first red bar not flagged as the hint object is hidden, together
			// with the arrow.
			if (MainController.HintMode)
			{
				foreach (var bar2 in instance.GetComponentsInChildren<Bar>())
				{
					if (!bar2.isthiscurrHintObj && bar2.isRedBar)
					{
						bar2.gameObject.SetActive(false);
						MainController.instance.HintArrow.SetActive(false);
						break;
					}
				}
			}
			
			if (CPlayerPrefs.GetBool("music_enabled", true))
			{
				Music.instance.StartCoroutine(Music.instance.FadeOutAndIn(0.5f, 2, 3));
			}
			if (CPlayerPrefs.GetBool("vibration_enabled", true))
			{
				Vibration.instance.Vibrate();
			}
			// buttonAble stays false until ShowEndLevel sets it back one second later.
			Timer.Schedule(this, 1f, ShowEndLevel);
		}
	}

	public void ShowOutAni()
	{
		OutAni.gameObject.SetActive(true);
	}

	public void Undo() {
		// Pops the latest move and animates the bar back; pos changes at once, so the limits
		// recomputed here are already correct during the tween. An empty stack does nothing, and
		// the push count is not lowered below 0.
		if (movingSteps.Count > 0) {
			var item = movingSteps.Pop ();
			item.bar.MoveTo (-item.moveAmount);
			moveCount--;
			moveText.SetText(moveCount + "/" + designMove);
			UpdateBarLimit();
			if (LevelController.GetPushCount() > 0){
				LevelController.SetPushCount(-1);
			}
			MainController.instance.pushCount.SetText(LevelController.GetPushCount() + string.Empty);
		}
	}

	public void UndoAll() {
		StartCoroutine(UndoAll_co());
	}
	
	public IEnumerator UndoAll_co() {
		// Each step waits the first bar's BlockMoveSpeed, undoes one move and restarts itself;
		// once the stack is empty it calls hintModeGo. Five moves at 0.1 take six waits, about 0.6
		// seconds. First throws if listBars is empty.
		yield return new WaitForSeconds (listBars.First().Value.BlockMoveSpeed);
		if(movingSteps.Count > 0){
			var item = movingSteps.Pop ();	
			item.bar.MoveTo (-item.moveAmount);
			moveCount--;
			moveText.SetText(moveCount + "/" + designMove);
			UpdateBarLimit();
			if (LevelController.GetPushCount() > 0){
				LevelController.SetPushCount(-1);
			}
			MainController.instance.pushCount.SetText(LevelController.GetPushCount() + string.Empty);
			StartCoroutine(UndoAll_co());
		}else{
			MainController.instance.hintModeGo();
		}
	}

	public void UpdateBarLimit () {
		// For each bar, scans every other bar and narrows (min, max), the cells it may cover along
		// its axis, to the nearest blocker on each side.
		foreach (var bar in listBars.Values) {

			if (bar.isHorizontal) {
				int min = 0;
				int max = matrixSize - 1;
				if (bar.isRedBar)
				{
					// The red bar's max is matrixSize + 2, so it can slide past the right edge
					// toward the exit.
					max = matrixSize + 2;
				}
				
				foreach (var other in listBars.Values) {
					if (other != bar) {
                        if (other.isHorizontal) {
                            // Same-row horizontal bars block at their far end on the left, or one
                            // cell before their start on the right. On a 6 board, a bar at x 2
                            // with another horizontal bar at x 0 of sizeH 2 gets min 2, and a
                            // vertical bar at x 5 spanning the row gives max 4.
                            if (other.pos.y == bar.pos.y)
                            {
                                if (other.pos.x < bar.pos.x) {
                                    int rightmostX = (int) (other.pos.x + other.sizeH);

                                    if (rightmostX > min) {
                                        min = rightmostX;
                                    }
                                } else {
                                    int leftmostX = (int) (other.pos.x - 1);

                                    if (leftmostX < max) {
                                        max = leftmostX;
                                    }
                                }
							}
						}
                        else {
							// A vertical bar blocks only if it spans this row, meaning other.pos.y
							// <= bar.pos.y < other.pos.y + sizeV; bars at an equal x fall into the
							// right-hand branch.
							if (other.pos.y <= bar.pos.y && other.pos.y + other.sizeV > bar.pos.y) {
								if (other.pos.x < bar.pos.x) {
									int rightmostX = (int) (other.pos.x + 1);

									if (rightmostX > min) {
										min = rightmostX;
									}
								} else {
									int leftmostX = (int) (other.pos.x - 1);

									if (leftmostX < max) {
										max = leftmostX;
									}
								}
							}
						}
					}
				}
				bar.limit = new Vector2(min, max);
			} else {
				// Vertical bars use the mirrored rule over rows, with no extension past the top.
				int min = 0;
				int max = matrixSize - 1;

				foreach (var other in listBars.Values) {
					if (other != bar) {
						if (!other.isHorizontal) {
							if (other.pos.x == bar.pos.x) {
								if (other.pos.y < bar.pos.y) {
									int topmostY = (int) (other.pos.y + other.sizeV);

									if (topmostY > min) {
										min = topmostY;
									}
								} else {
									int bottommostY = (int) (other.pos.y - 1);

									if (bottommostY < max) {
										max = bottommostY;
									}
								}
							}
						} else {
							if (other.pos.x <= bar.pos.x && other.pos.x + other.sizeH > bar.pos.x) {
								if (other.pos.y < bar.pos.y) {
									int topmostY = (int) (other.pos.y + 1);

									if (topmostY > min) {
										min = topmostY;
									}
								} else {
									int bottommostY = (int) (other.pos.y - 1);

									if (bottommostY < max) {
										max = bottommostY;
									}
								}
							}
						}
					}
				}
				bar.limit = new Vector2(min, max);
			}
		}
	}

	private void ShowEndLevel() {
		Sound.instance.Play(Sound.Others.Clear);

		// Defaults to 0 when the key is missing, so the first clear stores 1.
		CPlayerPrefs.SetInt("accumulated_clear_levels",
			CPlayerPrefs.GetInt("accumulated_clear_levels", 0) + 1);
		
		// Shows the end dialog with the moves made against the design count, then hides every
		// active Bar in the scene.
		EndLevelDialog endGameDialog = (EndLevelDialog) DialogController.instance.GetDialog(DialogType.EndGame);
		endGameDialog.SetInfo(moveCount,designMove);
		DialogController.instance.ShowDialog(endGameDialog, DialogShow.REPLACE_CURRENT);

		Bar[] bars = FindObjectsOfType<Bar>();
		foreach (var bar in bars)
		{
			bar.gameObject.SetActive(false);
		}

		MainController.instance.buttonAble = true;
	}
	
	public void OnReplayClickNew()
	{
		// Restores start cells by index over listBars.Values, which must enumerate in the order
		// listBarsOldPosition was filled; then resets moveCount, limits, the undo stack and the
		// puzzle board.
		var i = 0;

		foreach (var bar in listBars.Values)
		{
			bar.pos = listBarsOldPosition[i];
			bar.UpdateLocalPosition(false);
			i++;
		}

		moveCount = 0;
		moveText.SetText(moveCount + "/" + designMove);
		UpdateBarLimit();
		movingSteps = new Stack<StackItem> ();
		MainController.instance.SetPuzzle(MainController.instance.GetBoardByBarRegion());
	}

	/// <summary>
	/// barX is the column and becomes pos.x, and barY becomes pos.y = matrixSize - Row - sizeV.
	/// For example, a vertical block of length 2 in row 1 on a 6 board gives 3. oldBlock.bar must
	/// be set.
	/// </summary>
	public Bar BlockToBar(Block oldBlock, Bar oldBar, Block _block)
	{
		var isHorizontal = _block.Orientation == BlockOrientation.Orientation.Horizontal;
		var sizeH = 1;
		var sizeV = 1;
		var barX = _block.Column;
		if (!isHorizontal)
		{
			sizeV = _block.Length;
		}
		else
		{
			sizeH =  _block.Length;
		}

		var barY = BarRegion.instance.matrixSize - _block.Row - sizeV;
		
		// Recomputes the cell size from the current board width, as LoadJsonLevel does.
		var barSize = (int)(GetComponent<RectTransform>().rect.width / matrixSize);

		var pos = new Vector2(barX, barY);
		Bar bar;
		// The prefab follows whether oldBlock's bar is red; the sprite and mirror come from
		// oldBar.
		if(oldBlock.bar.isRedBar){
			bar = SpawnABar(redBarPrefab, barX, barY, sizeH, sizeV, barSize, oldBar);
		}
		else{
			bar = SpawnABar(barPrefab, barX, barY, sizeH, sizeV, barSize, oldBar);
		}

		return bar;
	}
}

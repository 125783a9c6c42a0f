/*
 * Drives one sliding block on a grid puzzle board: a UI element the player drags along a single
 * axis. Its grid cell is kept in pos, and its on-screen center is always derived from pos. During
 * a drag the element follows the pointer and is clamped to the cell range in limit, which
 * BarRegion recomputes after every move. On release it snaps to the nearest cell. If the cell
 * changed, it reports the move through onMoveBar, the undo stack and the push counter; in hint
 * mode only the flagged bar may move. It also picks a random sprite and flip, and converts its
 * cell into a Block whose rows are counted from the top.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Bar : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public bool isHorizontal; // true = horizontal, false = vertical
    /// <summary>
    /// Filled in by BarToBlock, which also points the block's bar back at this object.
    /// </summary>
    public Block block = default;
    
    /// <summary>
    /// Width and height in cells; the spawner sets isHorizontal from sizeH &gt; sizeV, and the
    /// longer side becomes the block length.
    /// </summary>
    public int sizeH, sizeV; // pos : the bottom-left corner of the bar
    /// <summary>
    /// Cell of the bottom-left corner as (column, row counted from the bottom); every placement on
    /// screen is computed from it.
    /// </summary>
    public Vector2 pos = new Vector2();
    /// <summary>
    /// limit holds the lowest and highest cell the bar may cover along its axis, set by
    /// BarRegion.UpdateBarLimit; for a 2-cell bar with limit (1,4) the left cell can range from 1
    /// to 3.
    /// </summary>
    [HideInInspector]
    public Vector2 limit;
    
    /// <summary>
    /// Duration in seconds of the animated move started by MoveTo, and also the per-step delay of
    /// BarRegion's undo-all.
    /// </summary>
    public float BlockMoveSpeed = 0.1f;
    
    /// <summary>
    /// Pixels per grid cell; the spawner overwrites it with the board width divided by matrixSize.
    /// </summary>
    public float barSize = 100.0f;
    
    public Sprite[] bar2HPlayerSprite;
    public Sprite[] bar2HSprite;
    public Sprite[] bar2VSprite;
    public Sprite[] bar3HSprite;
    public Sprite[] bar3VSprite;
    
    /// <summary>
    /// Subscribed to BarRegion.OnMoveBar at spawn and invoked after a counted move.
    /// </summary>
    public Action onMoveBar;
    
    /// <summary>
    /// Pointer position in screen pixels and world position, both captured at drag start; each drag
    /// frame offsets from these rather than accumulating.
    /// </summary>
    Vector3 beginTouchPosition;
    Vector3 beginBarPos;
    [HideInInspector] public bool isRedBar = false;
    /// <summary>
    /// Assigned only in build index 3, where mtrLog depends on it.
    /// </summary>
    public MonitoringController mtr = null;
    public bool isthiscurrHintObj = false;
    private static int logCounter = 0; 
    
    void Start()
    {
        if(SceneManager.GetActiveScene().buildIndex == 3) {
            mtr = MonitoringController.instance;
        }
        // Places the element from pos, sizeH, sizeV and barSize, which the spawner sets right
        // after instantiation, before Start runs.
        UpdateLocalPosition(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Plays a random mouse sound for the red bar or a cat sound for the others at volume 0.85,
        // and shows the dim layer, which OnPointerUp hides again.
        Sound.instance.audioSource.volume = 0.85f;
        if (isRedBar)
        {
            Sound.instance.Play(Sound.instance.mouseSounds.Random());
        }
        else
        {
            Sound.instance.Play(Sound.instance.catSounds.Random());
        }
        BarRegion.instance.dimLayer.SetActive(true);
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        BarRegion.instance.dimLayer.SetActive(false);
    }

    #region drag

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Only a movable bar records a drag origin and, in build index 3, a board snapshot.
        if (isMoveable())
        {
            beginTouchPosition = Input.mousePosition;
            beginBarPos = transform.position;
            mtrBoardInfo();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isMoveable())
        {
            // The delta comes from Input.mousePosition, not eventData. Only its component along
            // the bar's axis is applied, so the bar never leaves its row or column.
            Vector3 moveDelta = Input.mousePosition - beginTouchPosition;

            if (isHorizontal)
                transform.position = beginBarPos + new Vector3(moveDelta.x, 0);
            else
                transform.position = beginBarPos + new Vector3(0, moveDelta.y);
        
            // Clamping on every drag frame keeps the bar inside the board and out of occupied
            // cells while it is still held.
            DontMoveOutBoard();
        
            string debugStr = string.Empty;
            debugStr = "beginTouchPosition x, y : " + (int) beginTouchPosition.x + " " + (int) beginTouchPosition.y + "\n";
            debugStr = debugStr + "moveDelta.x, y : " + (int) moveDelta.x + " " + (int) moveDelta.y + "\n";
            debugStr = debugStr + "onDrag x, y : " + (int) transform.position.x + " " + (int) transform.position.y + "\n";
        }
    }

    /// <summary>
    /// Turns limit into allowed center positions. A bar whose first cell is c has its center at (c
    /// + size/2) * barSize, so the lowest center is (limit.x + size/2) * barSize and the highest is
    /// (limit.y + 1 - size/2) * barSize. For sizeH 2, barSize 100 and limit (1,4), the center stays
    /// between 200 and 400.
    /// </summary>
    public void DontMoveOutBoard()
    {
        if (isHorizontal)
        {
            // 왼쪽 끝으로 이동하는 제한 구하기 
            if (transform.localPosition.x < ((limit.x + +sizeH / 2.0f) * barSize))
            {
                transform.localPosition = new Vector3((limit.x + sizeH / 2.0f) * barSize, transform.localPosition.y);
            }
            // 오른쪽 끝으로 이동 제한 구하기 
            else if (transform.localPosition.x > ((limit.y + 1 - sizeH / 2.0f) * barSize))
            {
                transform.localPosition = new Vector3((limit.y + 1 - sizeH / 2.0f) * barSize, transform.localPosition.y);    
            }
        }
        else
        {
            // 아래쪽으로 이동하는 제한 구하기
            if (transform.localPosition.y < ((limit.x + sizeV / 2.0f) * barSize))
            {
                transform.localPosition = new Vector3(transform.localPosition.x, (limit.x + sizeV / 2.0f) * barSize);
            }
            // 위쪽으로 이동하는 제한 구하기 
            else if (transform.localPosition.y > ((limit.y + 1 - sizeV / 2.0f) * barSize))
            {
                transform.localPosition = new Vector3(transform.localPosition.x, (limit.y + 1 - sizeV / 2.0f) * barSize);    
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(isMoveable()){
            // Inverts the center formula and rounds to the nearest cell: a center x of 437 with
            // barSize 100 and sizeH 2 gives 4.37 - 1 = 3.37, so column 3. Both axes are computed;
            // the axis that was not dragged rounds back to its current cell.
            int moveCol = Mathf.RoundToInt(transform.localPosition.x / barSize - sizeH / 2.0f);
            int moveRow = Mathf.RoundToInt(transform.localPosition.y / barSize - sizeV / 2.0f); // to row, to column
            
            Vector2 oldPos = pos;
            
            pos = new Vector2(moveCol, moveRow);
            // Snaps the element onto the chosen cell at once, without a tween.
            UpdateLocalPosition(false);
    
            // A drop on the starting cell, or a bar with no subscriber, counts as no move: nothing
            // is pushed and the counters stay as they are.
            if (oldPos != pos && onMoveBar != null)
            {
                // In hint mode a drop is accepted only when the bar matches the hint object's
                // position or the design move count has already been reached.
                if(MainController.HintMode && isthiscurrHintObj){ 
                    if (transform.position == MainController.hintObj.transform.position ||
                        BarRegion.instance.designMove <= MainController.TotalMove)
                    {
                        // Blocks are matched by index: the first one whose place differs between
                        // the board rebuilt from the bars and the stored game board gets its
                        // column and row copied. At most one block in MainController.GameBoard
                        // changes per accepted hint move.
                        var equalsGameBoard = MainController.instance.barRegionToGameBoard();
                        for (var i = 0; i < equalsGameBoard._blocks.Length; i++)
                        {
                            var equalsBlock = equalsGameBoard._blocks[i];
                            var gameBlock = MainController.GameBoard._blocks[i];

                            if (equalsBlock.Column != gameBlock.Column || equalsBlock.Row != gameBlock.Row ||
                                equalsBlock.Length != gameBlock.Length)
                            {
                                gameBlock._col = equalsBlock.Column;
                                gameBlock._row = equalsBlock.Row;
                                MainController.GameBoard._blocks[i] = gameBlock;
                                break;
                            }
                        }

                        // Refreshes the text and limits without incrementing moveCount, then
                        // records the move for undo and clears this bar's hint flag.
                        BarRegion.instance.OnMoveBarNoMoveCount();
                        BarRegion.instance.AddMovingStack(this, pos - oldPos);
                        isthiscurrHintObj = false;
                        MainController.instance.SetCurrMove();
                        MainController.instance.StopCoroutine("HintArrowAnimate");
                        MainController.instance.HintArrow.SetActive(false);
                        // If the solution has more moves than TotalMove, the next hint is shown;
                        // otherwise moveCount is decremented.
                        if (MainController.sln.Moves.Count > MainController.TotalMove)
                        {
                            MainController.instance.SetHint();
                        }
                        else
                        {
                            BarRegion.instance.moveCount--;
                        }
                    }
                    else
                    {
                        // Any other drop is refused: the bar goes back to where it started.
                        pos = oldPos;
                        UpdateLocalPosition(false);
                        return;
                    }
                }
                else
                {
                    // onMoveBar increments moveCount and recomputes limits before the undo push,
                    // so the win check inside AddMovingStack sees current limits.
                    onMoveBar();
                    BarRegion.instance.AddMovingStack(this, pos - oldPos);
                    Sound.instance.audioSource.volume = 0.75f;
                    Sound.instance.Play(Sound.Others.Slide);
                    mtrBoardInfo();
                }
                // Runs for both accepted paths, because a refused hint drop returned above;
                // BarRegion's undo calls SetPushCount with -1.
                LevelController.SetPushCount(1);
                MainController.instance.pushCount.SetText(LevelController.GetPushCount() + string.Empty);
            }
            
            string debugStr = string.Empty;
            debugStr = debugStr + "dragEnd x, y : " + (int) transform.position.x + " " + (int) transform.position.y + "\n";
            debugStr = debugStr + "col, row : " + moveCol + ", " + moveRow + "\n";
        }
    }

    #endregion

    /// <summary>
    /// Used by undo with a negated amount. It updates pos at once and animates the element, with no
    /// clamping, no callback and no undo entry.
    /// </summary>
    public void MoveTo(Vector2 amount)
    {
        pos += amount;
        UpdateLocalPosition(true);
    }

    /// <summary>
    /// Like MoveTo, but when the cell changes and a subscriber exists it also counts the move and
    /// records it for undo.
    /// </summary>
    public void MoveToForTest(Vector2 amount)
    {
        Vector2 oldPos = pos;
        pos += amount;
        UpdateLocalPosition(true);
        if (oldPos != pos)
        {
            if (onMoveBar != null)
            {
                onMoveBar();
                BarRegion.instance.AddMovingStack(this, pos - oldPos);
            }
        }
    }

    public void UpdateLocalPosition(bool animationYn)
    {
        // false places the element at once from pos. true tweens it to the same target, converted
        // from the parent's local space to world space because Tween works in world coordinates.
        if(!animationYn){
            transform.localPosition = new Vector3(
                (pos.x + sizeH / 2.0f) * barSize, (pos.y + sizeV / 2.0f) * barSize);
            if(null != mtr){
                var posValue = transform.position;
            }
        }else{
            Vector3 oldVector = beginBarPos;
            Vector3 newVector = new Vector3 (
                (pos.x + sizeH / 2.0f) * barSize, (pos.y + sizeV / 2.0f) * barSize);
            Vector3 worldTarget = transform.parent.TransformPoint(newVector);
            StartCoroutine(Tween(worldTarget, BlockMoveSpeed));
        }
    }

    /// <summary>
    /// t advances by deltaTime / time each frame. With time 0.1 at 60 frames per second each step
    /// adds about 0.167, so the move takes about six frames. Lerp clamps t above 1, so the last
    /// frame lands exactly on end.
    /// </summary>
    IEnumerator Tween(Vector3 end, float time)
    {
        float t = 0;
        Vector3 start = transform.position;
        
        while (t < 1)
        {
            t += Time.deltaTime / (time);
            transform.position = Vector3.Lerp(start, end, t);
            yield return null;
        }
    }

    /// <summary>
    /// Picks the sprite and a random mirror, then sizes the RectTransform to sizeH by sizeV cells.
    /// The random values are drawn up front: randomValue drives the horizontal mirror, randomValue2
    /// the vertical flip, and barRandomValue (0 or 1, even odds) the variant.
    /// </summary>
    public void UpdateSprite()
    {
        var randomValue = UnityEngine.Random.value; 
        var randomValue2 = UnityEngine.Random.value; 
        Sprite sprite = GetComponent<Image>().sprite; 
        var barRandomValue = UnityEngine.Random.value >= 0.5 ? 0 : 1; 
        
        // Resetting scale first keeps flips from earlier calls from stacking.
        transform.localScale = new Vector3(1, 1, 1); 
        if(isRedBar)
        {
            // The red bar always uses the first player sprite, whatever its size.
            sprite = bar2HPlayerSprite[0];
        }
        else
        {
            // A width-1 bar is vertical: a height of 2 or 3 picks a variant, and any other height
            // keeps the current sprite.
            if (sizeH == 1)
            {
                if (sizeV == 2)
                {
                    sprite = bar2VSprite[barRandomValue];
                }
                else if (sizeV == 3)
                {
                    sprite = bar3VSprite[barRandomValue];
                }

                if(randomValue > 0.5f)
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            else if (sizeH == 2)
            {
                var spriteNum = 0;
                var rValue3 = UnityEngine.Random.value;
                // rValue3 up to 0.333 gives 0, up to 0.666 gives 1, and above that 2, roughly a
                // third each.
                if(rValue3 > 0.333)
                {
                    spriteNum = 1;
                }
                if (rValue3 > 0.666)
                {
                    spriteNum = 2;
                }
                
                sprite = bar2HSprite[spriteNum];
                if (randomValue > 0.5f)
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }

                // A vertical flip happens only when barRandomValue is 0, the middle sprite was not
                // chosen and randomValue2 exceeds 0.5; it keeps the x sign set above.
                if (barRandomValue == 0 && spriteNum != 1 && randomValue2 > 0.5f)
                {
                    gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, -1, 1);
                }
            }
            else
            {
                // Every width other than 1 or 2 uses the three-cell horizontal sprites.
                var spriteNum = 0;
                var rValue3 = UnityEngine.Random.value;
                if(rValue3 > 0.333)
                {
                    spriteNum = 1;
                }
                if (rValue3 > 0.666)
                {
                    spriteNum = 2;
                }
                
                sprite = bar3HSprite[spriteNum];
                if (randomValue > 0.5f)
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }

                if (barRandomValue == 0 && spriteNum != 1 && randomValue2 > 0.5f)
                {
                    gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, -1, 1);
                }
            }
        }

        GetComponent<Image>().sprite = sprite;
        // For example, a 2 by 1 bar at barSize 100 gets 200 by 100.
        GetComponent<RectTransform>().sizeDelta = new Vector2(sizeH * barSize, sizeV * barSize);
    }

    public void mtrLog(string key, string value) {
        // Forwards only in build index 3, where Start assigned mtr.
        if(SceneManager.GetActiveScene().buildIndex == 3){
            mtr.addOrUpdate(key, value);
        }
    }

    public void mtrBoardInfo() {
        if (SceneManager.GetActiveScene().buildIndex == 3){
            
            var orientation = isHorizontal ? BlockOrientation.Orientation.Horizontal : BlockOrientation.Orientation.Vertical;
            var row = - (int) pos.y + (BarRegion.instance.matrixSize - sizeV);
            if (!isHorizontal) {
                row = - (int) pos.y + (BarRegion.instance.matrixSize - sizeV);
            }
            var col = (int) pos.x;
            var length = sizeH > sizeV ? sizeH : sizeV;
            var iBlock = new Block(orientation, row, col, length);
        }
    }

    public bool isMoveable()
    {
        // Outside hint mode every bar can move; in hint mode only the bar flagged as the current
        // hint object can.
        return ((!MainController.HintMode) || (MainController.HintMode && isthiscurrHintObj));
    }

    public Block BarToBlock()
    {
        // Converts pos to a Block with rows counted from the top: row = matrixSize - sizeV -
        // pos.y, so a horizontal bar at pos.y 2 on a 6 board is row 3. Length is the longer side.
        // The result is also kept in block, with its bar pointing back here.
        var orientation = isHorizontal ? BlockOrientation.Orientation.Horizontal : BlockOrientation.Orientation.Vertical;
            
        var row = - (int) pos.y + (BarRegion.instance.matrixSize - sizeV);
        if (!isHorizontal) {
            row = - (int) pos.y + (BarRegion.instance.matrixSize - sizeV);
        }
        var col = (int) pos.x;
        var length = sizeH > sizeV ? sizeH : sizeV;
        block = new Block(orientation, row, col, length);
        block.bar = this;
        
        return block;
    }
}

/*
 * Builds the current world's level buttons as a paged grid, nine per page in three rows of three,
 * and creates each page only when it is first needed. Start works out the level and page counts,
 * builds the page that holds the last played level, and tells the snapping scroll view how many
 * pages there are and which one to show. When the scroll view reports a page change, OnPageChanged
 * builds that page if it has no buttons yet. After a page is built, a follow-up coroutine waits
 * until the page's last button exists, then calls levelBtnLender on that page's buttons and
 * records the page in blockRenderInPage. The nowLoading overlay is switched on while a page is
 * built and switched off half a second after the render pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelController : BaseController 
{
    public SnapScrollRect scrollRect;
    public LevelButton levelBtnPrefab;
    public Text titleText;
    public Text pageIndexText;
    public RectTransform levelRegion;
    public RectTransform scrollViewContent;

    public GameObject nowLoading;
    private int numPage;
    private int numLevel;

    /// <summary>
    /// Assigned only when empty, so it keeps pointing at the first controller whose Start ran.
    /// </summary>
    public static SelectLevelController instance = null;

    /// <summary>
    /// One flag per page index, set once that page's buttons have been rendered. The builder and
    /// both render coroutines check it, so each page is built and rendered only once. Page indices
    /// must stay below 200.
    /// </summary>
    public bool[] blockRenderInPage = new bool[200];
    /// <summary>
    /// Must agree with the fixed 3x3 layout math and the literal 9 used in the page label and
    /// position formulas.
    /// </summary>
    private int countPerPage = 9;
    /// <summary>
    /// Counts render attempts across all instances and is only written to the log.
    /// </summary>
    public static int coroutineCounter = 0;

    /// <summary>
    /// Last horizontal scroll position seen; ScrollectSetPage compares against it to tell whether
    /// the view has stopped moving.
    /// </summary>
    private float scrollRectPosition;

    private bool scrollSetPageYn = false;
    private Coroutine inst;

    protected override void Start()
    {
        base.Start();
        
        if (null == instance)
        {
            instance = this;
        }

        int currentWorld = LevelController.GetCurrentWorld();
        int unlockLevel = LevelController.GetUnlockLevel(currentWorld);
        numLevel = Const.WORLD_LEVELS[currentWorld - 1];
        // Rounds the page count up, so 20 levels give 2 full pages plus 1 partial page, which is
        // 3.
        numPage = (numLevel / countPerPage) + ((numLevel % countPerPage) == 0 ? 0 : 1);

        // Zero-based page of the last played level: level 10 gives 9 / 9 = 1, the second page. A
        // stored value of 0 gives -1 / 9, which truncates to page 0.
        int lastPage = (LevelController.GetLastPlayedLevel(currentWorld)-1) / countPerPage ;

        // StartCoroutine runs the builder up to its first yield right away, so this page's buttons
        // already exist before the scroll view is set up below.
        StartCoroutine(LoadLevelButtonsFast(numLevel, numPage, lastPage));

        scrollRectPosition = scrollRect.scroll.horizontalNormalizedPosition;

        // The scroll view needs the page count before it can be moved to the starting page.
        scrollRect.InitPoints(numPage);
        scrollRect.SetPage(lastPage, true);
    }

    void OnPageChanged(int index)
    {
        int currentWorld = LevelController.GetCurrentWorld();
        // Page label is one-based over the rounded-up page count, so index 1 in a 20-level world
        // shows "2/3".
        pageIndexText.text = (index + 1) + "/" + (int)Mathf.Ceil(Const.WORLD_LEVELS[currentWorld-1] / 9f);
        // Builds this page's buttons once: none yet holds the page's first level.
        if (!System.Array.Exists(levelRegion.gameObject.GetComponentsInChildren<LevelButton>(), b => b.level == index * countPerPage + 1))
            StartCoroutine(LoadLevelButtonsFast(numLevel, numPage, index));
    }

    /// <summary>
    /// Lays out every level's button at once in the same 3x3 pages, 640 wide, without setting each
    /// button's level. For i = 10: x = 41 + (int)(185 * 1.5 + 640 * 1) = 958, and y = 220 - ((3 %
    /// 3) * 230) = 220.
    /// </summary>
    private void LoadLevelButtons(int numLevel, int numPage)
    {
        // Content is 640 wide per page and 720 high, so the scroll range covers every page.
        levelRegion.sizeDelta = new Vector2(640 * numPage, 720);
        scrollViewContent.sizeDelta = new Vector2(640 * numPage, 720);

        for (int i = 0; i < numLevel; i++)
        {
            int xPos = 41 + (int)(185 * ((i % 3) + 0.5) + 640 * (i / 9));
            int yPos = 220 - (((i / 3) % 3) * 230);
            Vector3 pos = new Vector3(xPos, yPos);
            LevelButton storyButton = Instantiate<LevelButton>(levelBtnPrefab, pos, Quaternion.identity);
            storyButton.transform.SetParent(levelRegion);
            storyButton.transform.localPosition = pos;
            storyButton.transform.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// Uses a 4x4 grid with 16 buttons per page, 160 px columns and 180 px rows, which differs from
    /// countPerPage. For i = 17: x = (int)(160 * 1.5 + 640 * 1) = 880, and y = 270 - ((4 % 4) *
    /// 180) = 270.
    /// </summary>
    private void LoadLevelButtons_(int numLevel, int numPage)
    {
        levelRegion.sizeDelta = new Vector2(640 * numPage, 720);
        scrollViewContent.sizeDelta = new Vector2(640 * numPage, 720);

        for (int i = 0; i < numLevel; i++)
        {
            int xPos = (int)(160 * ((i % 4) + 0.5) + 640 * (i / 16));
            int yPos = 270 - (((i / 4) % 4) * 180);
            Vector3 pos = new Vector3(xPos, yPos);
            LevelButton storyButton = Instantiate<LevelButton>(levelBtnPrefab, pos, Quaternion.identity);
            storyButton.transform.SetParent(levelRegion);
            storyButton.transform.localPosition = pos;
            storyButton.transform.localScale = Vector3.one;
        }
    }

    #region Button events
    /// <summary>
    /// Closes the topmost dialog if one is open; otherwise it returns to the scene CUtils reports
    /// as previous.
    /// </summary>
    public void OnBackClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        if (DialogController.instance.IsDialogShowing())
        {
            DialogController.instance.CloseCurrentDialog();
        }
        else
        {
            CUtils.LoadLevel(CUtils.GetPreviousScene());
        }
    }

    public void ShowShopDialog()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        DialogController.instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while the level selection dialog is showing.
            if (DialogController.instance.IsDialogShowing() && DialogController.instance.current.dialogType == DialogType.SelectLevels)
            {

            }
            else if (Input.GetKeyDown(KeyCode.Escape) && !DialogController.instance.IsDialogShowing())
            {
                // Reached only when no dialog is open, so Escape does nothing while any dialog is
                // showing, not only the level selection one.
                OnBackClick();
            }
        }
    }
    #endregion

    #region Level loading

    /// <summary>
    /// Builds the buttons for one page, unless that page is already rendered. Levels run from
    /// pageIndex * 9 + 1 to the smaller of (pageIndex + 1) * 9 and numLevel. For page 2 of a
    /// 20-level world, i runs from 18 to 19, which creates levels 19 and 20.
    /// </summary>
    public IEnumerator LoadLevelButtonsFast(int numLevel, int numPage, int pageIndex)
    {
        if (blockRenderInPage[pageIndex] == false)
        {
            nowLoading.SetActive(true);

            levelRegion.sizeDelta = new Vector2(640 * numPage, 720);
            scrollViewContent.sizeDelta = new Vector2(640 * numPage, 720);

            int currentWorld = LevelController.GetCurrentWorld();
            int lastPlayedLevel = LevelController.GetLastPlayedLevel(currentWorld);

            int endLevel = (pageIndex + 1) * countPerPage;
            if (endLevel > numLevel)
            {
                endLevel = numLevel;
            }

            for (int i = pageIndex * countPerPage; i < endLevel; i++)
            {
                // The column comes from i % 3 with 185 spacing, and the page offset is 640 for
                // each nine levels. The row comes from (i / 3) % 3 and steps down 230.
                int xPos = 5041 + (int)(185 * ((i % 3) + 0.5) + 640 * (i / 9));
                int yPos = 220 - (((i / 3) % 3) * 230);
                Vector3 pos = new Vector3(xPos, yPos);
                LevelButton levelButton = Instantiate<LevelButton>(levelBtnPrefab, pos, Quaternion.identity);
                levelButton.level = i + 1;
                levelButton.transform.SetParent(levelRegion);
                levelButton.transform.localPosition = pos;
                levelButton.transform.localScale = Vector3.one;
                // Only the button for the last played level shows its currentLevel marker.
                if (i + 1 == lastPlayedLevel)
                {
                    levelButton.currentLevel.SetActive(true);
                }
            }

            // The handler is added on every build, so one page change can call it several times.
            // Its existence check stops the later calls from building the page again.
            scrollRect.onPageChanged += OnPageChanged;
            scrollRectPosition = scrollRect.scroll.horizontalNormalizedPosition;
            scrollSetPageYn = false;
        }
        yield return null;
        // The flag is checked again after the frame wait, so the render pass starts only if the
        // page has not been rendered in the meantime.
        if (blockRenderInPage[pageIndex] == false)
        {
            StartCoroutine(blockLenderInLevelIconForJustOnePage(pageIndex));
        }
    }

    /// <summary>
    /// Waits 0.05 s and retries until all numLevel buttons exist. It then renders this page's slice
    /// by array position, which requires the children to be ordered by level and at least endLevel
    /// of them to be present.
    /// </summary>
    public IEnumerator blockLenderInLevelIcon(int index)
    {
        yield return new WaitForSeconds(0.05f);
        coroutineCounter++;
        LevelButton[] levels = levelRegion.gameObject.GetComponentsInChildren<LevelButton>();

        int startLevel = index * countPerPage;
        int endLevel = countPerPage * (index + 1) > numLevel ? numLevel : countPerPage * (index + 1);
        if (levels.Length < numLevel && blockRenderInPage[index] == false)
        {
            StartCoroutine(blockLenderInLevelIcon(index));
        }
        else if (blockRenderInPage[index] == false)
        {
            blockRenderInPage[index] = true;
            for (int i = startLevel; i < endLevel; i++)
            {
                levels[i].levelBtnLender();
            }
        }
    }

    /// <summary>
    /// Checks once per frame whether the button for the page's last level exists. When it does, the
    /// coroutine renders every button whose level lies in the page and marks the page done.
    /// Otherwise it starts a fresh copy of itself and ends. For index 1 with 20 levels, endLevel is
    /// 18, so levels 10 to 18 are rendered.
    /// </summary>
    public IEnumerator blockLenderInLevelIconForJustOnePage(int index)
    {
        yield return null;
        coroutineCounter++;
        Debug.Log("coroutineCounter : " + coroutineCounter);
        LevelButton[] levels = levelRegion.gameObject.GetComponentsInChildren<LevelButton>();
        if (blockRenderInPage[index] == false)
        {
            bool renderYn = false;

            int endLevel = countPerPage * (index + 1);
            if (endLevel > numLevel)
            {
                endLevel = numLevel;
            }
            
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i].level == endLevel)
                {
                    renderYn = true;
                    blockRenderInPage[index] = true;
                    for (int j = 0; j < levels.Length; j++)
                    {
                        if (levels[j].level >= countPerPage * index + 1 && levels[j].level <= endLevel)
                        {
                            levels[j].levelBtnLender();
                        }
                    }
                }

            }

            if (renderYn == false)
            {
                StartCoroutine(blockLenderInLevelIconForJustOnePage(index));
                yield break;
            }
        }

        yield return null;
        // Also runs when the page was already rendered, so the overlay is still cleared 0.5 s
        // later.
        if (nowLoading.activeSelf == true)
        {
            CUtils.RunLater(() =>
            {
                nowLoading.SetActive(false);
            }, 0.5f);
        }

    }


    /// <summary>
    /// One frame after starting, adds up currWorld's stars over levels 1 to unlockLevel, passing 0
    /// as the third argument as WorldController does. The total is kept in a local variable.
    /// </summary>
    public IEnumerator titleAndStartRender(int currWorld, int unlockLevel)
    {
        yield return null;
        int totalStar = 0;
        for (int i = 1; i <= unlockLevel; i++)
        {
            totalStar += LevelController.GetNumStarInWorld(currWorld, i, 0);
        }

    }
    #endregion
    #region Navigation
    /// <summary>
    /// Plays the click sound and loads scene 1 through CUtils, the same target as WorldController's
    /// OnHomeClick.
    /// </summary>
    public void backHome()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        CUtils.LoadLevel(1);
    }

    /// <summary>
    /// Calls SetPage only once the scroll position is unchanged between two checks. While the view
    /// is still moving, it waits 0.2 s, records the new position, and checks again on the next
    /// frame.
    /// </summary>
    public IEnumerator ScrollectSetPage(int index)
    {
        yield return null;
        if(scrollRectPosition == scrollRect.scroll.horizontalNormalizedPosition)
        {
            Debug.Log(scrollRectPosition + " " + coroutineCounter);
            scrollRect.SetPage(index, true);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            scrollRectPosition = scrollRect.scroll.horizontalNormalizedPosition;
            StartCoroutine(ScrollectSetPage(index));
        }
    }
    #endregion


}

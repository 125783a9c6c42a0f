/*
 * Backs one level-select button: it shows the level number, whether the level is open and its
 * earned stars, and starts that level when clicked. levelBtnLender reads the current world's
 * unlock level and star count from LevelController. OnClick stores this button's level as current
 * before loading scene index 4. The level field must be set before rendering.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {
	public UnityEngine.UI.Image[] stars;
	public UnityEngine.UI.Image background;

	public Color passLevelColor;
	public Color currentLevelColor;
	
	public Bar redBarPrefab;
	public Bar barPrefab;

	public Transform frameRegion;

	[HideInInspector]
	public int level;

	public GameObject levelText;
	public GameObject bg;
	public GameObject bg2;
	public GameObject cat1;
	public GameObject cat2;

	public GameObject currentLevel;

	public bool renderOk;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Sizes the bar by cell count times barSize, e.g. sizeH 3, sizeV 1, barSize 50 gives 150 by 50
	/// with isHorizontal true; equal sizes count as vertical.
	/// </summary>
	private Bar SpawnABar(Bar prefab, int barX, int barY, int sizeH, int sizeV, float barSize){
		Bar bb = Instantiate(prefab, frameRegion.transform.position, Quaternion.identity);
		bb.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeH * barSize, sizeV * barSize);
		bb.transform.SetParent(frameRegion);
		// SetParent keeps world scale by default, so local scale is reset after reparenting.
		bb.transform.localScale = Vector3.one;
		
		// ------------------------
		bb.pos = new Vector2(barX, barY);
		bb.sizeH = sizeH;
		bb.sizeV = sizeV;

        bb.GetComponent<Image>().raycastTarget = false;
        // ------------------------
		
		bb.isHorizontal = (sizeH > sizeV);
		bb.barSize = barSize;
		bb.UpdateLocalPosition(false);
		return bb;
	}

	public void OnClick()
	{
		LevelController.SetCurrentLevel(LevelController.GetCurrentWorld(), this.level);
		Sound.instance.PlayButton(Sound.Button.Default);

		// Loads directly from the SelectLevel scene; elsewhere it loads only if a dialog is open,
		// closing it first, and otherwise nothing loads.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("SelectLevel"))
		{
			CUtils.LoadLevel(4);
		}
		else if (DialogController.instance.IsDialogShowing())
		{
			DialogController.instance.CloseCurrentDialog();
			CUtils.LoadLevel(4);
		}
	}

	//for render
	public void levelBtnLender() {
		int currentWorld = LevelController.GetCurrentWorld ();
		int unlockLevel = LevelController.GetUnlockLevel(currentWorld);
		CButton btn = GetComponent<CButton> ();
		btn.SetText (level.ToString ());
		btn.SetActiveSprite(level <= unlockLevel);

		// Levels up to and including unlockLevel are open.
		if(level <= unlockLevel){
			Debug.Log("level, unlockedLevel:" + level + ", " + unlockLevel);
			int nStars = LevelController.GetNumStarInWorld(currentWorld, level, 0);
			// Stars show cumulatively, e.g. nStars 2 shows the first two.
			stars[0].gameObject.SetActive(nStars >= 1);
			stars[1].gameObject.SetActive(nStars >= 2);
			stars[2].gameObject.SetActive(nStars >= 3);
			if(nStars == 0 && null != cat2){
				cat2.SetActive(true);
			}
		}else{
			bg.SetActive(false);
			bg2.SetActive(true);
		}
		// Each call moves the button a further 5000 units left on x.
		transform.localPosition = new Vector2(transform.localPosition.x - 5000, transform.localPosition.y);
	}

	public IEnumerator LoadLevel()
	{
		// Must run through StartCoroutine; waits 0.1 seconds before loading.
		yield return new WaitForSeconds(0.1f);
		CUtils.LoadLevel(4);
		yield break;
	}
}

/*
 * Runs the world selection screen. It adds up the stars earned over the unlocked levels of every
 * world and unlocks worlds by comparing that total with the star thresholds. It then saves the
 * resulting unlock count and shows level progress only for the unlocked worlds. World buttons, the
 * home button and Escape lead to other scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldController : BaseController 
{
    public Text[] currentLevels;
    public Text[] numStarUnlocks;
    public Text totalStarText;
    public Image[] lockItems;

    protected override void Start()
    {
        base.Start();

        int totalStar = 0;
        // World numbers are one-based here, while WORLD_LEVELS is indexed from zero.
        for (int worldIndex = 1; worldIndex <= Const.WORLD_LEVELS.Length; worldIndex++)
        {
            int unlockLevel = LevelController.GetUnlockLevel(worldIndex);
            for (int level = 1; level <= unlockLevel; level++)
            {
                totalStar += LevelController.GetNumStarInWorld(worldIndex, level, 0);
            }
        }
        totalStarText.text = totalStar.ToString();
        // Takes the last threshold reached and is never below 1. With thresholds 0, 30 and 60 and
        // 45 stars, it becomes 2.
        int unlockIndex = 1;
        for (int i = 0; i < Const.UNLOCK_STAR.Length; i++)
        {
            if (totalStar >= Const.UNLOCK_STAR[i])
            {
                unlockIndex = i + 1;
            }
            // numStarUnlocks needs at least as many entries as UNLOCK_STAR.
            numStarUnlocks[i].text = Const.UNLOCK_STAR[i].ToString();
        }

        LevelController.SetUnlockWorld(unlockIndex);
        for (int i = 0; i < currentLevels.Length; i++)
        {
            // The unlock level is capped at the world's level count, so 31 unlocked in a 30-level
            // world shows "30/30".
            int level = Mathf.Min(Const.WORLD_LEVELS[i], LevelController.GetUnlockLevel(i + 1));
            if (i < unlockIndex)
            {
                currentLevels[i].text = level + "/" + Const.WORLD_LEVELS[i];
            }
         else
            {
                currentLevels[i].text = string.Empty;
            }
        }
        Music.instance.Play(Music.Type.NormalMusic);
	}

    public void StartWorld(int worldIndex)
    {
        // Buttons pass a zero-based index, and LevelController expects a one-based world.
        LevelController.SetCurrentWorld(worldIndex+1);
        CUtils.LoadLevel(3);
	}

	public void OnHomeClick()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
        CUtils.LoadLevel(1);
	}


    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while any dialog is showing.
            if (DialogController.instance.IsDialogShowing())
            {
                
            }
            else if (Input.GetKeyDown(KeyCode.Escape) && !DialogController.instance.IsDialogShowing())
            {
                OnHomeClick();
            }
        }
    }
}

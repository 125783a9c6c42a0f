/*
 * Sets the background image on start to the sprite for the band of levels that the current level
 * falls in.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundChanger : MonoBehaviour {

    public Image image;
    public Sprite[] sprites;
    public int[] levelIndexes;

	// Use this for initialization
	void Start () {
        int level = LevelController.GetCurrentLevel();
        image.sprite = sprites[GetLevelIndex(level)];
    }

    /// <summary>
    /// Scans thresholds from last to first, so with ascending levelIndexes {1,10,20} level 15
    /// returns 1, and a level below every threshold returns 0.
    /// </summary>
    int GetLevelIndex(int level)
    {
        for(int i=levelIndexes.Length-1; i>=0; i--)
        {
            if(level >= levelIndexes[i])
            {
                return i;
            }
        }
        return 0;
    }
}

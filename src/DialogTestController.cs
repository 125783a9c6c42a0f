/*
 * Test scene controller: Start logs a short number sequence and paints the attached sprite blue,
 * OnClick opens one of five dialogs through DialogController, and OnGUI draws three color sliders
 * that recolor the sprite on each GUI pass.
 */
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Dropdown;

public class DialogTestController : BaseController {

    /// <summary>
    /// Set by the first instance whose Start runs; later ones leave it unchanged.
    /// </summary>
    public static DialogTestController instance;
    private SpriteRenderer m_SpriteRenderer;
    private Color m_NewColor;

    /// <summary>
    /// Slider values in the range 0 to 1; they start at 0, so the first OnGUI pass turns the sprite
    /// black and overrides the blue set in Start.
    /// </summary>
    private float m_Red, m_Blue, m_Green;

    // Use this for initialization
    protected override void Start () {
        base.Start();
        if (instance == null) {
            instance = this;
        }

        // test
        for (int i = 0; i < 10; i++) {
            // The inner loop marks i when it equals one of 0, 2, 4, 6 or 8, so only 1, 3, 5, 7 and
            // 9 are logged.
            bool isRemove = false;

            for (int removeNumber = 0; removeNumber < 10; removeNumber += 2) {
                if (i == removeNumber) {
                    isRemove = true;
                    break;
                }
            }

            if (!isRemove) {
                Debug.Log("i : " + i);
            }
        }


        // Needs a SpriteRenderer on the same GameObject; OnGUI writes to this reference on every
        // pass.
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_SpriteRenderer.color = Color.blue;
    }
	
	// Update is called once per frame
	private void Update () {
		
	}

    public void OnClick(int index) {
        // The index comes from the button; values outside 0 to 4 open nothing.
        switch (index) {
            case 0: // get hint
                DialogController.instance.ShowDialog(DialogType.GetHint, DialogShow.REPLACE_CURRENT);
                break;
            case 1: // pause_for_reward
                DialogController.instance.ShowDialog(DialogType.PauseForReward, DialogShow.REPLACE_CURRENT);
                break;
            case 2: // select_levels
                DialogController.instance.ShowDialog(DialogType.SelectLevels, DialogShow.REPLACE_CURRENT);
                break;
            case 3: // shop
                DialogController.instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
                break;
            case 4: // select_language
                DialogController.instance.ShowDialog(DialogType.SelectLanguage, DialogShow.REPLACE_CURRENT);
                break;
        }
    }

    // test
    void OnGUI() {
        GUI.Label(new Rect(0f, 30f, 50f, 30f), "Red: ");
        m_Red = GUI.HorizontalSlider(new Rect(35f, 25f, 200f, 30f), m_Red, 0f, 1f);
        GUI.Label(new Rect(0f, 70f, 50f, 30f), "Green: ");
        m_Green = GUI.HorizontalSlider(new Rect(35f, 60f, 200f, 30f), m_Green, 0f, 1f);
        GUI.Label(new Rect(0f, 105f, 50f, 30f), "Blue: ");
        m_Blue = GUI.HorizontalSlider(new Rect(35f, 95f, 200f, 30f), m_Blue, 0f, 1f);

        m_NewColor = new Color(m_Red, m_Green, m_Blue);
        m_SpriteRenderer.color = m_NewColor;
    }
}

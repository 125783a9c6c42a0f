/*
 * Stores the chosen language index in CPlayerPrefs and handles the back button, either leaving the
 * SelectLanguage scene or closing the current dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZKWCryptoPlayerPrefs;

public class SelectLanguageController : BaseController {

    public static SelectLanguageController instance;

    const int LANG_ENG = 1;
    const int LANG_CHN1 = 2;
    const int LANG_CHN2 = 3;
    const int LANG_JPN = 4;
    const int LANG_KOR = 5;
    const int LANG_EPN = 6;

    protected override void Start() {
        if (instance == null) {
            instance = this;
        }
    }

    /// <summary>
    /// Indices 1 to 6 are stored unchanged; any other value, such as 0 or 7, is stored as LANG_ENG
    /// (1) under the "language" key.
    /// </summary>
    public void SetLanguage(int languageIdx) {
        switch (languageIdx) {
            case LANG_ENG:
                break;
            case LANG_CHN1:
                break;
            case LANG_CHN2:
                break;
            case LANG_JPN:
                break;
            case LANG_KOR:
                break;
            case LANG_EPN:
                break;
            default:
                languageIdx = LANG_ENG;
                break;
        }

        CPlayerPrefs.SetInt("language", languageIdx);
    }

    //--UI Method--//
    public void OnBackClick() {
        Sound.instance.PlayButton(Sound.Button.Default);
 
        // Inside the SelectLanguage scene, back returns to the scene CUtils recorded as previous;
        // elsewhere it closes the current dialog only if one is showing, and otherwise does
        // nothing.
        if (SceneManager.GetActiveScene().name.Equals("SelectLanguage"))
        {
            CUtils.LoadLevel(CUtils.GetPreviousScene());
        } else if(DialogController.instance.IsDialogShowing()) {
            DialogController.instance.CloseCurrentDialog();
        }
    }
}

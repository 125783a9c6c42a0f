/*
 * Static handle, set in Awake, that opens the in-game pause dialog in place of the current one.
 */
using UnityEngine;

public class InGamePause : MonoBehaviour
{
    public static InGamePause instance;

    private void Awake()
    {
        instance = this;
    }

    public void ShowConfirmDialog()
    {
        DialogController.instance.ShowDialog(DialogType.InGamePause, DialogShow.REPLACE_CURRENT);
    }
}

/*
 * Exposes the most recently awoken instance statically so other code can open the GetHint dialog
 * in place of the current one.
 */
using UnityEngine;

public class GetHint : MonoBehaviour
{
    public static GetHint instance;

    private void Awake()
    {
        instance = this;
    }

    public void ShowConfirmDialog()
    {
        DialogController.instance.ShowDialog(DialogType.GetHint, DialogShow.REPLACE_CURRENT);
    }

}

using System.Collections.Generic;
using UnityEngine;

public class DialogController : MonoBehaviour
{
    public static DialogController instance;

    public Dialog[] baseDialogs;
    public Dialog current;

    // Dialogs under the current one (hidden by STACK or showing under OVER_CURRENT), the last on top.
    List<Dialog> under = new List<Dialog>();

    void Awake()
    {
        instance = this;
    }

    // A new dialog of this type under this object, not yet shown (not current). It is left active,
    // as instantiated, so that code such as EndLevelDialog.SetInfo can start coroutines on it before ShowDialog.
    public Dialog GetDialog(DialogType type)
    {
        Dialog dialog = Instantiate(baseDialogs[(int)type], transform);
        dialog.dialogType = type;
        return dialog;
    }

    public void ShowDialog(DialogType type, DialogShow option)
    {
        ShowDialog(GetDialog(type), option);
    }

    public void ShowDialog(Dialog dialog, DialogShow option)
    {
        if (current != null)
        {
            if (option == DialogShow.REPLACE_CURRENT)
            {
                Dialog old = current;
                current = null;
                old.Close();
            }
            else
            {
                if (option == DialogShow.STACK)
                {
                    current.gameObject.SetActive(false);
                }
                under.Add(current);
            }
        }
        current = dialog;
        dialog.transform.SetAsLastSibling();
        dialog.Show();
    }

    // Called by a dialog that closed: the one under it (shown again if STACK hid it) becomes current.
    public void OnDialogClosed(Dialog dialog)
    {
        under.Remove(dialog);
        if (dialog != current)
        {
            return;
        }
        under.RemoveAll(d => d == null);
        current = null;
        if (under.Count > 0)
        {
            current = under[under.Count - 1];
            under.RemoveAt(under.Count - 1);
            current.gameObject.SetActive(true);
        }
    }

    public bool IsDialogShowing()
    {
        return current != null;
    }

    public void CloseCurrentDialog()
    {
        if (current != null)
        {
            current.Close();
        }
    }
}

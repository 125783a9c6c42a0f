/*
 * Single-button dialog. Pressing OK plays the click sound, runs the optional onOkClick callback,
 * then closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OkDialog : Dialog
{
    public Action onOkClick;

    public virtual void OnOkClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        if (onOkClick != null)
        {
            onOkClick();
        }

        Close();
    }
}

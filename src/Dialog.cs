/*
 * Shows a dialog by activating its object. Close deactivates it, destroys it and, when a
 * DialogController exists, tells it, so that the dialog under this one becomes current.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public Text title;
    public DialogType dialogType;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        OnDialogCompleteClosed();
    }

    public virtual void OnDialogCompleteClosed()
    {
        Destroy(gameObject);
        if (DialogController.instance != null)
        {
            DialogController.instance.OnDialogClosed(this);
        }
    }
}

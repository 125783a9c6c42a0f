/*
 * Yes/no dialog whose Yes callback, assigned in Start, quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGameDialog : YesNoDialog
{
    protected override void Start()
    {
        base.Start();

        onYesClick = Quit;
    }

    void Quit()
    {
        Application.Quit();
    }
}

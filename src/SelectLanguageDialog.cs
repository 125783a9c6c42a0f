/*
 * Dialog type whose Start only runs the base Dialog setup.
 */
using UnityEngine;

public class SelectLanguageDialog : Dialog
{
    protected override void Start()
    {
        base.Start();
    }

    void MenuClick()
    {
       
    }
    
}

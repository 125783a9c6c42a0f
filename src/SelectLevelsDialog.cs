/*
 * Dialog subclass for level selection with an empty constructor.
 */
using UnityEngine;

using Stores;
public class SelectLevelsDialog : Dialog
{
    public SelectLevelsDialog()
    {
    }
}

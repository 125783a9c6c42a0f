/*
 * Dialog type whose Start only runs the base Dialog setup.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopDialog : Dialog
{
    protected override void Start()
    {
        base.Start();
    }
}

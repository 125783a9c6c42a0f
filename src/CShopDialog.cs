/*
 * Declares a dialog type with no members beyond those it inherits from Dialog.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class CShopDialog: Dialog
{

}

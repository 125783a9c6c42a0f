/*
 * Declares an empty Preference class with no fields or methods.
 */
using UnityEngine;
using ZKWCryptoPlayerPrefs;

public class Preference
{
}

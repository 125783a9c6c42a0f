/*
 * Vibrates the handheld device only while the saved vibration_enabled flag, true by default, is
 * set. SetEnabled writes that flag.
 */
using UnityEngine;

public class Vibration : MonoBehaviour
{
    public static Vibration instance;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void SetEnabled(bool enabled)
    {
        CPlayerPrefs.SetBool("vibration_enabled", enabled);
    }

    public void Vibrate()
    {
        if (CPlayerPrefs.GetBool("vibration_enabled", true))
            Handheld.Vibrate();
    }
}

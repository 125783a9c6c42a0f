/*
 * A two-state button: IsOn's setter stores the state and swaps this object's Image sprite, which
 * stays as built until IsOn is first set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;

    bool isOn = true;

    // Shows onSprite or offSprite on this object's Image.
    public bool IsOn
    {
        get { return isOn; }
        set
        {
            isOn = value;
            GetComponent<Image>().sprite = isOn ? onSprite : offSprite;
        }
    }

    public void Toggle()
    {
        IsOn = !IsOn;
    }
}

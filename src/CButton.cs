/*
 * Lets a button set its Text's string and switch its Image between the active and inactive
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class CButton : MonoBehaviour
{
    public Text text;
    public Sprite activeSprite;
    public Sprite inactiveSprite;

    public void SetText(string value)
    {
        text.text = value;
    }

    public void SetActiveSprite(bool active)
    {
        GetComponent<Image>().sprite = active ? activeSprite : inactiveSprite;
    }
}

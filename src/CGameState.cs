/*
 * Static avatar sprites shared across scenes: the user's avatar and an array of MAX_FRIEND_IN_MAP
 * friend slots allocated when the type initializes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CGameState : MonoBehaviour 
{
	public static Sprite userAvatar;
	public static Sprite[] friendAvatars = new Sprite[ CommonConst.MAX_FRIEND_IN_MAP];

}

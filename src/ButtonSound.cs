/*
 * Declares a button sound type enum and an array of audio clips assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZKWCryptoPlayerPrefs;

public class ButtonSound : MonoBehaviour {

	public enum Type
	{
		Def,
		Gratz,
	}

	public AudioClip[] audioClips;
	
}

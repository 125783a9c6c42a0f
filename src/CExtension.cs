/*
 * Extension helpers that set UI text, format seconds as minutes and seconds, pick a random element
 * and change one axis of a transform's local scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class CExtension  
{
	/// <summary>
	/// Does nothing when the object has no Text component.
	/// </summary>
	public static void SetText(this GameObject obj, string value)
	{
		Text item = obj.GetComponent<Text> ();
		if (item != null) 
		{
			item.text = value;
		}
	}

	public static void SetText(this Text objText, string value)
	{
		objText.text = value;
	}

	/// <summary>
	/// TimeSpan.Minutes leaves out whole hours, so 3725 seconds gives preFix followed by "02:05".
	/// </summary>
	public static void SetTimeText(this Text text, string preFix, int time )
	{
		TimeSpan t = TimeSpan.FromSeconds( time );
		text.text = preFix + String.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);	
	}
	
    static System.Random random = new System.Random();

    /// <summary>
    /// Counts the sequence, then enumerates it again up to the chosen index; on an empty sequence
    /// Next(0) returns 0 and First throws.
    /// </summary>
    public static T Random<T>(this IEnumerable<T> enumerable)
    {
        int count = enumerable.Count();
        int index = random.Next(count);
        return enumerable.Skip(index).First();
    }

    /// <summary>
    /// localScale returns a copy, so the vector is rebuilt with one axis changed and then assigned
    /// back.
    /// </summary>
    public static void SetLocalScaleX(this Transform transform, float x)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(x, scale.y, scale.z);
    }

    public static void SetLocalScaleY(this Transform transform, float y)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x, y, scale.z);
    }
}

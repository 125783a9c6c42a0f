/*
 * Collects labelled debug strings from other code and, on a 0.3-second repeating timer starting
 * after one second, writes their values joined together into this object's text and into a
 * "MtrTemp" object when one exists.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MonitoringController : MonoBehaviour {

    public static MonitoringController instance;

    Dictionary<string, string> dictionary;

    // Use this for initialization
    void Awake () {
        if (instance == null) {
            instance = this;
        }
        dictionary = new Dictionary<string, string>();     
        InvokeRepeating("PrintMtrLog", 1f, 0.3f);
    }
	
	void Start () {
    }

    void Update () {
    }

    /// <summary>
    /// A null value is ignored and leaves any earlier value for the key; a new value for an
    /// existing key replaces it.
    /// </summary>
    public void addOrUpdate(string key, string newValue) {
        if (newValue == null) {
            return;
        }
        string tempValue;

        if(dictionary.TryGetValue(key, out tempValue)) {
            dictionary[key] = newValue;
        } else {
            dictionary.Add(key, newValue);
        }
    }

    /// <summary>
    /// Values are appended with no separator and keys are not shown, in the dictionary's
    /// enumeration order.
    /// </summary>
    public void PrintMtrLog() {
        StringBuilder stringBuilder = new StringBuilder();

        if (dictionary != null) {
            GameObject mtrTemp = GameObject.Find("MtrTemp");

            foreach(KeyValuePair<string, string> kv in dictionary) {
                stringBuilder.Append( kv.Value);
            }

            CExtension.SetText(gameObject, stringBuilder.ToString());   

            if(null != mtrTemp) {
                CExtension.SetText(mtrTemp, stringBuilder.ToString());
            }
        }
    }
}

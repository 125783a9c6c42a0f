/*
 * Plays a one-shot "+N hints" animation over its parent UI and then destroys its own object.
 * Callers instantiate the prefab and call DoEffect once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintGetEffectController : MonoBehaviour
{
    public static HintGetEffectController instance;

    private void Awake()
    {
        
    }
    /// <summary>
    /// Only the first instance to run Start is kept as the static reference, and later ones leave
    /// it unchanged.
    /// </summary>
    void Start()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The icon pop, the "+N" text pop and the sound all start after 1.3 seconds, while the fade
    /// runs over 2.7 seconds. The object destroys itself after 5 seconds, so it must not be reused.
    /// hintCount may be null, as EndLevelDialog passes.
    /// </summary>
    public void DoEffect(Text hintCount, int plusHintCount)
    {
        gameObject.SetActive(true);

        // Moving the object last among its siblings makes it draw above the other UI under the
        // same parent.
        transform.SetAsLastSibling();
        StartCoroutine(CUtils.RunFadeOut(gameObject, 2.7f, hintCount));
        StartCoroutine(CUtils.RunPopWithDelay(transform.Find("HintPlusIconYellow").gameObject, 1.3f, true, 2.7f));
        transform.Find("HintPlusText").gameObject.SetText("+"+plusHintCount);
        StartCoroutine(CUtils.RunPopWithDelay(transform.Find("HintPlusText").gameObject, 1.3f, true, 2.7f));

        Sound.instance.audioSource.volume = 0.8f;
        StartCoroutine(Sound.instance.PlayAfterDelay(Sound.Others.HintGet, 1.3f));

        CUtils.RunLater(()=> {
            Destroy(gameObject);
        }, 5.0f);
    }
}

/*
 * Swaps the Animator's controller on a timer. Start launches two coroutines that wait
 * independently from the same moment, so a copy of anim2 is installed after four seconds and anim3
 * replaces it after eight, each change logged by controller name.
 */
using System.Collections;
using UnityEngine;

public class AnimationTestController : MonoBehaviour
{
    // Sprite 파일을 저장할 배열 
    public Sprite[] testSprites;
    public RuntimeAnimatorController anim2;
    public RuntimeAnimatorController anim3;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(chageTest2());
        StartCoroutine(chageTest3());
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Assigns anim3 after one second and logs the controller's name.
    /// </summary>
    IEnumerator chageTest()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<Animator>().runtimeAnimatorController = anim3;
        Debug.Log(GetComponent<Animator>().runtimeAnimatorController.name);
    }

    IEnumerator chageTest2()
    {
        yield return new WaitForSeconds(4f);
        // Instantiate assigns a copy, so the logged name carries Unity's "(Clone)" suffix, unlike
        // the direct anim3 assignment.
        GetComponent<Animator>().runtimeAnimatorController = Instantiate(anim2);
        Debug.Log(GetComponent<Animator>().runtimeAnimatorController.name);
    }
    
    IEnumerator chageTest3()
    {
        yield return new WaitForSeconds(8f);
        GetComponent<Animator>().runtimeAnimatorController = anim3;
        Debug.Log(GetComponent<Animator>().runtimeAnimatorController.name);
    }
}

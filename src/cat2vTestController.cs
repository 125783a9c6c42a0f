/*
 * Swaps the Animator's controller twice on a timer. Start launches two independent coroutines, so
 * anim3 is assigned after one second and anim2 after four, each logging the name then assigned.
 */
using System.Collections;
using UnityEngine;

public class cat2vTestController : MonoBehaviour
{
    // Sprite 파일을 저장할 배열 
    public Sprite[] testSprites;
    public RuntimeAnimatorController anim2;
    public RuntimeAnimatorController anim3;
    
    // Use this for initialization
    void Start()
    {
        StartCoroutine(chageTest());
        StartCoroutine(chageTest2());
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    IEnumerator chageTest()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<Animator>().runtimeAnimatorController = anim3;
        Debug.Log(GetComponent<Animator>().runtimeAnimatorController.name);
    }

    IEnumerator chageTest2()
    {
        // Both waits count from Start, not from the first swap, so the two changes are three
        // seconds apart.
        yield return new WaitForSeconds(4f);
        GetComponent<Animator>().runtimeAnimatorController = anim2;
        Debug.Log(GetComponent<Animator>().runtimeAnimatorController.name);
    }
}

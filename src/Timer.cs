using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a task after a delay on a behaviour's coroutines, so the task dies with that behaviour.
/// </summary>
public class Timer : MonoBehaviour
{
    static Timer runner;

    // A behaviour kept across scenes, made on first use, for tasks that no scene object owns.
    public static Timer Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject obj = new GameObject("Timer");
                DontDestroyOnLoad(obj);
                runner = obj.AddComponent<Timer>();
            }
            return runner;
        }
    }

    public static void Schedule(MonoBehaviour behaviour, float delay, Action task)
    {
        behaviour.StartCoroutine(RunLater(delay, task));
    }

    static IEnumerator RunLater(float delay, Action task)
    {
        yield return new WaitForSeconds(delay);
        task();
    }
}

using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Calls the action after the delay in seconds, through a coroutine of the behaviour.
    /// </summary>
    public static void DelayedStart(this MonoBehaviour behaviour, Action action, float delay)
    {
        behaviour.StartCoroutine(CallAfter(action, delay));
    }

    private static IEnumerator CallAfter(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}

using System;
using System.Collections;
using UnityEngine;

public static class InvokeHelper
{
    public static void InvokeAfter(MonoBehaviour owner, float seconds, Action action)
    {
        owner.StartCoroutine(InvokeRoutine(seconds, action));
    }

    private static IEnumerator InvokeRoutine(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}

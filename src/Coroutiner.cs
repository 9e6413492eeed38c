/*
 * Runs a coroutine without an existing host: each call makes a new GameObject, adds a
 * CoroutinerInstance that starts the iterator, and destroys that object once the iterator
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Coroutiner
{
    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        GameObject gameObject = new GameObject("Coroutiner");
        return gameObject.AddComponent<CoroutinerInstance>().ProcessWork(iterationResult);
    }
}

public class CoroutinerInstance : MonoBehaviour
{
    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
        // The returned Coroutine is the wrapper, so yielding on it waits for the work and the
        // cleanup.
        return StartCoroutine(DestroyWhenComplete(iterationResult));
    }

    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
        yield return StartCoroutine(iterationResult);
        Destroy(gameObject);
    }
}

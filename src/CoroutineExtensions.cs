/*
 * Starts any IEnumerator as a coroutine on a shared AsyncProcessor, which is found once on first
 * use and then cached.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineExtensions
{
    private static AsyncProcessor _asyncProcessor;
    public static Coroutine Execute(this IEnumerator enumerator)
    {
        if (_asyncProcessor == null)
        {
            _asyncProcessor = Finder.Find<AsyncProcessor>();
        }
        return _asyncProcessor.StartCoroutine(enumerator);
    }
}

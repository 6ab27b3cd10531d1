/*
 * Coroutine helper that waits a span of unscaled time, checking once at each frame end, so it
 * still ends when Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;

public class RealTime : MonoBehaviour
{
    public static IEnumerator WaintRealTime(float waintTime)
    {
        var startTime = Time.unscaledTime;
        while (Time.unscaledTime < startTime + waintTime)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}

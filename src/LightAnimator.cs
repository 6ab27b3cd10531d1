/*
 * Animates the attached Light's intensity, range and color between their starting values and the
 * max or target fields, each behind its own flag. Update derives a 0 to 1 progress from the time
 * since the last direction change. When progress reaches 1 and loop is set, the direction flips
 * and the clock restarts, which gives a ping-pong.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
[AddComponentMenu("Effects/LightAnimator")]
public class LightAnimator : MonoBehaviour
{

    public bool useIntensity = false;
    float startIntesity;
    public float time = 1;
    public bool loop = true;

    public float maxIntensity = 1.5f;

    public bool useRange = true;
    float startRange;
    public float maxRange = 8;

    public bool useColor = true;
    Color startColor;
    public Color TargetColor = Color.green;

    bool upParametrs = true;
    Light cachedLight;

    /// <summary>
    /// This starts at zero, so the first half-cycle is timed from the start of play, not from
    /// Start.
    /// </summary>
    float timeChangeTargetParametrs;

    void Start()
    {
        cachedLight = GetComponent<Light>();
        startIntesity = cachedLight.intensity;
        startRange = cachedLight.range;
        startColor = cachedLight.color;
    }

    void Update()
    {
        float delta = Time.time - timeChangeTargetParametrs;
        // Lerp clamps this value. With time 1, a start range of 4 and 0.5 s elapsed, the range is
        // halfway to maxRange 8, at 6; past 1 it stays at the end value.
        float lerper = delta / time;

        if (upParametrs)
        {
            if (useIntensity)
                cachedLight.intensity = Mathf.Lerp(startIntesity, maxIntensity, lerper);
            if (useRange)
                cachedLight.range = Mathf.Lerp(startRange, maxRange, lerper);
            if (useColor)
                cachedLight.color = Color.Lerp(startColor, TargetColor, lerper);

        }
        else
        {
            if (useIntensity)
                cachedLight.intensity = Mathf.Lerp(maxIntensity, startIntesity, lerper);
            if (useRange)
                cachedLight.range = Mathf.Lerp(maxRange, startRange, lerper);
            if (useColor)
                cachedLight.color = Color.Lerp(TargetColor, startColor, lerper);
        }

        if (lerper >= 1 && loop)
        {
            ChangeTargetParametrs();
        }
    }

    void ChangeTargetParametrs()
    {
        timeChangeTargetParametrs = Time.time;
        upParametrs = !upParametrs;
    }
}

/*
 * Fades the attached Light's intensity linearly toward zero after waiting delay seconds, and
 * removes only this component when no Light exists.
 */
using UnityEngine;

public class LightFade : MonoBehaviour
{
    public float delay = 0.0f;
    public float fadeTime = 0.0f;
    private float fadeSpeed = 0.0f;
    private float intensity = 0.0f;
    private Color color;
    public bool loop = false;

    void Start()
    {
        if (GetComponent<Light>() == null)
        {
            Destroy(this);
            return;
        }

        intensity = GetComponent<Light>().intensity;
        // A negative fadeTime counts as positive. Intensity 2 with fadeTime 4 fades at 0.5 per
        // second; fadeTime 0 fades over one second.
        fadeTime = Mathf.Abs(fadeTime);

        // Determine the fade speed in the Start function for optimization.
        if (fadeTime > 0)
            fadeSpeed = intensity / fadeTime;
        else
            fadeSpeed = intensity;
    }


    void Update()
    {
        if (delay > 0)
            delay -= Time.deltaTime;
        else
            if (intensity > 0f)
            {
                intensity -= fadeSpeed * Time.deltaTime;
                GetComponent<Light>().intensity = intensity;
            }
    }
}

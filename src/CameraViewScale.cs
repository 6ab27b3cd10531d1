using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so the Game view shows the letterboxed viewport without entering Play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class CameraViewScale : MonoBehaviour
{
    public Vector2 scaleProportion = new Vector2(1.6f, 1);

    public bool isRealTimeScale = false;
    public Rect resultRect;

    public Rect _oldRect;
    public float nowPropotion;

    void Start()
    {
        CalculateScale();
    }


    void Update()
    {
        if (isRealTimeScale)
        {
            CalculateScale();
        }
    }

    /// <summary>
    /// Centres a camera viewport with the scaleProportion.x width-to-height ratio inside the screen
    /// and stores it in resultRect. Only scaleProportion.x is read.
    /// </summary>
    void CalculateScale()
    {
        if (GetComponent<Camera>() == null)
            return;

        Rect requiredResolution = _oldRect = new Rect(0, 0, Screen.width, Screen.height);

        float portionHeight, portionWidth;

        float posY = 0;
        // A screen at least as wide as the ratio keeps full height, and width becomes height times
        // the ratio. Example: 1920x1080 at 1.6 gives 1728x1080, offset 96 px from the left.
        if (requiredResolution.width / requiredResolution.height >= this.scaleProportion.x)
        {
            portionHeight = requiredResolution.height;
            portionWidth = requiredResolution.height * scaleProportion.x;
        }
        else
        {
            // A narrower screen keeps full width, and height shrinks by the ratio shortfall's share
            // of the ratio. Example: 1024x768 has ratio 1.333, so c is about 0.267 and height 640.
            float d = requiredResolution.width / requiredResolution.height;
            float c = this.scaleProportion.x - d;
            portionHeight = requiredResolution.height - requiredResolution.height * c / this.scaleProportion.x;
            portionWidth = requiredResolution.width;
        }
        float x = Screen.width/2-portionWidth/2f;
        posY=Screen.height/2-portionHeight/2f;
        Rect resultLocalRect = new Rect(x, posY, portionWidth, portionHeight);
        GetComponent<Camera>().pixelRect = resultRect = resultLocalRect;

        // Also keeps the window fullscreen at the screen's own size, so the viewport stays on it.
        Screen.SetResolution((int) requiredResolution.width, (int) requiredResolution.height, true);
    }
}

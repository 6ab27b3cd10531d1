/*
 * Loading screen whose progress setter fills an image, 0.9 filling it fully; the getter always
 * returns 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// загрузочный экран
/// </summary>
public class UI_LevelLoader : WindowDialog, IUIProgrress
{
    [SerializeField]
    private Image imageProgress;

    public float progress
    {
        get { return 0; }
        set
        {
            imageProgress.fillAmount = value/0.9f;
        }
    }

}

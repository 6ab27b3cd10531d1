/*
 * Shows a marker for each of the first twelve levels that is open, or in infinite mode when
 * isInfility is set, colored openColor, and hides the rest. The last shown marker gets
 * activeColor. It refreshes on start and on each big red button unlock while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlMapBackGroundController : MonoBehaviour 
{

    [SerializeField]
    private Image[] organs;


    [SerializeField]
    private Color activeColor;

    [SerializeField]
    private Color openColor;

    [SerializeField]
    private bool isInfility;



    private void OnEnable()
    {
        OpenLockManeger.BigRedButtonUnLocked += Refresh;
    }

    private void OnDisable()
    {
        OpenLockManeger.BigRedButtonUnLocked -= Refresh;
    }

    private void Start()
    {
        Refresh();
    }

    private void Refresh()
    {
        byte i = 0;
        for (byte j = 0; j < 12 && j < organs.Length; ++j)
        {
            if (LevelSaver.Levels[j].progress != LvlState.locked &&
                (!isInfility || LevelSaver.Levels[j].progress == LvlState.infinite ))
            {

                organs[j].gameObject.SetActive(true);
                organs[j].color = openColor;

                i = j;

            }
            else
                organs[j].gameObject.SetActive(false);
        }

        // With no level shown, index 0 still gets activeColor, so organs needs at least one entry.
        organs[i].color = activeColor;

    }
}

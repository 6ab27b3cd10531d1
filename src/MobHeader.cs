/*
 * Adds a health bar to IconHeader that stays hidden until the first damage update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Timers;

public class MobHeader : IconHeader
{
    #region Fields

    #region Serialized

    [SerializeField]
    private HpBar hpBar;
    #endregion Serialized

    //таймер для респавн надписей
    private TimeCounter stateTimer;

    #endregion Fields

    #region Metods

    #region Public

    #endregion Public

    #region Unity
    #endregion Unity

    #region Private
    /// <summary>
    /// Activates the bar on first use and passes percents to HpBar.SetPercent unchanged.
    /// </summary>
    public void SetDamagePercent(float percents)
    {
        if (!hpBar.gameObject.activeSelf)
        {
            hpBar.gameObject.SetActive(true);
        }
        hpBar.SetPercent(percents);
    }
    #endregion

    #endregion Metods
}

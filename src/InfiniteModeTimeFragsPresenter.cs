/*
 * Shows the battle's kill count and elapsed level time on a TimeFragsPanel every 0.1 s, but only
 * after StartTimeCount is called; with no panel the component disables itself.
 */
using UnityEngine;
using System.Collections;
using System;

public class InfiniteModeTimeFragsPresenter : MonoBehaviour
{
    [SerializeField]
    private TimeFragsPanel _uiView;
	private bool isStartCount = false;
    void Start()
    {
		if (_uiView == null)
		{
			_uiView = GetComponent<TimeFragsPanel>();
			if (_uiView == null)
			{
				enabled = false;
				return;
			}
		}
			StartCoroutine(UpdateCoroutine());
	}

	public void StartTimeCount()
	{
			isStartCount =true;
	}

    System.Collections.IEnumerator UpdateCoroutine()
    {
        const float period = 0.1f;
        while (enabled)
        {
			if (isStartCount)
			{
				_uiView.Frags = (uint)ApplicationManager.BattleManager.battleStatistic.KilledEnemy;
				// Whole seconds only, e.g. 83.7 s shows 1:23.
				_uiView.Time =
					new TimeSpan(
						0,
						0,
						0,
						(int)ApplicationManager.BattleManager.battleStatistic.CurrentLevelTime);
			}
			yield return new WaitForSeconds(period);
		}
    }
}

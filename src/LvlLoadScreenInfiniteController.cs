/*
 * Fills the infinite-mode load dialog for one level with the best frags, waves and time taken from
 * the assigned statistics. Confirm loads the level at levelIndex in infinite mode and hides the
 * dialog, and RatingClick opens the Game Center leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlLoadScreenInfiniteController : LvlLoadScreenBaseController
{
	[Tooltip("назначить компонент отображения фрагов")]
	[SerializeField]
	private Text _frags;

	[Tooltip("назначить компонент отображения волн")]
	[SerializeField]
	private Text _waves;

	[Tooltip("назначить компонент отображения времени")]
	[SerializeField]
	private Text _time;

	/// <summary>
	/// The caller sets this before the player can confirm, because Confirm loads whatever index is
	/// stored here.
	/// </summary>
	public byte levelIndex;

    private ApplicationManager.ILvlStatistics _info;

    protected override void Start()
	{
		if(_frags == null)
		{
			Debug.LogWarning("_frags пуст");
		}

		if(_waves == null)
		{
			Debug.LogWarning("_waves пуст");
		}

		if(_time == null)
		{
			Debug.LogWarning("_time пуст");
		}

		base.Start();
	}

    public ApplicationManager.ILvlStatistics Info
    {
        get { return _info; }
        set {
            // Reassigning the same statistics object leaves the labels as they are.
            if(_info == value) {
                return;
            }
            _info = value;
			_frags.text = _info.Frags.ToString();
			_waves.text = _info.Waves.ToString();
            // Minutes come from the truncated total and seconds are not zero-padded: 125 seconds
            // shows as "2 : 5".
            _time.text = string.Format("{0} : {1}", (int)_info.ElapsedTime.TotalMinutes, _info.ElapsedTime.Seconds);
        }
    }

    public void Confirm()
    {
        ApplicationManager.TryLoadBattleLvl (levelIndex, LvlState.infinite);
        // скрыть окно
        IsShow = false;
    }

    public void RatingClick()
    {
        GameCenter.ShowLeaderboardUI ();
    }
}

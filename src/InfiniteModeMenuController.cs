/*
 * Runs the infinite-mode level menu, with one button per level index. On Start it asks
 * ApplicationManager for each level's best infinite-mode result. A found result unlocks that
 * button, shows its frags and caches the statistics under the level number; a level with no result
 * gets a locked button. Pressing an unlocked button opens the infinite-mode load screen and fills
 * in the level's name, description, picture and cached statistics. While the menu is enabled, the
 * immunity counter follows Profile.E_ChangeImmunite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteModeMenuController : WindowDialog
{
	[SerializeField]
	private InfiniteModeButtonController[] _buttons;
    [SerializeField] private Text immunitsCount;

	private List<InfiniteModeButtonController> _buttonList;
    /// <summary>
    /// SetLvlInfo is the only method that fills this, and SetLvlButtonPress reads it with the
    /// indexer, so a level needs an entry here before its unlocked button is pressed.
    /// </summary>
    private readonly Dictionary<byte, ApplicationManager.ILvlStatistics> _lvlInfos = new Dictionary<byte, ApplicationManager.ILvlStatistics>();

	public void LockLevel (byte lvlNo)
	{
		// Level numbers at or past the button count are ignored, and a byte index cannot reach
		// buttons beyond 255.
		if(lvlNo < _buttonList.Count) {
			_buttonList[lvlNo].Locked = true;
		}
    }

	public void SetLvlInfo(byte lvlNo, ApplicationManager.ILvlStatistics lvlInfo)
	{
		if(lvlNo < _buttonList.Count) {
			_buttonList[lvlNo].Locked = false;
			_buttonList[lvlNo].Frags = lvlInfo.Frags;
            _lvlInfos[lvlNo] = lvlInfo;
		}
    }

    protected override void Awake()
    {
		// base.Awake runs only when the array is assigned, and _buttonList is only built in that
		// case.
		if(_buttons == null)
		{
			Debug.LogError("_buttons пуст");
			return;
		}
		base.Awake();
		_buttonList = _buttons.ToList();
    }

	protected override void Start()
	{
		base.Start();

		for(byte idx = 0; idx < ApplicationManager.LvlCount; ++idx)
		{
			ApplicationManager.ILvlStatistics lvlInfo = null;
			if(ApplicationManager.TryGetBestInfiniteModeTryingInfo(idx, out lvlInfo)) {
				SetLvlInfo(idx, lvlInfo);
			}
			else
			{
				LockLevel(idx);
			}
		}
	}

    private void OnEnable()
    {
        Profile.E_ChangeImmunite += ImmunitsChanged;
        ImmunitsChanged();
    }

	private void OnDisable()
	{
		Resources.UnloadUnusedAssets();
        Profile.E_ChangeImmunite -= ImmunitsChanged;
	}

    /// <summary>
    /// Left empty, so the close button runs no base WindowDialog handling; leaving the menu goes
    /// through ExitClick.
    /// </summary>
    public override void CloseButtonClick()
    {
    }

    void ImmunitsChanged()
    {
        immunitsCount.text = Profile.donateMoney.ToString();
    }

    public void SetLvlButtonPress(InfiniteModeButtonController button)
    {
        int idx = _buttonList.IndexOf(button);

        // Buttons not in the list, and locked levels, are ignored.
        if (idx == -1 || button.Locked)
        {
            return;
        }

        LvlLoadScreenInfiniteController screen = ApplicationManager.Instance.UIManager.ShowScreen<LvlLoadScreenInfiniteController>();

        // The list position doubles as the level number for the text lookups and the statistics
        // cache.
        byte lvlNo = (byte) idx;

        screen.Name = UITranslate.Translate(idx, TranslateType.levelName);
        screen.Description = UITranslate.i.currLanguage[(byte)idx, LvlState.infinite];
        Sprite sprite = null;
		if(LvlScreenConfig.TryGetScreenSprite((byte) idx, out sprite))
		{
            screen.Label = sprite;
        }
        screen.Info = _lvlInfos[lvlNo];
        screen.levelIndex = lvlNo;
    }

    public void ShopClick()
    {
        ApplicationManager.Instance.UIManager.ShowScreen<UIShop>();
    }

    public void ExitClick()
    {
        ApplicationManager.LoadStartMenu();
        IsShow = false;
    }

	[ContextMenu("test unlock")]
	public void TestUnlockAll()
	{
		for(int idx = 0; idx < _buttons.Length; ++idx)
		{
			if(_buttons[idx] == null)
			{
				continue;
			}
			// Unlocks every assigned button with the same fixed LevelInfo values, skipping empty
			// slots so their indices stay aligned with level numbers.
			SetLvlInfo((byte)idx, new LevelInfo(new System.TimeSpan(), 123, 7, LvlState.easy));
		}
	}

	[ContextMenu("test lock")]
	public void TestLockAll()
	{
		for(int idx = 0; idx < _buttons.Length; ++idx)
		{
			if(_buttons[idx] == null)
			{
				continue;
			}
			LockLevel((byte)idx);
		}
	}
}

/*
 * Runs the shop window. Each of three tabs shows one or more item groups, and a click on a group
 * item or a tab builds a ShopItem from StaticBaseInformation and fills the information panel
 * through SetInfo and ShowInformation. The chosen element is held in selected: ButtonClicked
 * spends it on an unlock, an upgrade or a conversion, and LockChanged rebuilds it whenever unlock
 * or upgrade events arrive. Event and button subscriptions are made in OnEnable and removed in
 * OnDisable. A separate convert panel lets the player pick an amount of donate money to turn into
 * energy, and a timer coroutine hides the scroll indicator once scrolling stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = System.Random;

public class UIShop : WindowDialog, ITranslatable
{
    #region Constants
    /// <summary>
    /// Base step of the convert buttons; the real step grows with the amount already chosen (see
    /// OnClickAddEnergyConverted).
    /// </summary>
    private const int valueChangeConvertedDonate = 5;
    #endregion
    #region Source
    [Tooltip("Продукты, приобритаемые за реальные деньги")]
    [Header("Source")]
    public ShopElement[] levels;
    /// <summary>
    /// Elements used as the source of otherGroup; UpdateSource overwrites their title and
    /// description with translated text.
    /// </summary>
    public ShopElement[] convert;
    public ShopElement[] freeDonateMoney;
    #endregion
    #region Components
    [Header("Components")]
    public Text immunitsCount;
    public GameObject infoPanel;
    public GameObject convertPanel;
    public GameObject mainScroll;
    #endregion

    #region information panel
    [Header("information panel")]
    public Text titleInfo;
    public Text priceInfo;
    public Text priceImmunitsinfo;
    public Text descriptionInfo;
    public Button button;
    public RawImage photoImage;

    /// <summary>
    /// Label of the info panel button, found among its children in Awake; Translate and
    /// ShowInformation switch it between the buy and convert texts.
    /// </summary>
    private Text buttonText;
    #endregion

    #region convert panel
    [Header("convert panel")]
    [SerializeField]
    private Button buttonRemoveEnergyConverted;
    [SerializeField]
    private Button buttonAddEnergyConverted;

    public Text textEnergyValue;

    /// <summary>
    /// Amount of donate money currently chosen for conversion; ConvertValueChanged keeps it between
    /// 0 and Profile.donateMoney, and ResetConvertedData sets it back to 0 after a conversion.
    /// </summary>
    private int countConvertedDotan;
    #endregion
    #region scroll panel
    [Header("scroll panel")]
    public Scrollbar scrolBar;
    #endregion

    #region item groups
    [Header("item groups")]
    public UIScrollGroup otherGroup;
    public UIWikiGroup towersGroup;
    public UIWikiGroup spellsGroup;
    public UIWikiGroup defenceGroup;

    /// <summary>
    /// Maps a tab index to the group objects shown on that tab; Awake fills it with keys 0, 1 and
    /// 2.
    /// </summary>
    private Dictionary<byte, GameObject[]> dictionaryIndexTabToContentGroups;
    #endregion

    #region window confirm
    [Header("window confirm")]
    public GameObject window;

    private Animator windowAnimator;
    #endregion

    /// <summary>
    /// Purchase task currently running, or null; SetTask replaces it, and OnPurchaseTaskOver or
    /// OnDisable ends it.
    /// </summary>
    private BasePurchaseTask shopPurchaseTask;
    /// <summary>
    /// Opens the window on a given item, using the numeric value of the content type as the tab
    /// index. The tab switch first selects that tab's first item, and the SetInfo call after it
    /// replaces that selection with the requested item, marked as not purchased.
    /// </summary>
    public void ShowContent(ContentType type, int sbi)
    {
        IsShow = true;
        ChangeActiveTab((int)type);
        SetInfo(type, sbi, false);
    }
    public override void CloseButtonClick()
    {
        base.CloseButtonClick();
    }

    [SerializeField]
    private float hideScrollInterval = 2f;

    /// <summary>
    /// Switches to tab 0 and closes the confirm window that ButtonClicked opens when the player
    /// lacks donate money.
    /// </summary>
    public void WindowConfirmBuy()
    {
        ChangeActiveTab(0);
        WindowConfirmCansel();
    }
    public void WindowConfirmCansel()
    {
        windowAnimator.SetBool("isShow", false);
    }

    #region Dialog

    private bool _showDialog;

    /// <summary>
    /// The setter stores the flag only when it differs from the current value.
    /// </summary>
    private bool ShowDialog
    {
        get { return _showDialog; }
        set
        {
            if (_showDialog == value)
                return;

            _showDialog = value;
        }
    }

    #endregion

    /// <summary>
    /// The button label and the confirm animator are cached first. The dictionary makes tab 0 show
    /// the other group together with the towers group, while tabs 1 and 2 each show a single group.
    /// </summary>
    protected override void Awake()
    {
        buttonText = button.GetComponentInChildren<Text>();
        windowAnimator = window.GetComponent<Animator>();

        base.Awake();

        dictionaryIndexTabToContentGroups = new Dictionary<byte, GameObject[]>();
        dictionaryIndexTabToContentGroups.Add((byte)0, new[] { otherGroup.gameObject, towersGroup.gameObject });
        dictionaryIndexTabToContentGroups.Add((byte)1, new[] { spellsGroup.gameObject });
        dictionaryIndexTabToContentGroups.Add((byte)2, new[] { defenceGroup.gameObject });
    }

    /// <summary>
    /// Starts at byte.MaxValue, which is not a dictionary key, so the first ChangeActiveTab hides
    /// nothing and always counts as a tab change.
    /// </summary>
    private byte currentIndexSelectedTabAsByte = byte.MaxValue;
    protected override void Start()
    {
        // Order matters here: Translate sets buyText, which ShowInformation uses, and InitSource
        // fills the groups so that ChangeActiveTab(0) can select the first tower.
        base.Start();
        Translate();
        InitSource();
        ChangeActiveTab(0);
    }

    private void SetActiveRestorePurchaseButton(bool isActive)
    {

    }

    /// <summary>
    /// Every subscription made here is removed in OnDisable. The immunity counter is refreshed at
    /// once so it is current before the first change event, and ScrollShower is started by name so
    /// that ContentScrolled can stop it.
    /// </summary>
    private void OnEnable()
    {
        buttonRemoveEnergyConverted.onClick.AddListener(OnClickRemoveEnergyConverted);
        buttonAddEnergyConverted.onClick.AddListener(OnClickAddEnergyConverted);

        OpenLockManeger.i.ChangeLockedTower += TowerLockChanged;
        OpenLockManeger.i.ChangeLockedSpell += SpellLockChanged;
        DefenderObject.UpgradeStateChanged += DefenceLockChanged;
        OpenLockManeger.BigRedButtonUnLocked += RedButtonLockChanged;
        Profile.E_ChangeImmunite += UpdateImmunitsCount;
        
        
        UpdateImmunitsCount();

        otherGroup.ItemClicked += SetInfo;
        towersGroup.ItemClicked += SetInfo;
        spellsGroup.ItemClicked += SetInfo;
        defenceGroup.ItemClicked += SetInfo;

        StartCoroutine("ScrollShower");
    }
    /// <summary>
    /// Button listeners are cleared with RemoveAllListeners, which drops every runtime listener on
    /// those buttons. The OpenLockManeger instance is checked for null before its events are
    /// unsubscribed. Any running purchase task is ended, and StopAllCoroutines halts ScrollShower
    /// and SetBarPosition.
    /// </summary>
    private void OnDisable()
    {
        buttonRemoveEnergyConverted.onClick.RemoveAllListeners();
        buttonAddEnergyConverted.onClick.RemoveAllListeners();

        DefenderObject.UpgradeStateChanged -= DefenceLockChanged;
        OpenLockManeger.BigRedButtonUnLocked -= RedButtonLockChanged;
        if (OpenLockManeger.i != null)
        {
            OpenLockManeger.i.ChangeLockedTower -= TowerLockChanged;
            OpenLockManeger.i.ChangeLockedSpell -= SpellLockChanged;
        }

        Profile.E_ChangeImmunite -= UpdateImmunitsCount;
        otherGroup.ItemClicked -= SetInfo;
        towersGroup.ItemClicked -= SetInfo;
        spellsGroup.ItemClicked -= SetInfo;
        defenceGroup.ItemClicked -= SetInfo;

        if (shopPurchaseTask != null)
        {
            shopPurchaseTask.UnInit();
            shopPurchaseTask.OnTaskEnded -= OnPurchaseTaskOver;
        }

        HintDemo.Hide();

        // In the battle scene, the battle interface is shown again whenever this window is
        // disabled.
        if (ApplicationManager.InBattleScene)
            ApplicationManager.Instance.UIManager.ShowScreen<UIBattleInterface>();

        StopAllCoroutines();
    }

    /// <summary>
    /// The previous task is detached and uninitialised before the new one is stored, so only the
    /// latest task reports to OnPurchaseTaskOver.
    /// </summary>
    private void SetTask(BasePurchaseTask task)
    {
        if (shopPurchaseTask != null)
        {
            shopPurchaseTask.OnTaskEnded -= OnPurchaseTaskOver;
            shopPurchaseTask.UnInit();
        }
        shopPurchaseTask = task;
        shopPurchaseTask.OnTaskEnded += OnPurchaseTaskOver;
        shopPurchaseTask.StartTask();
    }

    /// <summary>
    /// Runs through OnTaskEnded; it clears the task so that neither OnDisable nor SetTask finds one
    /// to end.
    /// </summary>
    private void OnPurchaseTaskOver()
    {
        shopPurchaseTask.UnInit();
        shopPurchaseTask = null;

	}

    /// <summary>
    /// Waits until the end of the frame, so the newly shown group is in place, then moves the
    /// scrollbar to value 1.
    /// </summary>
    public IEnumerator SetBarPosition()
    {
        yield return new WaitForEndOfFrame();
        scrolBar.value = 1;
    }

    public void OnClickRestorePurchase()
    {
        SetTask(new RestorePurchaseShopTask(this));
    }
    /// <summary>
    /// The step uses integer division before widening to float. Example: with 65 chosen, 65 / 30 is
    /// 2, the factor is 3, the step is 15, and the amount becomes 50; ConvertValueChanged then
    /// clamps any result below 0.
    /// </summary>
    private void OnClickRemoveEnergyConverted()
    {
        float converWithAddition = 1 + (countConvertedDotan / 30);
        countConvertedDotan -= (int)(valueChangeConvertedDonate * converWithAddition);
        ConvertValueChanged();
    }
    /// <summary>
    /// From 0 to 29 the step is 5, and from 30 to 59 it is 10. Example: at 30, 30 / 30 is 1, the
    /// factor is 2, the step is 10, and the amount becomes 40; the result is then clamped to the
    /// player's donate money.
    /// </summary>
    private void OnClickAddEnergyConverted()
    {
        float converWithAddition = 1 + (countConvertedDotan / 30);
        countConvertedDotan += (int)(valueChangeConvertedDonate * converWithAddition);
        ConvertValueChanged();
    }


    /// <summary>
    /// Each wiki group builds its views for its content type and then refreshes its lock state;
    /// otherGroup only receives the convert elements.
    /// </summary>
    private void InitSource()
    {
        towersGroup.InitSource(ContentType.Tower);
        towersGroup.LockChanged();

        spellsGroup.InitSource(ContentType.Spell);
        spellsGroup.LockChanged();

        defenceGroup.InitSource(ContentType.Defender);
        defenceGroup.LockChanged();

        otherGroup.Source = convert;
        UpdateSource();
    }

    private void OnPricesRecieved(string productId, string price, string currencyCode)
    {
       
    }

    /// <summary>
    /// Shows the current selection again; does nothing when nothing is selected.
    /// </summary>
    private void UpdatePrice()
    {
        if (selected != null)
            SetInfo(selected);
    }

    /// <summary>
    /// Every convert element gets the same translated string, entry 1 of ToFormat, as both its
    /// title and its description.
    /// </summary>
    private void UpdateSource()
    {
        for (int q = 0; q < convert.Length; q++)
        {
            convert[q].title = UITranslate.Translate(1, TranslateType.ToFormat);
            convert[q].description = UITranslate.Translate(1, TranslateType.ToFormat);
        }
    }


    /// <summary>
    /// Fills a ShopItem from tower data; the ref parameter lets a null argument be replaced by a
    /// new item that the caller then receives.
    /// </summary>
    private void LoadTower(ref ShopItem shopItem, TowerInformation tower)
    {
        if (shopItem == null)
        {
            shopItem = new ShopItem();
        }
        shopItem.type = ShopElement.ItemType.unlockTower;
        shopItem.title = tower.name;
        shopItem.description = tower.description;
        shopItem.donatPrice = tower.donatPrice;
        shopItem.image = tower.icon;
    }
    /// <summary>
    /// Same as LoadTower, but for spell data and the unlockSpell type.
    /// </summary>
    private void LoadSpell(ref ShopItem shopItem, SpellInformation spell)
    {
        if (shopItem == null)
        {
            shopItem = new ShopItem();
        }
        shopItem.type = ShopElement.ItemType.unlockSpell;
        shopItem.title = spell.name;
        shopItem.description = spell.description;
        shopItem.donatPrice = spell.donatPrice;
        shopItem.image = spell.icon;
    }

    private void RedButtonLockChanged()
    {
        LockChanged();
    }
    private void TowerLockChanged()
    {
        towersGroup.LockChanged();
        LockChanged();
    }
    private void SpellLockChanged()
    {
        spellsGroup.LockChanged();
        LockChanged();
    }
    /// <summary>
    /// Updates only the defence views of the changed system and upgrade level, then refreshes the
    /// panel.
    /// </summary>
    private void DefenceLockChanged(DefenderObject.DefendSystem defenderType, byte up)
    {
        defenceGroup.LockChanged(defenderType, up);
        LockChanged();
    }
    /// <summary>
    /// Rebuilds the info panel for the current selection after a lock event. A ShopItem of an
    /// unlock type is rebuilt from its sbi id with wasPurchased set to true, which makes the buy
    /// button non-interactable. A ShopItem of any other type is left as it is, and a plain
    /// ShopElement is shown again unchanged.
    /// </summary>
    private void LockChanged()
    {
        if (selected != null)
        {
            if (selected is ShopItem)
            {
                int id = (selected as ShopItem).sbiId;

                switch (selected.type)
                {
                    case ShopElement.ItemType.unlockTower:
                        SetInfo(ContentType.Tower, id, true);
                        break;
                    case ShopElement.ItemType.unlockSpell:
                        SetInfo(ContentType.Spell, id, true);
                        break;
                    case ShopElement.ItemType.unlockDefender:
                        SetInfo(ContentType.Defender, id, true);
                        break;
	            }
			}
			else
				SetInfo(selected);
		}
	}

    #region Info

    private void UpdateImmunitsCount()
    {
        immunitsCount.text = Profile.donateMoney.ToString();
    }

    private void SetInfo(ShopElement item)
    {
        selected = item;
        ShowInformation(item);
    }
    /// <summary>
    /// Builds a fresh ShopItem from StaticBaseInformation and makes it the selection. Any content
    /// type other than tower, spell or defender leaves item.type at its default value,
    /// levelComplete.
    /// </summary>
    private void SetInfo(ContentType type, int sbi, bool wasPurchased)
    {
        ShopItem item = new ShopItem();
        item.sbiId = sbi;
        item.wasPurchase = wasPurchased;
        switch (type)
        {
            case ContentType.Tower:
                item.type = ShopElement.ItemType.unlockTower;
                break;

            case ContentType.Spell:
                item.type = ShopElement.ItemType.unlockSpell;
                break;

            case ContentType.Defender:
                item.type = ShopElement.ItemType.unlockDefender;
                break;
        }
        IBaseInformation info = StaticBaseInformation.GetSbiInfo(type, sbi);
        item.title = info.Name;
        item.description = info.Description;
        item.donatPrice = info.DonatCost;

        selected = item;
        ShowInformation(item);
    }

    private ShopElement selected;

    /// <summary>
    /// The convert panel shows only for convertDonate, and the info panel shows otherwise. For a
    /// ShopItem, the button is disabled once the item is purchased. A positive donatPrice is shown
    /// with priceImmunitsinfo enabled, while zero or less shows Free. The preview comes from
    /// HintDemo for the item's content type, which is Tower for non-unlock types. For a
    /// convertDonate element, HintDemo is hidden, the energy text is reset and the button ends up
    /// disabled until an amount is chosen.
    /// </summary>
    private void ShowInformation(ShopElement item)
    {
        titleInfo.text = item.title;
        descriptionInfo.text = item.description;

        convertPanel.SetActive(item.type == ShopElement.ItemType.convertDonate);
        infoPanel.SetActive(!convertPanel.activeSelf);
        if (item is ShopItem)
        {
            ShopItem shopItem = item as ShopItem;
            button.interactable = !shopItem.wasPurchase;
            buttonText.text = buyText;
            if (shopItem.donatPrice>0)
            {
                priceImmunitsinfo.enabled = true;
                priceInfo.text = shopItem.donatPrice.ToString();
            }
            else
            {
                priceImmunitsinfo.enabled = false;
                priceInfo.text = "Free";
            }
            ContentType content = ContentType.Tower;
            switch (shopItem.type)
            {
                case ShopElement.ItemType.unlockTower:
                    content = ContentType.Tower;
                    break;
                case ShopElement.ItemType.unlockSpell:
                    content = ContentType.Spell;
                    break;
                case ShopElement.ItemType.unlockDefender:
                    content = ContentType.Defender;
                    break;
            }
            

            photoImage.texture = HintDemo.OutputImage;
            HintDemo.Show(content, shopItem.sbiId);           
        }
        else
        {
            if (item.type == ShopElement.ItemType.convertDonate)
            {
                HintDemo.Hide();
                button.interactable = true;
                photoImage.texture = item.photoImage;

                textEnergyValue.text = "0";
                button.interactable = false;
                buttonText.text = convertText;
            }
        }
    }

    /// <summary>
    /// Translated button texts, filled by Translate and empty until then.
    /// </summary>
    private string buyText = string.Empty;
    private string convertText = string.Empty;

    /// <summary>
    /// Spends the selection. A ShopItem that costs more than the player's donate money opens the
    /// confirm window instead. Tower and spell unlocks deduct donatPrice. A defender item is mapped
    /// from its sbi id to a defence system and upgrade level, and TryUpgrade is called for that
    /// system. levelComplete pauses the game and sets money to 0, and convertDonate converts the
    /// chosen amount and then resets it.
    /// </summary>
    public void ButtonClicked()
    {
        if (selected == null)
            return;
        FlurryManager.ShopPurchaseClick(selected.title);
        if (selected is ShopItem &&
            (selected as ShopItem).donatPrice > Profile.donateMoney)
        {
            window.SetActive(true);
            windowAnimator.SetBool("isShow", true);
        }
        else
        {
            switch (selected.type)
            {
                case ShopElement.ItemType.unlockSpell:
                    OpenLockManeger.UnlockSpell((selected as ShopItem).sbiId);
                    Profile.donateMoney -= (selected as ShopItem).donatPrice;
                    break;
                case ShopElement.ItemType.unlockTower:
                    OpenLockManeger.UnlockTower((selected as ShopItem).sbiId);
                    Profile.donateMoney -= (selected as ShopItem).donatPrice;
                    break;
                case ShopElement.ItemType.unlockDefender:
                    DefenderObject.DefendSystem type;
                    byte up;
                    StaticBaseInformation.GetDefenceTypeBySbi((selected as ShopItem).sbiId, out type, out up);
                    DefenderObject.TryUpgrade(type);
                    break;
                case ShopElement.ItemType.levelComplete:
                    PauseManager.IsPaused = true;
                    Money.i.Value = 0;
                    break;
                case ShopElement.ItemType.convertDonate:
                    Money.i.ConvertToEnergy(countConvertedDotan);
                    ResetConvertedData();
                    break;
            }
        }
    }


    /// <summary>
    /// Clamps the chosen amount to 0..donateMoney and enables the button only for a positive
    /// amount. The energy text ends up as the amount times Money.convertK, and the counter shows
    /// the donate money left afterwards. Example: with 20 chosen out of 50, the counter shows 30.
    /// </summary>
    public void ConvertValueChanged()
    {
        countConvertedDotan = Mathf.Clamp(countConvertedDotan, 0, Profile.donateMoney);
        button.interactable = countConvertedDotan > 0;
        textEnergyValue.text = countConvertedDotan.ToString();
        textEnergyValue.text = (countConvertedDotan * Money.convertK).ToString();
        immunitsCount.text = (Profile.donateMoney - countConvertedDotan).ToString();
    }

    /// <summary>
    /// Restores the counter from Profile.donateMoney, because ConvertValueChanged had shown the
    /// balance minus the pending amount.
    /// </summary>
    private void ResetConvertedData()
    {
        countConvertedDotan = 0;
        textEnergyValue.text = "0";
        UpdateImmunitsCount();
    }

    #endregion

    /// <summary>
    /// Hides the groups of the previous tab, shows those of the new tab and selects the first item
    /// of that tab's group. An index with no dictionary entry hides the old groups, shows nothing
    /// and keeps the current selection. SetBarPosition is started only while the object is active,
    /// because a coroutine cannot start on an inactive object.
    /// </summary>
    public void ChangeActiveTab(int newIndexSelectedTab)
    {
        var indexTab = (byte)newIndexSelectedTab;
        if (currentIndexSelectedTabAsByte != indexTab)
        {
            // Reported through ShopTabClick only when the tab actually changes.
            FlurryManager.ShopTabClick(indexTab);
        }

        if (gameObject.activeSelf)
            StartCoroutine(SetBarPosition());
        

        if (dictionaryIndexTabToContentGroups.ContainsKey(currentIndexSelectedTabAsByte))
        {
            foreach (var item in dictionaryIndexTabToContentGroups[currentIndexSelectedTabAsByte])
            {
                item.SetActive(false);
            }
        }

        if (dictionaryIndexTabToContentGroups.ContainsKey(indexTab))
        {
            foreach (var item in dictionaryIndexTabToContentGroups[indexTab])
            {
                item.SetActive(true);
            }
        }

        currentIndexSelectedTabAsByte = indexTab;
        switch (currentIndexSelectedTabAsByte)
        {
            case 0:
                var firstTowerParams = towersGroup.FirstItem;
                SetInfo(ContentType.Tower, firstTowerParams.sbiId, firstTowerParams.WasPurchase);
                break;

            case 1:
                var firstSpellParams = spellsGroup.FirstItem;
                SetInfo(ContentType.Spell, firstSpellParams.sbiId, firstSpellParams.WasPurchase);
                break;

            case 2:
                var firstDefenceParams = defenceGroup.FirstItem;
                SetInfo(ContentType.Defender, firstDefenceParams.sbiId, firstDefenceParams.WasPurchase);
                break;
        }
    }

    /// <summary>
    /// Caches both button texts and resets the label to the buy text.
    /// </summary>
    public void Translate()
    {
        buyText = UITranslate.Translate(0, TranslateType.ToFormat);
        convertText = UITranslate.Translate(1, TranslateType.ToFormat);
        buttonText.text = buyText;
    }

    public void ContentScrolled()
    {
        if (!mainScroll.activeSelf)
        {
            mainScroll.SetActive(true);
        }

        // Started and stopped by name, so the earlier timer is stopped and only the last scroll's
        // timer hides the bar.
        StopCoroutine("ScrollShower");
        StartCoroutine("ScrollShower");
    }


    /// <summary>
    /// Hides mainScroll once hideScrollInterval passes with no new scroll. The wait is padded by
    /// one frame's deltaTime before Time.time is compared with hideTime.
    /// </summary>
    private IEnumerator ScrollShower()
    {
        float hideTime = Time.time + hideScrollInterval;
        yield return new WaitForSeconds(hideScrollInterval+Time.deltaTime);
        if (Time.time >= hideTime)
        {
            mainScroll.SetActive(false);
        }
    } 
}

/// <summary>
/// Serialized shop entry shown in the info panel; type chooses which ButtonClicked branch runs and
/// whether ShowInformation shows the convert panel.
/// </summary>
[Serializable]
public class ShopElement
{
    public string title;
    public string description;
    public ItemType type;
    
    [Space(10)]
    public Sprite image;

    public Texture photoImage;

    public enum ItemType
    {
        levelComplete,
        unlockTower,
        unlockSpell,
        freeDonateMoney,
        convertDonate,
        unlockDefender
    }
}
/// <summary>
/// Adds a price and runtime data; SetInfo sets sbiId and wasPurchase, and they are hidden in the
/// inspector.
/// </summary>
[Serializable]
public class ShopItem : ShopElement
{
    [Header("Price")]
    public int donatPrice;

    /// <summary>
    /// Index into StaticBaseInformation for the item's content type.
    /// </summary>
    [HideInInspector] public int sbiId;
    [HideInInspector] public bool wasPurchase;
    [HideInInspector] public bool canBuy;
}

// The game's in-battle encyclopaedia window ("uiprefabs/UIWiki").
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Encyclopaedia of towers, spells, defence systems and monsters: a tab per ContentType (the tab
/// index is the type's number), each a UIWikiGroup of its items. A chosen item shows its name and
/// description, its parameters as bars (their names in the Parameters texts: monsters' first,
/// then towers', then spells'), its abilities and its preview.
/// </summary>
public class UiWiki : WindowDialog
{
    [Header("item groups")]
    public UIWikiGroup towersGroup;
    public UIWikiGroup spellsGroup;
    public UIWikiGroup defenceGroup;
    public UIWikiGroup monstersGroup;

    [Header("information panel")]
    public Text titleInfo;
    public Text descriptionInfo;
    public RawImage photoImage;
    public ParameterBarShowed[] parameters;
    public AbilityShowed[] abilities;

    private UIWikiGroup[] groups;

    private ContentType selectedType = ContentType.Monster;
    private int selectedSbi;

    protected override void Start()
    {
        base.Start();
        groups = new[] { towersGroup, spellsGroup, defenceGroup, monstersGroup };
        for (int q = 0; q < groups.Length; q++)
        {
            groups[q].InitSource((ContentType)q);
            groups[q].ItemClicked += SetInfo;
        }
        ShowNewContent(selectedType, selectedSbi);
    }

    /// <summary>
    /// Opens the tab of the item's type on that item. Called before Start, it is shown once the
    /// window starts.
    /// </summary>
    public void ShowNewContent(ContentType type, int indexInStaticBaseInformation)
    {
        selectedType = type;
        selectedSbi = indexInStaticBaseInformation;
        if (groups == null)
            return;
        ChangeActiveTab((int)type);
        SetInfo(type, indexInStaticBaseInformation, false);
    }

    public void ChangeActiveTab(int indexTab)
    {
        for (int q = 0; q < groups.Length; q++)
            groups[q].gameObject.SetActive(q == indexTab);
        if (indexTab >= 0 && indexTab < groups.Length && groups[indexTab].FirstItem != null)
            SetInfo((ContentType)indexTab, groups[indexTab].FirstItem.sbiId, false);
    }

    private void SetInfo(ContentType type, int sbi, bool wasPurchased)
    {
        IBaseInformation info = StaticBaseInformation.GetSbiInfo(type, sbi);
        if (info == null)
            return;
        titleInfo.text = info.Name;
        descriptionInfo.text = info.Description;

        foreach (ParameterBarShowed bar in parameters)
            bar.SetVisible(false);
        foreach (AbilityShowed ability in abilities)
            ability.Hide();
        switch (type)
        {
            case ContentType.Monster:
                MonsterInformation monster = (MonsterInformation)info;
                ShowParameters<MonstersParams>(0, 5, p => monster[p], p => monster[p, true]);
                break;
            case ContentType.Tower:
                TowerInformation tower = (TowerInformation)info;
                ShowParameters<TowerParams>(5, 7, p => tower[p], p => tower[p, true]);
                ShowAbilities(a => tower[a]);
                break;
            case ContentType.Spell:
                SpellInformation spell = (SpellInformation)info;
                ShowParameters<SpellParams>(12, 4, p => spell[p], p => spell[p, true]);
                ShowAbilities(a => spell[a]);
                break;
        }

        photoImage.texture = HintDemo.OutputImage;
        HintDemo.Show(type, sbi);
    }

    /// <summary>
    /// The first count values of the enum, a bar each: the name and value as its text, the
    /// value's place in its range as its size; zero values are left out.
    /// </summary>
    private void ShowParameters<T>(int firstName, int count, Func<T, float> value, Func<T, float> coefficient)
    {
        T[] all = (T[])Enum.GetValues(typeof(T));
        int bar = 0;
        for (int q = 0; q < count && bar < parameters.Length; q++)
        {
            if (value(all[q]) == 0)
                continue;
            parameters[bar].SetValue(coefficient(all[q]));
            parameters[bar].GetComponentInChildren<Text>().text = UITranslate.Translate(firstName + q, TranslateType.Parameters) + " " + value(all[q]);
            bar++;
        }
    }

    private void ShowAbilities(Func<Abilities, Ability> ability)
    {
        foreach (AbilityShowed showed in abilities)
            if (ability(showed.type).time > 0)
                showed.Show(ability(showed.type));
    }

    private void OnDisable()
    {
        HintDemo.Hide();
    }
}

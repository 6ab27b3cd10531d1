/*
 * Displays one content type as a list of WikiShowed views created from itemPrefab under this
 * transform. InitSource grows or shrinks the view list to the count from StaticBaseInformation and
 * gives each view its icon and ids. LockChanged then sets each view's Locked and WasPurchase flags
 * from the unlock and upgrade state. Clicks come back through ElementClick and are raised as
 * ItemClicked with this group's type added, and the title text is enabled and disabled together
 * with the group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIWikiGroup : MonoBehaviour
{
    public Text title;
    public GameObject itemPrefab;

    private ContentType type;

    private List<WikiShowed> items;

    /// <summary>
    /// Null when InitSource has not run or has produced no views.
    /// </summary>
    public WikiShowed FirstItem
    {
        get { return items != null && items.Count > 0 ? items[0] : null; }
    }

    public event Action<ContentType, int, bool> ItemClicked;


    #region Init
    /// <summary>
    /// Views are reused across calls; only the difference from count is created or destroyed.
    /// </summary>
    public void InitSource(ContentType _type)
    {
        if (items == null)
            items = new List<WikiShowed>();

        type = _type;

        int count = 0;
        switch (type)
        {
            case ContentType.Monster:
                count = StaticBaseInformation.instance.monsters.Count;
                break;

            case ContentType.Tower:
                count = StaticBaseInformation.instance.towers.Count;
                break;

            case ContentType.Spell:
                count = StaticBaseInformation.instance.spells.Count;
                break;

            case ContentType.Defender:
                count = StaticBaseInformation.DefenceCount;
                break;
        }

        if (count > items.Count)
        {
            for (int q = items.Count; q < count; q++)
            {
                GameObject newItem = Instantiate(itemPrefab);
                newItem.transform.SetParent(transform, false);

                items.Add(newItem.GetComponent<WikiShowed>());
                items[items.Count - 1].ItemClicked += ElementClick;
            }
        }
        if (count < items.Count)
        {
            // Excess views are destroyed and their entries removed, so the loops below reach only
            // count views.
            for (int q = count; q < items.Count; q++)
            {
                Destroy(items[q].gameObject);
            }
            items.RemoveRange(count, items.Count - count);
        }

        // Towers are listed chain by chain over the TowerType values, and each view gets its index
        // in the towers list and the previous tower's index as its parent. Example: a chain at
        // indices 4, 5 and 6 gets parents -1, 4 and 5.
        if (type == ContentType.Tower)
        {
            int index = 0;
            TowerType[] towersType = (TowerType[])Enum.GetValues(typeof(TowerType));

            foreach (TowerType t in towersType)
            {
                StaticBaseInformation.TowerInfo info = StaticBaseInformation.GetTowerInfo(t);
                int prevIndex = -1;
                foreach (TowerInformation i in info)
                {
                    int sbi = StaticBaseInformation.instance.towers.IndexOf(i);
                    items[index].SetInfo(i.icon, sbi, prevIndex);
                    prevIndex = sbi;
                    ++index;
                }
            }
        }
        if (type == ContentType.Monster)
        {
            for (int q = 0; q < items.Count; q++)
            {
                items[q].SetInfo(StaticBaseInformation.instance.monsters[q].photoSprite, q, -1);
            }
        }
        if (type == ContentType.Spell)
        {
            for (int q = 0; q < items.Count; q++)
            {
                items[q].SetInfo(StaticBaseInformation.instance.spells[q].icon, q, -1);
            }
        }

        if (type == ContentType.Defender)
        {
            for (int q = 0; q < items.Count; q++)
            {
                DefenderObject.DefendSystem defendSystem;
                byte up;
                // Each defence sbi maps to a defence system and upgrade level, which the view
                // stores for LockChanged.
                StaticBaseInformation.GetDefenceTypeBySbi(q, out defendSystem, out up);

                items[q].SetInfo(StaticBaseInformation.GetDefenceSbiInfo(q).Icon, q, defendSystem, up);
            }
        }
    }

    #endregion
    #region Lock Status

    /// <summary>
    /// Tower views with a parent stay locked until TestOnLockTowers returns true for that parent,
    /// and the same test on their own id marks them purchased. Spell views are never locked.
    /// </summary>
    public void LockChanged()
    {
        if (type == ContentType.Tower)
        {
            foreach (WikiShowed wikiShowed in items)
            {
                wikiShowed.Locked = wikiShowed.parentId != -1 && !OpenLockManeger.i.TestOnLockTowers(wikiShowed.parentId);
                wikiShowed.WasPurchase = OpenLockManeger.i.TestOnLockTowers(wikiShowed.sbiId);
            }
        }
        if (type == ContentType.Spell)
        {
            foreach (WikiShowed wikiShowed in items)
            {
                wikiShowed.Locked = false;
                wikiShowed.WasPurchase = OpenLockManeger.TestLockSpell(wikiShowed.sbiId);
            }
        }
        if (type == ContentType.Defender)
        {
            for (int q = 0; q < items.Count; q++)
            {
                // Level 0 views are never locked and count as purchased once the system has any
                // upgrade state. Higher levels are locked when there is no state, or when they are
                // more than one level above it. Example: with state 1, level 2 is open, level 3 is
                // locked, and levels 0 and 1 are purchased. With no state, WasPurchase is left
                // unchanged.
                byte? upgrade = DefenderObject.GetUpgradeState(items[q].defendType);
                if (items[q].upgrade == 0)
                {
                    items[q].Locked = false;
                    items[q].WasPurchase = upgrade != null;
                }
                else
                {
                    if (upgrade == null)
                        items[q].Locked = true;
                    else
                    {
                        items[q].Locked = upgrade.Value + 1 < items[q].upgrade;
                        items[q].WasPurchase = upgrade.Value >= items[q].upgrade;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Applies one upgrade without reading the stored state: views of dType up to level up become
    /// purchased and unlocked, the next level is unlocked, and higher levels stay as they were.
    /// Example: up 1 marks levels 0 and 1 purchased and opens level 2.
    /// </summary>
    public void LockChanged(DefenderObject.DefendSystem dType, byte up)
    {
        foreach (WikiShowed item in items)
        {
            if (item.defendType == dType)
            {
                if (item.upgrade <= up)
                {
                    item.WasPurchase = true;
                    item.Locked = false;
                }
                if (item.upgrade == up + 1)
                {
                    item.Locked = false;
                }
            }
        }
    }
    #endregion

    private void OnEnable()
    {
        if (title != null)
            title.enabled = true;
    }
    private void OnDisable()
    {
        if (title != null)
            title.enabled = false;
    }

    /// <summary>
    /// Adds this group's content type to the view's click before raising ItemClicked.
    /// </summary>
    private void ElementClick(int sbiId, bool wasPurchase)
    {
        if (ItemClicked != null)
            ItemClicked.Invoke(type, sbiId, wasPurchase);
    }
}

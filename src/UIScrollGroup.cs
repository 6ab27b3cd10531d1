/*
 * Shows an array of shop elements as a list of item views under this object and forwards their
 * clicks through ItemClicked. Setting Source grows or shrinks the item pool to match and reassigns
 * each item's element. The title is shown only while the group is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollGroup : MonoBehaviour
{
    public event Action<ShopElement> ItemClicked;
    public Text title;
    public GameObject itemPrefab;

    private List<UIItemShowed> items;

    private ShopElement[] _source;
    public ShopElement[] Source
    {
        get { return _source; }
        set
        {
            UpdateSource(value);
        }
    }

    private void UpdateSource(ShopElement[] newSource)
    {
        // The first assignment creates the pool; this sized array is replaced by newSource below.
        if (_source == null)
        {
            _source = new ShopElement[newSource.Length];
            items = new List<UIItemShowed>();
        }
        if (newSource.Length > items.Count)
        {
            for (int i = items.Count; i < newSource.Length; i++)
            {
                GameObject item = Instantiate(itemPrefab);
                item.transform.SetParent(transform, false);
                items.Add(item.GetComponent<UIItemShowed>());
                // Each new item forwards its clicks to ElementClick.
                items[items.Count - 1].ItemClicked += ElementClick;
            }
        }
        // Extra items are destroyed and dropped: with 5 items and 3 elements, items 3 and 4 are
        // destroyed and two entries removed.
        if (newSource.Length < items.Count)
        {
            for (int i = newSource.Length; i < items.Count; i++)
            {
                Destroy(items[i].gameObject);
            }
            items.RemoveRange(newSource.Length, items.Count - newSource.Length);
        }
        _source = newSource;
        for(int i = 0; i < newSource.Length; i++)
            items[i].Source = _source[i];

    }

    void OnEnable()
    {
        if (title != null)
            title.enabled = true;
    }

    void OnDisable()
    {
        if (title != null)
            title.enabled = false;
    }

    private void ElementClick(ShopElement element)
    {
        if (ItemClicked != null)
            ItemClicked(element);
    }

    public void LockChanged()
    {

    }
}

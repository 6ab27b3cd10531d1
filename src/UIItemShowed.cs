/*
 * A clickable shop tile: setting Source copies the element's title and image onto this object and
 * its Button and decides interactability, and clicks reach ItemClicked only while the button is
 * interactable. Awake must cache the button before Source or IsLocked is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIItemShowed : MonoBehaviour, IPointerClickHandler
{
    Button button;

    ShopElement _source;
    bool _isLocked;

    public event Action <ShopElement> ItemClicked;

    public ShopElement Source 
    { 
        get
        { 
            return _source;
        }
        set
        {
            _source = value;
            UpdateSource();
        }
    }

    public bool IsLocked
    {
        get
        {
            return _isLocked;
        }
        set
        {
            // Skipping equal values leaves the button untouched.
            if ( _isLocked == value )
            {
                return;
            }

            _isLocked = value;
            button.interactable = !_isLocked;
        }
    }

    void UpdateSource()
    {
        gameObject.name = Source.title;
        button.image.sprite = Source.image;
        if (Source is ShopItem)
        {
             
            // Enabled if the item was already purchased or can be bought.
            button.interactable = (Source as ShopItem).wasPurchase || (Source as ShopItem).canBuy;

        }

        // Overrides the ShopItem rule: enabled only in the battle scene.
        if(Source.type == ShopElement.ItemType.convertDonate)
            button.interactable = ApplicationManager.InBattleScene;
    }

    void Awake()
    {
        button = GetComponent<Button>();
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        // Locked or disabled tiles ignore clicks.
        if(!button.interactable)
            return;

        if( ItemClicked != null )
        {
            ItemClicked(Source);
        }
    }
}

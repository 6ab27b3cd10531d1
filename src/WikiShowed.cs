/*
 * Holds one clickable item's ids, defend type and upgrade level, and reports clicks through
 * ItemClicked with its id and purchase flag. The Locked property turns off the button and shows a
 * lock image. Awake caches the Button, so it must run before SetInfo or Locked is used.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class WikiShowed : MonoBehaviour, IPointerClickHandler
{
    public int sbiId { get; private set; }
    public int parentId { get; private set; }
    public DefenderObject.DefendSystem defendType { get; private set; }
    public byte upgrade { get; private set; }

    [SerializeField]
    private Image lockImage;
    private Button button;
    private bool _locked;
    public bool Locked
    {
        get { return _locked; }
        set
        {
            // Equal values are skipped, so setting false while the field is still at its initial
            // false leaves the button and lock image untouched.
            if (_locked == value) return;
            _locked = value;
            button.interactable = !_locked;
            lockImage.enabled = _locked;
        }
    }

    private bool _buyed;
    public bool WasPurchase
    {
        get { return _buyed; }
        set { _buyed = value; }
    }

    public void SetInfo(Sprite _image, int _sbiId, int _parentId = -1)
    {
        button.image.sprite = _image;
        sbiId = _sbiId;
        parentId = _parentId;
        WasPurchase = false;
    }

    public void SetInfo (Sprite _image, int _sbiId, DefenderObject.DefendSystem _defendType, byte _upgrade)
    {
        button.image.sprite = _image;
        sbiId = _sbiId;
        // This is the same -1 the other overload uses by default.
        parentId = -1;
        defendType = _defendType;
        upgrade = _upgrade;
        WasPurchase = false;
    }

    void Awake ()
    {
        button = GetComponent<Button>();
    }

    public event System.Action<int, bool> ItemClicked;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Locked items raise no event because their button is not interactable.
        if (!button.interactable) return;
        if (ItemClicked != null) ItemClicked(sbiId, WasPurchase);
    }
}

// The game's text target written by RandomText.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text on screen: writes through to the UI Text on the same object when there is one.
/// </summary>
public class I_GUI_Text : MonoBehaviour
{
    private string _text;

    public string text
    {
        get
        {
            Text uiText = GetComponent<Text>();
            return uiText != null ? uiText.text : _text;
        }
        set
        {
            _text = value;
            Text uiText = GetComponent<Text>();
            if (uiText != null)
                uiText.text = value;
        }
    }
}

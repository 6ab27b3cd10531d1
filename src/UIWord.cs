using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс для перевода
/// </summary>
public class UIWord : Translatable
{
    /// <summary>
    /// id перевода из масива
    /// </summary>
    public int id;
    /// <summary>
    /// тип группы перевода
    /// </summary>
    public TranslateType group = TranslateType.Others;

    /// <summary>
    /// Translates on Start as well as on the event, so the text is right even before the first
    /// language change.
    /// </summary>
    void Start()
    {
        Translate();
    }

    public void SetText(string text)
    {
        // Looks the component up on every call; without a Text it only logs a warning.
        Text t = GetComponent<Text>();

        if (t != null)
            t.text = text;
        else
            Debug.LogWarning("не найден компонент text " + gameObject.name);
    }

    /// <summary>
    /// получение перевода
    /// </summary>
    public override void Translate()
    {
        SetText(UITranslate.Translate(id, group));
    }
}

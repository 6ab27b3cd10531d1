using UnityEngine;

/// <summary>
/// базовый класс для объектов с переводом
/// </summary>
public class Translatable : MonoBehaviour, ITranslatable
{
    /// <summary>
    /// Subscribes to the static language event; without the OnDestroy unsubscribe, a destroyed
    /// object would stay referenced and be called after destruction.
    /// </summary>
    protected virtual void Awake()
    {
        UITranslate.LanguageChanged += Translate;
    }

    protected virtual void OnDestroy()
    {
        UITranslate.LanguageChanged -= Translate;
    }
    /// <summary>
    /// событие смена языка
    /// </summary>
    public virtual void Translate()
    {
        // The element data is translated first so that ToTargetText writes already updated values.
        TranslateElement();
        ToTargetText();
    }

    /// <summary>
    /// действия с переменными компонентта для перевода
    /// </summary>
    protected virtual void TranslateElement() { }
    /// <summary>
    /// В компонентах где требуется записывать перевод в текст-объект
    /// </summary>
    protected virtual void ToTargetText() { }
}

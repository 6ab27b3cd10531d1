using UnityEngine;
using System;

/// <summary>
/// класс переведимый текстовой обект
/// </summary>
[Serializable]
public class TranslatableElement
{
    /// <summary>
    /// имя обьекта для перевода
    /// </summary>
    [SerializeField]
    private string name;
    /// <summary>
    /// id в масиве перевода
    /// </summary>
    [SerializeField]
    private int id;
    /// <summary>
    /// переводимый текст
    /// </summary>
    public string text;
    /// <summary>
    /// тип перевода
    /// </summary>
    [SerializeField]
    private TranslateType group = TranslateType.Others;

    /// <summary>
    /// перевод с полученным id
    /// </summary>
    public virtual void Translate()
    {
        // Overwrites text on every language change; it is not written to any UI object from here.
        text = UITranslate.Translate(id, group);
    }
}

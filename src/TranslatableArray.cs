/*
 * Translates each serialized TranslatableElement in order when the inherited Translate step runs
 * TranslateElement; an unassigned array throws here.
 */
using UnityEngine;


    /// <summary>
    /// класс для описания масива переводимых параметров
    /// </summary>
    public class TranslatableArray : Translatable
    {
        [SerializeField]
        protected TranslatableElement[] translatableElements;

        protected override void TranslateElement()
        {
            base.TranslateElement();

            for (int i = 0; i < translatableElements.Length; i++)
            {
                translatableElements[i].Translate();
            }
        }
    }

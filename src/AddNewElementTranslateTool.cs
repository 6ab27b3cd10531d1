#if(UNITY_EDITOR)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;
/// <summary>
/// Не модифицировать
/// Tools для добавления новой записи для перевода
/// </summary>
public class AddNewElementTranslateTool : MonoBehaviour
{
	public UITranslate translate;
	public TranslateType translateType;

	public string Russian = string.Empty, German, French, English = string.Empty,
		Portushalsky, Chinese, Japanese, Korean,Spanish;
	private Dictionary<Language, string> dictLangToValue;

	public void Init()
	{
		#region fill dictionary
		dictLangToValue = new Dictionary<Language, string>();
		dictLangToValue.Add(Language.Russian, Russian);
		dictLangToValue.Add(Language.Chinese, Chinese);
		dictLangToValue.Add(Language.English, English);
		dictLangToValue.Add(Language.French, French);
		dictLangToValue.Add(Language.German, German);
		dictLangToValue.Add(Language.Japanese, Japanese);
		dictLangToValue.Add(Language.Korean, Korean);
		dictLangToValue.Add(Language.Portushalsky, Portushalsky);
        dictLangToValue.Add(Language.Spanish, Spanish);
		#endregion

	}

	[ContextMenu("Add")]
	void AddNewTranslatableText()
	{
		Init();
        
		Language[] launguages = Enum.GetValues(typeof(Language)).Cast<Language>().ToArray();

		for (int i = 0; i < launguages.Length; i++)
		{
			DataLanguage data = translate.dataLanguage.First(a => a.language == launguages[i]);
			string[] groupData = data[translateType];
			
			List<string> list = groupData.ToList();
			list.Add(dictLangToValue[launguages[i]]);

			data.SetGroupByType(translateType, list.ToArray());
		}
	}
}
#endif

using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each code names one object of strings in Resources/Languages.json.
/// </summary>
public enum LanguageCode
{
	EN
}

/// <summary>
/// The game's strings in the current language, read from Resources/Languages.json with
/// JSON.ParseJSON. The first language is the system's, when LocalizationSettings asks for it and
/// there are strings for it, or else its default.
/// </summary>
public static class Language
{
	private static Hashtable strings;

	/// <summary>
	/// A key with no string in the current language gives the key itself.
	/// </summary>
	public static string Get(string key)
	{
		if (strings == null)
		{
			SwitchLanguage(GetStartLanguage());
		}
		return strings[key] as string ?? key;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		Hashtable languages = JSON.ParseJSON(Resources.Load<TextAsset>("Languages").text.Trim());
		strings = languages[code.ToString()] as Hashtable ?? new Hashtable();
	}

	private static LanguageCode GetStartLanguage()
	{
		LocalizationSettings settings = ScriptableObject.CreateInstance<LocalizationSettings>();
		string systemCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
		if (settings.useSystemLanguagePerDefault && Enum.IsDefined(typeof(LanguageCode), systemCode))
		{
			return LocalizationSettings.GetLanguageEnum(systemCode);
		}
		return LocalizationSettings.GetLanguageEnum(settings.defaultLangCode);
	}
}

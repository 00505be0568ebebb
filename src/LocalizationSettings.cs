/*
 * Stores localisation options as an asset and maps a language code string to the LanguageCode
 * enum.
 */
using System;
using UnityEngine;


[Serializable]
public class LocalizationSettings : ScriptableObject
    {
        public string[] sheetTitles;
        public bool useSystemLanguagePerDefault = true;
        public string defaultLangCode = "EN";

        public static LanguageCode GetLanguageEnum(string langCode)
        {
            langCode = langCode.ToUpper();
            // Matches the upper-cased code against each enum member's name; an unknown code is
            // logged as an error and falls back to EN.
            foreach (LanguageCode value in Enum.GetValues(typeof(LanguageCode)))
            {
                if ("" + value == langCode)
                    return value;
            }

            // Default value
            Debug.LogError("ERORR: There is no language: [" + langCode + "]");
            return LanguageCode.EN;
        }
    }

/*
 * Maps Revit languages to several code schemes, falling back to English when a language is
 * unknown. convertLanguage turns a language name into a short lowercase culture code.
 * LanguageCodeString turns a LanguageType into a full culture name, and convertLanguageTypeToXXX
 * turns it into a three-letter code. GetCategories builds a lookup from built-in category ids to
 * their localized labels.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace UserInterfaceUtility.Framework.Locale
{
    public static class LocaleHelper
    {
        public static string convertLanguage(string language)
        {
            // Matching is exact and case-sensitive on names such as "German". Every other string,
            // including "English_USA", "Hungarian" and null, falls to the default "en".
            switch (language)
            {
                case "German":
                    return "de";
                case "Spanish":
                    return "es";
                case "French":
                    return "fr";
                case "Italian":
                    return "it";
                case "Chinese_Simplified":
                        return  "zh-hans";
                case "Chinese_Traditional":
                        return  "zh-hant";
                case "Japanese":
                        return  "ja";
                case "Korean":
                        return  "ko";
                case "Russian":
                        return  "ru";
                case "Czech":
                        return  "cs";
                case "Polish":
                        return  "pl";
                case "Brazilian_Portuguese":
                        return  "pt-br";
                case "English_GB":
                        return  "en-gb";
                default:
                        return  "en";
            }
        }
        public static string LanguageCodeString(this LanguageType language)
        {
            // A LanguageType absent from the map returns the English_USA entry. For example,
            // German gives "de-DE", and an unmapped value gives "en-US".
            return LanguageCodeMap.TryGetValue(language,out string locale)? locale: LanguageCodeMap[LanguageType.English_USA];
        }

        /// <summary>
        /// This map alone decides which languages LanguageCodeString supports; a duplicate key
        /// would make the initializer throw the first time the class is used.
        /// </summary>
        private static Dictionary<LanguageType, string> LanguageCodeMap = new()
        {
          {LanguageType.English_USA, "en-US"},
          {LanguageType.English_GB, "en-GB" },
          {LanguageType.German, "de-DE" },
          {LanguageType.French, "fr-FR"},
          {LanguageType.Polish, "pl-PL" },
          {LanguageType.Italian, "it-IT" },
          {LanguageType.Spanish, "es-ES"},
          {LanguageType.Brazilian_Portuguese, "pt-BR" },
          {LanguageType.Russian, "ru-RU" },
          {LanguageType.Czech, "cs-CZ"},
          {LanguageType.Japanese, "ja-JP" },
          {LanguageType.Chinese_Simplified, "zh-CN"},
          {LanguageType.Chinese_Traditional, "zh-TW" },
          {LanguageType.Korean, "ko-KR"},
          {LanguageType.Hungarian, "hu-HU"},
          {LanguageType.Dutch, "nl-NL"}
        };

        /// <summary>
        /// Languages missing from this map get "ENU" from convertLanguageTypeToXXX.
        /// </summary>
        private static Dictionary<LanguageType, string> m_langType2XXX = new()
        {
          {LanguageType.Chinese_Simplified, "CHS" },
          {LanguageType.Chinese_Traditional, "CHT" },
          {LanguageType.Czech, "CSY" },
          {LanguageType.German, "DEU" },
          {LanguageType.English_USA, "ENU" },
          {LanguageType.Spanish, "ESP" },
          {LanguageType.French, "FRA" },
          {LanguageType.Hungarian, "HUN" },
          {LanguageType.Italian, "ITA" },
          {LanguageType.Japanese, "JPN" },
          {LanguageType.Korean, "KOR" },
          {LanguageType.Polish, "PLK" },
          {LanguageType.Brazilian_Portuguese, "PTB" },
          {LanguageType.Russian, "RUS" },
          {LanguageType.Dutch, "NLD" },
          {LanguageType.English_GB, "ENG"}
        };
        public static string convertLanguageTypeToXXX(LanguageType languageType)
        {
            // For example, LanguageType.German yields "DEU", and any value not in the map yields
            // "ENU".
            if (!m_langType2XXX.TryGetValue(languageType, out string val))
                val = "ENU";

            return val;
        }
        public static Dictionary<string, string> GetCategories()
        {
          // Enumerates every BuiltInCategory value and drops those Revit reports as invalid or
          // whose label lookup throws. The result is keyed by the enum's integer value as a
          // string, so a value of -5 would become the key "-5".
          return Enum.GetValues(typeof(BuiltInCategory))
            .Cast<BuiltInCategory>()
            .Select(cat =>
            {
              // The nullable pair lets invalid or failed categories pass through as null, and the
              // Where below filters them out.
              if (!Category.IsBuiltInCategoryValid(cat)) return (KeyValuePair<BuiltInCategory, string>?)null;
              try
              {
                string label = LabelUtils.GetLabelFor(cat);
                return new KeyValuePair<BuiltInCategory, string>(cat, label);
              }
              catch
              {
                // Any exception from the label lookup simply removes that category from the
                // result.
                return null;
              }
            })
            .Where(e => e != null)
            .Select(e => e.Value)
            .ToDictionary(e => ((int)e.Key).ToString(), e => e.Value);
        }
    }
}

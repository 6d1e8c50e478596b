/*
 * Static localization store for the whole game. Init reads the language list once, falls back to
 * the default language when the requested one is absent, then has LoadLanguage fill Translations
 * from that language's file. Files are read through the IDataLoader given to Init and cached per
 * language code, so Init must run before any lookup that reaches a file. Translate and the
 * out-parameter TryTranslate look up Translations first and, outside the default language, copy a
 * missing entry in from the default file; the other lookups never modify Translations.
 */
using System.Collections.Generic;
using System.Linq;
using Orx.Core.GameData;
using Orx.Core.Utils;
using UnityEngine;

namespace Orx.Core.LocalizationData
{
    public static class LocalizationDataManager
    {
        /// <summary>
        /// Parsed files by language code; entries are never removed, so each file is loaded at most
        /// once per run.
        /// </summary>
        private static readonly Dictionary<string, LocalizationModel> _cachedLocalizations = new Dictionary<string, LocalizationModel>();
        private const string TranslationMissingText = "TBC";
        public const string DefaultLanguage = "en";
        
        public static readonly Dictionary<string, LanguageModel> Languages = new Dictionary<string, LanguageModel>();
        /// <summary>
        /// Active key-to-text table, rebuilt by LoadLanguage and extended by the default-language
        /// fallback.
        /// </summary>
        public static Dictionary<string, string> Translations { get; } = new Dictionary<string, string>();

        public static bool IsLoaded { get; private set; }
        
        private static IDataLoader _dataLoader;
        private static string _languageCode;
        public static void Init(IDataLoader dataLoader, string language)
        {
            // The loader is replaced on every call, but the language data below loads only on the
            // first call.
            _dataLoader = dataLoader;
            if (IsLoaded) return;
            IsLoaded = true;
            var data = _dataLoader.LoadAll<LocalizationDataContainer>("LocalizationData");
            foreach (var languageModel in data.Languages)
            {
                // Dictionary.Add throws on a repeated language code.
                Languages.Add(languageModel.Code, languageModel);
            }

            // A missing default language is only logged; the requested language is still tried.
            if (!Languages.ContainsKey(DefaultLanguage))
            {
                Debug.LogError("LocalizationDataManager: Default language en is not found!");
            }
            if (!Languages.ContainsKey(language))
            {
                Debug.LogError("LocalizationDataManager: Language " + language + " is not found!");
                // This fallback happens even when the default language was reported missing above.
                language = DefaultLanguage;
            }
            LoadLanguage(language);
        }
        public static string Translate(string key)
        {
            if (key == null)
            {
                Debug.LogError("Translation key is NULL");
                return TranslationMissingText;
            }

            string translation;
            try
            {
                // A missing key throws KeyNotFoundException, handled below.
                translation = Translations[key];
            }
            catch (KeyNotFoundException)
            {
                Debug.LogWarning("Translation for '" + key.TrimEnd('\n') + "' is missing in '" + _languageCode + "'");
                // In a non-default language the default file is searched, and a hit is stored in
                // Translations so the next call finds it directly; otherwise the key itself is
                // returned.
                if (_languageCode == DefaultLanguage || !TryLoadMissingTranslate(DefaultLanguage, key, out translation))
                {
                    translation = key;
                }
            }

            return translation;
        }

        /// <summary>
        /// Same fallback as Translate, but it reports whether text was found: false with the marker
        /// for a null key, and false with the key itself when neither file has it.
        /// </summary>
        public static bool TryTranslate(string key, out string translation)
        {
            if (key == null)
            {
                translation = TranslationMissingText;
                return false;
            }

            if (Translations.TryGetValue(key, out translation))
            {
                return true;
            }

            Debug.LogWarning("LocalizationDataManager - TryTranslate: Translation for '" + key.TrimEnd('\n') + "' is missing in '" + _languageCode + "'");
            if (_languageCode != DefaultLanguage && TryLoadMissingTranslate(DefaultLanguage, key, out translation))
            {
                return true;
            }
            
            translation = key;
            return false;
        }

        /// <summary>
        /// Quiet lookup in the active language only: no log and no fallback, returning the key
        /// itself on a miss and an empty string for null.
        /// </summary>
        public static string TryTranslate(string key)
        {
            if (key == null) return string.Empty;
            var translation = key;
            try
            {
                translation = Translations[key];
            }
            catch (KeyNotFoundException)
            {
            }
            return translation;
        }

        /// <summary>
        /// When English is active this reads Translations directly; otherwise it searches the
        /// cached English file. A missing key returns the missing-text marker.
        /// </summary>
        public static string TranslateToEnglish(string key)
        {
            if (key == null)
            {
                Debug.LogError("Translation key is NULL");
                return TranslationMissingText;
            }
            string translation;
            if (_languageCode == DefaultLanguage)
            {
                if (!Translations.TryGetValue(key, out translation)) translation = TranslationMissingText;
            }
            else
            {
                var translationData = GetLocalizationWithCache(DefaultLanguage);
                // Linear search of the cached file on every call; the result is not added to
                // Translations.
                var translationModel = translationData.Translations.FirstOrDefault(x => x.Key == key);
                if (translationModel != null)
                {
                    translation = translationModel.Value;
                }
                else
                {
                    Debug.LogWarning("Translation for '" + key.TrimEnd('\n') + "' is missing in '" + DefaultLanguage + "'");
                    translation = TranslationMissingText;
                }
            }

            return translation;
        }

        private static bool TryLoadMissingTranslate(string languageCode, string key, out string translation)
        {
            var translationData = GetLocalizationWithCache(languageCode);
            var translationModel = translationData.Translations.FirstOrDefault(x => x.Key == key);
            if (translationModel != null)
            {
                // The key is absent here because the caller's lookup just failed, so Add cannot
                // collide. The value is stored as found in the file, without the trailing-newline
                // trim LoadLanguage applies.
                Translations.Add(key, translationModel.Value);
                translation = translationModel.Value;
                return true;
            }

            translation = key;
            return false;
        }

        private static LocalizationModel GetLocalizationWithCache(string languageCode)
        {
            if (!_cachedLocalizations.TryGetValue(languageCode, out var data))
            {
                data = _dataLoader.LoadFromDirectory<LocalizationModel>(languageCode, "LocalizationData/Localizations");
                _cachedLocalizations.Add(languageCode, data);
            }
            return data;
        }
        
        public static void LoadLanguage(string languageCode)
        {
            // Reloading the active language does nothing, so fallback entries added since the last
            // load are kept.
            if (_languageCode == languageCode) return;
            _languageCode = languageCode;
            var data = GetLocalizationWithCache(languageCode);
            // Clearing also drops fallback entries copied in from the default file.
            Translations.Clear();
            foreach (var translation in data.Translations)
            {
                // Entries with a null or empty key, a repeated key (the first one wins) or a null
                // value are logged and skipped; kept values lose trailing newlines.
                if (string.IsNullOrEmpty(translation.Key))
                {
                    Debug.Log("Translation key is " + (translation.Key == null ? "NULL" : "EMPTY") + " in '" + _languageCode + "'");
                }
                else if (Translations.ContainsKey(translation.Key))
                {
                    Debug.Log("Translation with key '" + translation.Key + "' is duplicate in '" + _languageCode +
                                  "'");
                }
                else if (translation.Value == null)
                {
                    Debug.Log("Translation with key '" + translation.Key + "' is MISSING Value!");
                }
                else
                {
                    Translations.Add(translation.Key, translation.Value.TrimEnd('\n'));
                }
            }

            // Runs after Translations is rebuilt, so that GameDataManager, when an instance
            // exists, resets its localization cache against the new language.
            GameDataManager.Instance?.ResetLocalizationCache();
        }
        /// <summary>
        /// Index and code lookups both follow the enumeration order of Languages, so they agree
        /// with each other; an unknown code gives -1.
        /// </summary>
        public static int GetIndexByLanguageCode(string code)
        {
            return Languages.Keys.ToList().IndexOf(code);
        }

        public static string GetLanguageCode(int index)
        {
            // An index outside the list throws ArgumentOutOfRangeException.
            return Languages.ToList().ElementAt(index).Key;
        }
        public static class Keys
        {
            public const string ExhaustCardDescription = "Exhaust_card_description";
            public const string DeckCards = "Deck_cards";
            public const string DiscardedCards = "Discarded_cards";
            public const string AllCards = "All_cards";
            public const string OrxCards = "Orx_cards";
            public const string PlayedOrxCards = "Orx_cards_played";
        }
    }
}

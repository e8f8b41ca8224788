/*
 * Loads the UI strings for the user's saved language from an embedded JSON resource, and fills the
 * display text of words and categories from their per-language columns. The language is read once,
 * in the constructor, so the strings stay fixed for the object's lifetime. Localizing a word or
 * category records the language on that item and returns the same instance after changing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.ViewModels;
using Newtonsoft.Json;

namespace EnglishVocabulary.Core.Services
{
    public class Localizer : ILocalizer
    {
        private readonly Dictionary<string, string> _dictionary;

        public Localizer()
        {
            var userSettingsViewModel = new UserSettingsViewModel();

            // Only the primary part of the tag is used, so a primary part "DE" gives the resource
            // name "EnglishVocabulary.Core.Localizations.LocalizationDE.json".
            string resourcesPath = "EnglishVocabulary.Core.Localizations.Localization" + userSettingsViewModel.Lang.Primary + ".json";

            var assembly = typeof(Localizer).GetTypeInfo().Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(resourcesPath))
            {
                // When the resource is missing, the stream is null and is turned into an
                // InvalidOperationException.
                using (StreamReader reader = new StreamReader(stream ?? throw new InvalidOperationException()))
                {
                    var json = reader.ReadToEnd();
                    var resources = JsonConvert.DeserializeObject<LocalizationResources>(json);
                    // Duplicate ids in the file make ToDictionary throw.
                    _dictionary = resources.Strings.ToDictionary(str => str.Id, str => str.Text);
                }
            }
        }

        /// <summary>
        /// An unknown id returns an empty string instead of throwing.
        /// </summary>
        public string GetString(string id)
        {
            if (_dictionary.ContainsKey(id))
                return _dictionary[id];
            return string.Empty;
        }

        public Word Localize(Word word, Language language)
        {
            if (word.Language == language) return word;

            word.Language = language;

            // For a non-English language, the word gets the lowercased English text as
            // OriginalText and the lowercased target column as TranslatedText. For English, only
            // OriginalText is set.
            if (language.Primary != "EN")
            {
                word.OriginalText = GetText("EN", word, true);
                word.TranslatedText = GetText(language.Primary, word, true);
            }
            else
            {
                word.OriginalText = GetText(language.Primary, word, true);
            }

            // Every language column except EN is blanked on this instance, so only EN keeps its
            // text.
            ClearRedundantTranslations(word);

            return word;
        }

        public Category Localize(Category category, Language language)
        {
            if (category.Language == language) return category;
            category.Language = language;

            if (language.Primary != "EN")
            {
                var originalText = GetText("EN", category);
                var translatedText = GetText(language.Primary, category);
                // Categories keep their original case and put both texts into Name, for example
                // "Animals (Tiere)".
                category.Name = originalText + " (" + translatedText + ")";
            }
            else
            {
                category.Name = GetText(language.Primary, category);
            }

            return category;
        }

        /// <summary>
        /// Reads the property named by the language code through reflection, so lang must match one
        /// of the item's column names. A null column value gives null.
        /// </summary>
        private string GetText<T>(string lang, T item, bool toLower=false)
        {
            PropertyInfo property = typeof(T).GetProperty(lang);
            var text = property.GetValue(item);
            if (text == null) return null;

            if (toLower)
                return text.ToString().ToLower();

            return text.ToString();
        }

        private void ClearRedundantTranslations(Word word)
        {
            word.BN = string.Empty;
            word.DE = string.Empty;
            word.ES = string.Empty;
            word.FR = string.Empty;
            word.HI = string.Empty;
            word.ID = string.Empty;
            word.IT = string.Empty;
            word.PT = string.Empty;
            word.RU = string.Empty;
            word.VI = string.Empty;
            word.ZH = string.Empty;
        }
    }
}

/*
 * Splits a language tag at its dash into a primary and a secondary part, and compares two tags by
 * value through Equals.
 */
using System.Linq;

namespace EnglishVocabulary.Core.Models
{
    public class Language
    {
        public Language(string fullLang)
        {
            InitLanguages(fullLang);
        }

        public string Full { get; private set; }
        public string Primary { get; private set; }
        public string Secondary { get; private set; }

        /// <summary>
        /// A null or empty tag is empty, and its Primary and Secondary stay null.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(Full);
        /// <summary>
        /// Any primary part other than exactly "EN" counts as having a translation, including null
        /// for an empty tag.
        /// </summary>
        public bool HasTranslation => Primary != "EN";

        public override bool Equals(object obj)
        {
            if (!(obj is Language lang)) return false;
            return lang.Full == Full && lang.Primary == Primary && lang.Secondary == Secondary;
        }

        public override int GetHashCode()
        {
            // Primary and Secondary are null for an empty tag, and Secondary is null without a
            // dash; a null part counts as 0.
            return (Full?.GetHashCode() ?? 0) ^ (Primary?.GetHashCode() ?? 0) ^ (Secondary?.GetHashCode() ?? 0);
        }

        private void InitLanguages(string fullLang)
        {
            Full = fullLang;

            if (IsEmpty)
                return;

            // For "PT-BR" this gives Primary "PT" and Secondary "BR", and any parts after a second
            // dash are dropped.
            string[] splittedLangs = fullLang.Split('-');
            Primary = splittedLangs[0];

            if (splittedLangs.Count() > 1)
                Secondary = splittedLangs[1];
        }
    }
}

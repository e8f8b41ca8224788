/*
 * Maps a vocabulary word row in SQLite, with one text column per language code and a category key.
 * Localizer fills the ignored OriginalText and TranslatedText, and Text and ImageUrl are derived
 * from them on read.
 */
using SQLite;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.Models
{
    public class Word
    {
        private string _imageUrl;

        [PrimaryKey, AutoIncrement]
        public int WordId { get; set; }
        /// <summary>
        /// OriginalText "cat" with TranslatedText "gato" gives "cat (gato)". When TranslatedText is
        /// null or empty, only the original text is returned.
        /// </summary>
        public string Text {
            get
            {
                if (string.IsNullOrEmpty(TranslatedText))
                    return OriginalText;

                return OriginalText + " (" + TranslatedText + ")";
            }
        }
        [Ignore]
        public Language Language { get; set; }
        [Ignore]
        public string OriginalText { get; set; }
        [Ignore]
        public string TranslatedText { get; set; }
        public string EN { get; set; }
        public string RU { get; set; }
        public string ES { get; set; }
        public string HI { get; set; }
        public string PT { get; set; }
        public string ID { get; set; }
        public string DE { get; set; }
        public string BN { get; set; }
        public string FR { get; set; }
        public string IT { get; set; }
        public string VI { get; set; }
        public string ZH { get; set; }
        /// <summary>
        /// The name is built from OriginalText on the first read and cached in _imageUrl, so
        /// OriginalText must be set before that read. A value set explicitly is returned instead.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_imageUrl))
                {
                    // The image name comes from the English text, so it is the same in every
                    // language.
                    string firstWord = OriginalText;
                    firstWord = firstWord.ToLower();

                    // For example "T-shirt (short)" is lowercased and becomes "t_shirt__short_",
                    // giving "t_shirt__short_.jpeg".
                    firstWord = firstWord
                    .Replace(" ", "_")
                    .Replace("(", "_")
                    .Replace(")", "_")
                    .Replace("/", "_")
                    .Replace(@"\", "_")
                    .Replace("-", "_");

                    _imageUrl = firstWord + ".jpeg";
                }

                return _imageUrl;
            }
            set { _imageUrl = value; }
        }
        public int CategoryId { get; set; }
    }
}

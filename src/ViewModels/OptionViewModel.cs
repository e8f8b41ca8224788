/*
 * Bindable answer option that pairs a localized word with its category. Its state and display text
 * raise change notifications through SetProperty, and it can pronounce the word's English text.
 * BuildWordGameEngine uses it as the correct option of each step.
 */
using System.Linq;
using System.Threading.Tasks;
using EnglishVocabulary.Core.Models;
using Xamarin.Essentials;

namespace EnglishVocabulary.Core.ViewModels
{
    public class OptionViewModel : NotifiedModel
    {
        private WordState _state;
        private string _optionText;
        
        public OptionViewModel()
        {

        }

        public Word Word { get; set; }

        public Category Category { get; set; }

        /// <summary>
        /// Reads Word, so Word must be set before this is bound.
        /// </summary>
        public bool HasTranslation =>
            !string.IsNullOrEmpty(Word.TranslatedText);

        public WordState State
        {
            get => _state;
            set => SetProperty(ref _state, value);
        }

        public string OptionText
        {
            get => _optionText;
            set => SetProperty(ref _optionText, value);
        }

        public async Task Speak()
        {
            // Any failure in listing locales or speaking is swallowed, so an await on Speak
            // completes normally.
            try
            {
                var locales = await TextToSpeech.GetLocalesAsync();
                // Takes the first locale whose language is "en", ignoring case; if none matches,
                // Locale stays null.
                var localeEn = locales.FirstOrDefault(l => l.Language.ToLower() == "en");
                var options = new SpeechOptions
                {
                    Locale = localeEn
                };
                // Speaks the English text Word.EN, not the localized OriginalText.
                await TextToSpeech.SpeakAsync(Word.EN, options);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shallow copy: Word and Category are references shared with the original, while State and
        /// OptionText are copied values.
        /// </summary>
        internal OptionViewModel Clone()
        {
            return new OptionViewModel
            {
                Word = this.Word,
                Category = this.Category,
                State = this.State,
                OptionText = this.OptionText,
            };
        }
    }
}

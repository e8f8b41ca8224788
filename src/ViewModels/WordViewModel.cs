/*
 * Bindable word row with its category, a picture show/hide toggle that starts expanded, and a
 * command that speaks the English word.
 */
using System.Threading.Tasks;
using EnglishVocabulary.Core.Models;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Essentials;

namespace EnglishVocabulary.Core.ViewModels
{
    public class WordViewModel : NotifiedModel
    {
        private bool _isExpanded = true;

        public WordViewModel()
        {
            ShowHidePictureCommand = new Command(() => ShowHidePicture());
            // The async lambda is not awaited by Command; Speak catches its own errors.
            SpeakCommand = new Command(async () => await Speak());
        }

        public Word Word { get; set; }

        public Category Category { get; set; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        /// <summary>
        /// Reads Word, so Word must be set before this is bound.
        /// </summary>
        public bool HasTranslation =>
            !string.IsNullOrEmpty(Word.TranslatedText);

        public Command ShowHidePictureCommand { get; set; }  

        public Command SpeakCommand { get; set; }

        private void ShowHidePicture()
        {
            // Goes through the IsExpanded setter, so bound views are notified of the toggle.
            IsExpanded = !IsExpanded;
        }

        /// <summary>
        /// Picks the first "en" locale, ignoring case, and speaks Word.EN. Any failure is
        /// swallowed, so the command never faults.
        /// </summary>
        private async Task Speak()
        {
            try
            {
                var locales = await TextToSpeech.GetLocalesAsync();
                var localeEn = locales.FirstOrDefault(l => l.Language.ToLower() == "en");
                var options = new SpeechOptions
                {
                    Locale = localeEn
                };
                await TextToSpeech.SpeakAsync(Word.EN, options);
            }
            catch
            {
            }
        }
    }
}

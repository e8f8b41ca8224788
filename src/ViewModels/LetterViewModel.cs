/*
 * One letter tile for word building. The text is stored as given but always read in upper case,
 * and IsEmpty is true for null or empty text.
 */
namespace EnglishVocabulary.Core.ViewModels
{
    public class LetterViewModel: NotifiedModel
    {
        private string _text;
        private State _state;
        public string Text
        {
            get => _text?.ToUpper();
            set => SetProperty(ref _text, value);
        }

        public bool IsEmpty => string.IsNullOrEmpty(Text);
        public State State
        {
            get => _state;
            set => SetProperty(ref _state, value);
        }

        public int Index { get; set; }
    }
}

/*
 * Holds the word whose image is shown, given at construction.
 */
using EnglishVocabulary.Core.Models;

namespace EnglishVocabulary.Core.ViewModels
{
    public class ImageViewerViewModel : NotifiedModel
    {
        public ImageViewerViewModel(Word word)
        {
            Word = word;
        }

        public Word Word { get; set; }
    }
}

/*
 * Data for a word-building step: the correct option, its letters and a second, mixed list of
 * letters.
 */
using System.Collections.Generic;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.ViewModels
{
    public class BuildStepViewModel : BaseStepViewModel
    {
        public OptionViewModel CorrectOption { get; set; }
        public IList<LetterViewModel> Letters { get; set; }
        public IList<LetterViewModel> MixedLetters { get; set; }
    }
}

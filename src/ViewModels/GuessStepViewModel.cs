/*
 * One quiz step: the correct option, and all the options shown, including that one.
 */
using System.Collections.Generic;

namespace EnglishVocabulary.Core.ViewModels
{
    public class GuessStepViewModel : BaseStepViewModel
    {
        public OptionViewModel CorrectOption { get; set; }
        public IList<OptionViewModel> Options { get; set; }
    }
}

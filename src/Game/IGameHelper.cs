/*
 * Lets a game place hint letters for the step passed in.
 */
using EnglishVocabulary.Core.ViewModels;

namespace EnglishVocabulary.Core.Game
{
    public interface IGameHelper
    {
        void Help(BaseStepViewModel currentStep);
    }
}

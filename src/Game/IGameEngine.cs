/*
 * Contract for a step game: start it, handle taps, move between steps, check completion, and
 * speak.
 */
using System.Threading.Tasks;
using EnglishVocabulary.Core.Models;

namespace EnglishVocabulary.Core.Game
{
    public interface IGameEngine<T>
    {
        T InitGame();

        bool IsCompleted();

        void HandleStep(object selectedItem);

        T GoToNextStep();

        T GoToPrevStep();

        Task Speak(bool shouldAnswered = true);
    }
}

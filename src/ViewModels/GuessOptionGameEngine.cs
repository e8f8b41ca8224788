/*
 * Runs a multiple-choice word quiz for one category, or for all words when the category is null.
 * InitGame must be called first. It localizes every word into the user's language, shuffles them,
 * builds one step per chosen word from the correct option plus three options drawn from other
 * words, and moves to the first step. HandleStep scores the chosen option once per step and saves
 * the user's totals at once. The navigation methods move between steps with the index clamped to
 * the step list.
 */
using EnglishVocabulary.Core.Game;
using System;
using System.Collections.Generic;
using System.Linq;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Services.Repositories;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace EnglishVocabulary.Core.ViewModels
{
    public class GuessOptionGameEngine : IGameEngine<GuessStepViewModel>
    {
        private readonly IRepository<Word> _wordRepository = DependencyService.Get<IRepository<Word>>();
        private readonly IRepository<Category> _categoryRepository = DependencyService.Get<IRepository<Category>>();
        private IList<GuessStepViewModel> _gameSteps;
        private UserSettingsViewModel _userSettings = new UserSettingsViewModel();
        private readonly Category _category;
        /// <summary>
        /// This is the number of wrong options per step, so each step shows four options and
        /// CreateStep needs at least four words in the pool.
        /// </summary>
        private int _optionCount = 3;
        /// <summary>
        /// After InitGameSteps this holds the real step count, which the progress value and the
        /// step label divide by.
        /// </summary>
        private int _stepsCount;
        private GuessStepViewModel _currentStep;
        private int _currentStepIndex;
        /// <summary>
        /// Points earned in this game only, while the user's overall score is kept in
        /// _userSettings.
        /// </summary>
        private int _score;

        /// <summary>
        /// A stepsCount of -1 means one step for every word; any other value is capped at the
        /// number of words.
        /// </summary>
        public GuessOptionGameEngine(Category category, int stepsCount=-1)
        {
            _category = category;
            _stepsCount = stepsCount;
        }

        public GuessStepViewModel InitGame()
        {
            // Replaces the settings object created with the engine, so the language and totals
            // come from a new instance.
            _userSettings = new UserSettingsViewModel();
            var allOptions = InitAllOptions().ToList();
            MixItems(allOptions);
            InitGameSteps(allOptions);

            _currentStepIndex = 0;
            _currentStep = GoToStep(0);
            
            GC.Collect();
            return _currentStep;
        }

        public bool IsCompleted()
        {
            // The game is complete when no step is left unanswered, and an empty step list also
            // counts as complete.
            return !_gameSteps
                .Any(step => !step.IsAnswered);
        }

        public void HandleStep(object selectedItem)
        {
            // Each step can be answered only once, and later taps are ignored, so the score
            // changes at most once per step.
            if (_currentStep.IsAnswered) return;

            _currentStep.IsAnswered = true;
            var selectedOption = selectedItem as OptionViewModel;
            foreach (var currentOption in _currentStep.Options)
            {
                if (currentOption == selectedOption)
                {
                    // Correctness is judged by the shown text rather than by reference, so a wrong
                    // option with the same OriginalText as the answer also counts as correct.
                    if (selectedOption.Word.OriginalText == _currentStep.CorrectOption.Word.OriginalText)
                    {
                        selectedOption.State = WordState.Correct;
                        ChangeUserScore(1);
                    }
                    else
                    {
                        selectedOption.State = WordState.Incorrect;
                        ChangeUserScore(-1);
                    }
                }
                else
                {
                    // Options that were not tapped go back to Default, including the correct one
                    // when a wrong option was tapped.
                    currentOption.State = WordState.Default;
                }

                // Once a step is answered, each option's text gains the translation on a second
                // line when the language has one.
                InitOptionText(currentOption, true);
            }

            UpdateProgress(_currentStep);
        }

        public GuessStepViewModel GoToNextStep()
        {
            // The index is clamped, so on the last step this returns the last step again, and
            // GoToPrevStep does the same on the first step.
            int nextStepIndex = Math.Min(_gameSteps.Count - 1, _currentStepIndex + 1);
            return GoToStep(nextStepIndex);
        }

        public GuessStepViewModel GoToPrevStep()
        {
            int prevStepIndex = Math.Max(0, _currentStepIndex - 1);
            return GoToStep(prevStepIndex);
        }

        public async Task Speak(bool shouldAnswered)
        {
            // With shouldAnswered true, the correct word is spoken only after the step has been
            // answered.
            if (shouldAnswered && !_currentStep.IsAnswered) return;
            await _currentStep.CorrectOption.Speak();
        }

        private void UpdateProgress(GuessStepViewModel step)
        {
            int answeredCount = _gameSteps.Count(s => s.IsAnswered);
            // Progress counts answered steps anywhere in the game, not the current position, so 3
            // answered out of 10 steps gives 0.3.
            step.Progress = (double)answeredCount / _stepsCount;
            step.Score = _score;
        }

        private GuessStepViewModel GoToStep(int stepIndex)
        {
            var step = _gameSteps[stepIndex];
            // The label is one-based, so index 0 of 10 steps gives "1/10".
            step.StepDescription = $"{stepIndex + 1}/{_stepsCount}";

            UpdateProgress(step);

            _currentStep = step;
            _currentStepIndex = stepIndex;

            return step;
        }

        private void ChangeUserScore(int score)
        {
            _score += score;
            // Each answer moves both the game score and the saved total up or down by one, with no
            // lower limit. The settings are saved after every answer.
            _userSettings.Score += score;
            _userSettings.AnswersCount++;
            if (score > 0) _userSettings.CorrectAnswers++; else _userSettings.IncorrectAnswers++;
            _userSettings.Save();
        }

        private GuessStepViewModel CreateStep(OptionViewModel correctOption, IList<OptionViewModel> mixedOptions)
        {
            // The option list starts with the correct option, followed by _optionCount options
            // taken from the shuffled pool. The list is then shuffled so the answer lands in a
            // random slot.
            var options = new List<OptionViewModel>();
            InitOptionText(correctOption);
            options.Add(correctOption);
            // The correct option leaves the shared pool while wrong options are drawn, so it
            // cannot appear twice, and it is added back at the end. The pool's order changes on
            // every call.
            mixedOptions.Remove(correctOption);
            MixItems(mixedOptions);

            for (int i = 0; i < _optionCount; i++)
            {
                // Wrong options come from the first _optionCount entries of the freshly shuffled
                // pool.
                var option = mixedOptions[i].Clone();
                InitOptionText(option);
                options.Add(option);
            }

            MixItems(options);
            mixedOptions.Add(correctOption);
            // This label is replaced by GoToStep before the step is shown.
            var stepDescription = $"{_currentStepIndex}/{_stepsCount}";
            return new GuessStepViewModel
            {
                Options = options,
                CorrectOption = correctOption,
                StepDescription = stepDescription
            };
        }

        private void InitOptionText(OptionViewModel option, bool isAnswered = false)
        {
            // The translation is added only after answering and only when the language is not
            // English. The single & evaluates both sides.
            if (_userSettings.Lang.HasTranslation & isAnswered)
                option.OptionText = option.Word.OriginalText + Environment.NewLine + option.Word.TranslatedText;
            else
                option.OptionText = option.Word.OriginalText;
        }

        private void InitGameSteps(List<OptionViewModel> allOptions)
        {
            var gameOptions = new List<OptionViewModel>();

            // A value of -1 uses every word, so the step count becomes the word count.
            if (_stepsCount == -1)
            {
                gameOptions = allOptions;
                _stepsCount = allOptions.Count();
            }
            else
            {
                // The first stepsCount words of the shuffled list are used, giving a random
                // subset; a category with fewer words gives one step a word.
                _stepsCount = Math.Min(_stepsCount, allOptions.Count);
                gameOptions = Enumerable.Range(0, _stepsCount).Select(x => allOptions[x]).ToList();
            }


            // The pool holds every word, not only the chosen ones, so wrong options can come from
            // words that get no step of their own.
            var mixedOptions = new List<OptionViewModel>(allOptions);
            _gameSteps = gameOptions
                .Select(option => CreateStep(option, mixedOptions))
                .ToList();
        }

        private IEnumerable<OptionViewModel> InitAllOptions()
        {
            IEnumerable<Word> allWordDetails = GetAllWordDetails();
            IList<Category> allCategories = _categoryRepository.GetAllItems();
            var allCategoriesById = allCategories.ToDictionary(c => c.CategoryId);
            var localizer = DependencyService.Get<ILocalizer>();

            // The Select is lazy and runs once when InitGame calls ToList. A word whose CategoryId
            // is missing from the category table throws KeyNotFoundException at that point.
            return allWordDetails.Select(wd => new OptionViewModel
            {
                Word = localizer.Localize(wd, _userSettings.Lang),
                Category = allCategoriesById[wd.CategoryId]
            });
        }

        private IEnumerable<Word> GetAllWordDetails()
        {
            IList<Word> allWordDetails = new List<Word>();
            // A null category means the game uses every word in the database.
            if (_category != null)
                allWordDetails = _wordRepository.GetItems(wd => wd.CategoryId == _category.CategoryId);
            else
                allWordDetails = _wordRepository.GetAllItems();

            return allWordDetails;
        }

        private void MixItems(IList<OptionViewModel> options)
        {
            // Swaps each position with a random index taken from the whole list, using a new
            // Random seeded from a fresh Guid for each swap.
            for (int i = 0; i < options.Count; i++)
            {
                var randomIdx = new Random(Guid.NewGuid().GetHashCode()).Next(0, options.Count);
                var temp = options[i];
                options[i] = options[randomIdx];
                options[randomIdx] = temp;
            }
        }
    }
}

/*
 * Runs a spell-the-word game. InitGame loads words from one category or from all of them, keeps
 * those no longer than seven letters, shuffles them, builds one step per word and opens the first
 * step. Each step has one empty answer slot per letter and a shuffled pool of seven tiles that
 * mixes the word's letters with fillers from other step words. HandleStep and Help move tiles by
 * swapping their text and index, then CheckIsAnswered compares the slots with the word and changes
 * the score, which is saved through UserSettingsViewModel. InitGame must run first, because every
 * other member reads _gameSteps and _currentStep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Services.Repositories;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.Game
{
    public class BuildWordGameEngine : IGameEngine<BuildStepViewModel>, IGameHelper
    {
        private readonly Category _category;

        private IList<BuildStepViewModel> _gameSteps;
        /// <summary>
        /// -1 means use every eligible word. InitGameSteps replaces it with the real step count,
        /// which is the divisor for progress and appears in step descriptions.
        /// </summary>
        private int _stepsCount;
        private BuildStepViewModel _currentStep;
        private int _currentStepIndex;
        /// <summary>
        /// Score for this session only, kept apart from the saved total in _userSettings.
        /// </summary>
        private int _score;
        /// <summary>
        /// Text of up to the first ten shuffled step words joined together; CreateStep takes filler
        /// tiles from it.
        /// </summary>
        private string _additionalLetters;

        private readonly IRepository<Word> _wordRepository =
            DependencyService.Get<IRepository<Word>>();

        private readonly IRepository<Category> _categoryRepository =
            DependencyService.Get<IRepository<Category>>();

        private UserSettingsViewModel _userSettings = new UserSettingsViewModel();

        /// <summary>
        /// Size of every tile pool, and also the longest word length that InitAllOptions lets into
        /// the game.
        /// </summary>
        private int _lettersMaxCount = 7;
        /// <summary>
        /// Counts Help calls on the current step. GoToStep resets it to 0, so each further Help on
        /// the same step places one more correct letter.
        /// </summary>
        private int _helpNumber = 0;

        public BuildWordGameEngine(Category category, int stepsCount = -1)
        {
            _category = category;
            _stepsCount = stepsCount;
        }

        public BuildStepViewModel InitGame()
        {
            // Settings are read again here, so the language used for localizing and the stored
            // score totals are current for this game.
            _userSettings = new UserSettingsViewModel();
            var allOptions = InitAllOptions().ToList();
            MixItems(allOptions);
            InitGameSteps(allOptions);

            _currentStepIndex = 0;
            _currentStep = GoToStep(0);

            System.GC.Collect();
            return _currentStep;
        }

        public bool IsCompleted()
        {
            // True when no step is left unanswered; for an empty step list Any is false, so this
            // returns true.
            return !_gameSteps.Any(step => !step.IsAnswered);
        }

        public void HandleStep(object selectedItem)
        {
            if (_currentStep.IsAnswered)
                return;
            // selectedItem must be a LetterViewModel, either an answer slot or a pool tile;
            // tapping an empty tile does nothing.
            var selectedLetter = selectedItem as LetterViewModel;
            if (selectedLetter.IsEmpty)
                return;

            LetterViewModel letterToMove = null;

            // A tapped answer slot goes back to the pool, and a tapped pool tile fills the first
            // empty slot.
            if (_currentStep.Letters.Contains(selectedLetter))
            {
                var selectedLetterIndex = _currentStep.Letters.IndexOf(selectedLetter);
                var lettersCount = _currentStep.Letters.Count();
                // Only the last filled slot can be sent back, so letters leave in reverse order.
                var isLast = selectedLetterIndex == lettersCount - 1;

                if (isLast || _currentStep.Letters[selectedLetterIndex + 1].IsEmpty)
                {
                    // A filled slot's Index holds the pool position its letter came from, so
                    // swapping with that pool tile puts the letter back and clears the slot again.
                    // Example: pool tile 4 holding "a" fills slot 0, so the slot gets "a" with
                    // Index 4 and the tile is left with no text and Index -1.
                    letterToMove = _currentStep.MixedLetters[selectedLetter.Index];
                }
            }
            else
            {
                // When every slot is filled this is null and nothing moves.
                letterToMove = _currentStep.Letters.FirstOrDefault(l => l.IsEmpty);
            }

            if (letterToMove != null)
                Swap(selectedLetter, letterToMove);

            // The answer is checked after every tap, even when no tile moved.
            CheckIsAnswered();
            UpdateProgress(_currentStep);
        }

        public BuildStepViewModel GoToNextStep()
        {
            // Clamped, so on the last step this returns the same step again and also resets
            // _helpNumber.
            var nextStepIndex = Math.Min(_gameSteps.Count - 1, _currentStepIndex + 1);
            return GoToStep(nextStepIndex);
        }

        public BuildStepViewModel GoToPrevStep()
        {
            var prevStepIndex = Math.Max(0, _currentStepIndex - 1);
            return GoToStep(prevStepIndex);
        }

        public async Task Speak(bool shouldAnswered)
        {
            // Pronounces the word only after the current step is answered; otherwise it returns
            // without speaking.
            if (!_currentStep.IsAnswered)
                return;

            await _currentStep.CorrectOption.Speak();
        }

        /// <summary>
        /// First returns every filled slot to its pool tile, then fills the first _helpNumber slots
        /// with the word's letters in order. Example: on the second Help for "cat", the slots are
        /// emptied and then get "c" and "a".
        /// </summary>
        public void Help(BaseStepViewModel currentStep)
        {
            var buildStepViewModel = currentStep as BuildStepViewModel;
            if (buildStepViewModel.IsAnswered)
                return;

            _helpNumber++;

            foreach (var letter in buildStepViewModel.Letters)
            {
                if (!letter.IsEmpty)
                {
                    var mixedLetter = buildStepViewModel.MixedLetters[letter.Index];
                    Swap(letter, mixedLetter);
                }
            }

            // Capped at the word length, so OriginalText[i] stays in range.
            var helpLettersCount = Math.Min(_helpNumber, _currentStep.CorrectOption.Word.OriginalText.Length);

            for (var i = 0; i < helpLettersCount; i++)
            {
                var letter = buildStepViewModel.Letters.FirstOrDefault(l => l.IsEmpty);
                // Compared case-insensitively. A tile that has already moved into a slot has null
                // text, which ?. allows for, so a repeated letter takes the next unused copy.
                var necessaryLetter =
                    buildStepViewModel.MixedLetters.FirstOrDefault(l =>
                        l.Text?.ToLower() == _currentStep.CorrectOption.Word.OriginalText[i].ToString().ToLower());

                // This early return skips the penalty and the answer check.
                if (letter == null || necessaryLetter == null)
                    return;

                Swap(letter, necessaryLetter);
            }

            // Each Help that places all its letters costs one point and is saved as one incorrect
            // answer.
            ChangeUserScore(-1);

            CheckIsAnswered();
            UpdateProgress(buildStepViewModel);
        }

        /// <summary>
        /// Also runs after Help. A Help that completes the word therefore scores -1 and then +3.
        /// </summary>
        private void CheckIsAnswered()
        {
            _currentStep.IsAnswered = IsAnswered();
            if (_currentStep.IsAnswered)
            {
                UpdateLettersState();
                ChangeUserScore(3);
            }
        }

        /// <summary>
        /// Only Text and Index are exchanged; each LetterViewModel object stays in its own list at
        /// the same position.
        /// </summary>
        private void Swap(LetterViewModel letter1, LetterViewModel letter2)
        {
            var tmpLetterText = letter1.Text;
            var tmpLetterIndex = letter1.Index;
            letter1.Text = letter2.Text;
            letter1.Index = letter2.Index;
            letter2.Text = tmpLetterText;
            letter2.Index = tmpLetterIndex;
        }

        /// <summary>
        /// Every call counts as one answer: a positive change counts as correct, and zero or
        /// negative as incorrect. The settings record is saved at once.
        /// </summary>
        private void ChangeUserScore(int score)
        {
            _score += score;
            _userSettings.Score += score;
            _userSettings.AnswersCount++;
            if (score > 0)
                _userSettings.CorrectAnswers++;
            else
                _userSettings.IncorrectAnswers++;
            _userSettings.Save();
        }

        private void UpdateLettersState()
        {
            foreach (var letter in _currentStep.Letters)
                letter.State = State.Correct;
        }

        private bool IsAnswered()
        {
            var correctOptionLetters = _currentStep.CorrectOption.Word.OriginalText;
            // String.Join treats null text as empty, so a partly filled answer is shorter than the
            // word and cannot match.
            var selectedLetters = string.Join("", _currentStep.Letters.Select(l => l.Text));
            return selectedLetters.ToLower() == correctOptionLetters.ToLower();
        }

        private void UpdateProgress(BuildStepViewModel step)
        {
            var progress = _gameSteps.Count(s => s.IsAnswered);
            // Answered steps over _stepsCount; for example, 3 answered of 10 gives 0.3.
            step.Progress = (double) progress / _stepsCount;
            step.Score = _score;
        }

        private BuildStepViewModel GoToStep(int stepIndex)
        {
            _helpNumber = 0;
            var step = _gameSteps[stepIndex];
            // Shown one-based, so index 0 of 10 steps reads "1/10".
            step.StepDescription = $"{(stepIndex + 1)}/{_stepsCount}";
            UpdateProgress(step);
            _currentStep = step;
            _currentStepIndex = stepIndex;
            return step;
        }

        private BuildStepViewModel CreateStep(OptionViewModel correctOption)
        {
            var buildStepLetters = new List<LetterViewModel>();
            var buildStepMixedLetters = new List<LetterViewModel>();
            // Uses _currentStepIndex as it is while steps are built; GoToStep writes the real
            // description when the step is shown.
            var stepDescription = $"{_currentStepIndex}/{_stepsCount}";
            var letters = correctOption.Word.OriginalText;
            var lettersCount = letters.Count();
            // The pool always holds _lettersMaxCount (7) tiles: the word's letters and then
            // fillers from _additionalLetters at the same positions, wrapping round when it is
            // shorter than the pool. A 4-letter word takes fillers 4 to 6.
            for (var i = 0; i < _lettersMaxCount; i++)
            {
                var optionText = _additionalLetters[i % _additionalLetters.Length].ToString();
                if (i < lettersCount)
                {
                    // Index -1 marks a slot that holds no pool tile.
                    buildStepLetters.Add(new LetterViewModel {Index = -1});
                    optionText = letters[i].ToString();
                }

                buildStepMixedLetters.Add(new LetterViewModel {Text = optionText});
            }

            // After shuffling, each tile's Index is set to its position in the pool, which is what
            // slots record in order to send letters back.
            MixItems(buildStepMixedLetters);

            var j = 0;
            foreach (var letter in buildStepMixedLetters)
                letter.Index = j++;

            return new BuildStepViewModel
            {
                Letters = buildStepLetters,
                MixedLetters = buildStepMixedLetters,
                CorrectOption = correctOption,
                StepDescription = stepDescription
            };
        }

        private void InitGameSteps(IList<OptionViewModel> allOptions)
        {
            var stepOptions = new List<OptionViewModel>();
            // With -1 every option becomes a step; otherwise the first N of the shuffled list are
            // used, capped at what exists. For example, asking for 20 with 12 words gives 12
            // steps.
            if (_stepsCount == -1)
            {
                stepOptions = allOptions.ToList();
                _stepsCount = allOptions.Count;
            }
            else
            {
                _stepsCount = Math.Min(_stepsCount, allOptions.Count);
                stepOptions = Enumerable.Range(0, _stepsCount).
                    Select(x => allOptions[x]).ToList();
            }

            // Shuffled again, so the order of the steps differs from the order of the options.
            MixItems(stepOptions);
            InitAdditionalLetters(stepOptions);

            _gameSteps = stepOptions.Select(option => CreateStep(option)).ToList();
        }

        private void InitAdditionalLetters(List<OptionViewModel> options)
        {
            // For example, the words "cat" and "dog" give the filler text "catdog".
            var letters = options.Take(Math.Min(10, options.Count))
                .Select(option => option.Word.OriginalText);
            _additionalLetters = string.Join("", letters);
        }

        private IEnumerable<OptionViewModel> InitAllOptions()
        {
            var allWords = GetAllWordDetails(); 
            var allCategories = _categoryRepository.GetAllItems();
            // ToDictionary needs unique category ids, and the lookup below needs every word's
            // category to be present.
            var allCategoriesById = allCategories.ToDictionary(c => c.CategoryId);

            var localizer = DependencyService.Get<ILocalizer>();

            var wordScreenModel = allWords
                .Select(wd => new OptionViewModel
                {
                    Word = localizer.Localize(wd, _userSettings.Lang),
                    Category = allCategoriesById[wd.CategoryId],
                });

            // Filtered by the localized OriginalText length; the query is lazy and runs when
            // InitGame calls ToList.
            return wordScreenModel.Where(optionViewModel =>
                optionViewModel.Word.OriginalText.Length <= _lettersMaxCount);
        }

        private IEnumerable<Word> GetAllWordDetails()
        {
            IList<Word> allWords = new List<Word>();
            // A null category means words from every category.
            if (_category != null)
                allWords = _wordRepository.GetItems(wd => wd.CategoryId == _category.CategoryId);
            else
                allWords = _wordRepository.GetAllItems();
            return allWords;
        }

        private void MixItems<T>(IList<T> items)
        {
            for (var i = 0; i < items.Count; i++)
            {
                // Each position is swapped with a random position, which may be itself. Every swap
                // uses a new Random seeded from a fresh Guid hash.
                var swapIndex = new Random(Guid.NewGuid().GetHashCode()).Next(0, items.Count);
                var tmpItem = items[i];
                items[i] = items[swapIndex];
                items[swapIndex] = tmpItem;
            }
        }
    }
}

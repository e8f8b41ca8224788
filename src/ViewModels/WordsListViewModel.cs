/*
 * Builds the word list: one category's words or all words, localized to the user's language, given
 * their category, sorted by text and put into Words for binding. Other commands collapse or expand
 * every row. LoadWordsCommand passes LoadWords to the inherited Load method.
 */
using System.Collections.Generic;
using System.Linq;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Services.Repositories;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EnglishVocabulary.Core.ViewModels
{
    public class WordsListViewModel : NotifiedModel
    {
        private readonly Category _category;
        
        private readonly IRepository<Word> _wordRepository = 
            DependencyService.Get<IRepository<Word>>();
        private readonly ILocalizer _localizer =
            DependencyService.Get<ILocalizer>();

        public WordsListViewModel()
        {
            AdUnitId = DependencyService.Get<IAppProvider>().GetBlockAdUnitId();
            Words = new ObservableRangeCollection<WordViewModel>();
            LoadWordsCommand = new Command(() => Load(LoadWords));
            CollapseAllWordsCommand = new Command(CollapseAllWords);
            ExpandAllWordsCommand = new Command(ExpandAllWords);
        }

        /// <summary>
        /// The parameterless constructor runs first, so Words and the commands exist; a null
        /// category means all words are listed.
        /// </summary>
        public WordsListViewModel(Category category) : this()
        {
            _category = category;
        }

        public ObservableRangeCollection<WordViewModel> Words { get; set; }

        public Command LoadWordsCommand { get; }

        public Command CollapseAllWordsCommand { get; }

        public Command ExpandAllWordsCommand { get; }

        private IEnumerable<Word> GetAllWordDetails()
        {
            IList<Word> details = new List<Word>();
            if (_category != null)
                details = _wordRepository.GetItems(wd => wd.CategoryId == _category.CategoryId);
            else
                details = _wordRepository.GetAllItems();
            return details;
        }

        private void LoadWords()
        {
            // Settings are read again on each load, so a changed language applies.
            var userSettings = new UserSettingsViewModel();
            var allWords = GetAllWordDetails();

            // Categories come from executing this view model's load command. ToDictionary needs
            // unique ids, and each word's CategoryId must be present.
            var categoriesViewModel = new CategoriesViewModel();
            categoriesViewModel.LoadCategoriesCommand.Execute(null);
            var allCategoriesById =
                categoriesViewModel.Categories.ToDictionary(c => c.CategoryId);

            var wordsViewModels = allWords
                .Select(wd => new WordViewModel
                {
                    Word = _localizer.Localize(wd, userSettings.Lang),
                    Category = allCategoriesById[wd.CategoryId],
                });
            
            // Sorted by the localized OriginalText with the default string comparer.
            var orderedWordsViewModels = wordsViewModels.OrderBy(wordViewModel => wordViewModel.Word.OriginalText);

            Words.Reset(orderedWordsViewModels);
            System.GC.Collect();
        }

        private void CollapseAllWords()
        {
            // Each row's setter notifies its own change, and the collection-changed event then
            // tells bound lists that the whole list changed.
            Words.ForEach(i => i.IsExpanded = false);
            Words.RaiseCollectionChanged();
        }

        private void ExpandAllWords()
        {
            // Same as CollapseAllWords, but marks every row expanded.
            Words.ForEach(i => i.IsExpanded = true);
            Words.RaiseCollectionChanged();
        }
    }
}

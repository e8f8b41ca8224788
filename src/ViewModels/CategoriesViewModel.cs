/*
 * Loads every category from the repository when LoadCategoriesCommand runs. It then marks which
 * categories are open, names them in the user's language and refills the bound collection.
 */
using System.Collections.ObjectModel;
using System.Linq;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Services.Repositories;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EnglishVocabulary.Core.ViewModels
{
    public class CategoriesViewModel : NotifiedModel
    {
        private readonly IRepository<Category> _categoryRepository = DependencyService.Get<IRepository<Category>>();
        private Language _currentLanguage;

        public CategoriesViewModel()
        {
            Categories = new ObservableCollection<Category>();
            // The command parameter is not used.
            LoadCategoriesCommand = new Command(searchString => Load(() => LoadCategories()));
        }

        public ObservableCollection<Category> Categories { get; set; }
        public Command LoadCategoriesCommand { get; set; }

        private void LoadCategories()
        {
            var allCategories = _categoryRepository.GetAllItems();
            Activate(allCategories);
            InitNamesByLanguage(allCategories);

            // The collection is cleared and filled one item at a time, so bound views get change
            // events for the new list.
            Categories.Clear();
            foreach (var category in allCategories)
            {
                Categories.Add(category);
            };
        }

        private void Activate(System.Collections.Generic.IEnumerable<Category> allCategories)
        {
            allCategories.ForEach(c => c.IsActive = true);
            if (!DependencyService.Get<AppSettings>().IsLite) return;

            var userSettings = new UserSettingsViewModel();
            // In the lite build the first two categories stay open, and each later one opens only
            // when the user's total score reaches its Score. For example, with a score of 15, a
            // category needing 20 stays closed.
            allCategories.Skip(2).ForEach(c => c.IsActive = userSettings.Score >= c.Score);
        }

        private void InitNamesByLanguage(System.Collections.Generic.IEnumerable<Category> allCategories)
        {
            var userSettings = new UserSettingsViewModel();
            // Remembers the language applied last, so a later load with an equal value skips
            // localization.
            if (_currentLanguage == userSettings.Lang) return;
            _currentLanguage = userSettings.Lang;

            var localizer = DependencyService.Get<ILocalizer>();
            allCategories.ForEach(category => localizer.Localize(category, userSettings.Lang));
        }
    }
}

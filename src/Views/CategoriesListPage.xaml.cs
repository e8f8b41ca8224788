/*
 * Shows a list of categories, loading them through the view model the first time the page appears
 * with an empty list. Tapping an active category pops this page and passes that category to the
 * callback given at construction. Tapping an inactive one shows an alert that can lead to a
 * purchase page. The alert texts start as English defaults, which the constructor then replaces
 * with localized strings.
 */
using System;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesListPage : ContentPage
    {
        /// <summary>
        /// Uses an as-cast, so this is null when the application's main page is not a MainPage.
        /// </summary>
        private MainPage MainPage => Application.Current.MainPage as MainPage;

        private string _unlockCategotyCaption;
        private string _unlockCategotyText;
        private string _unlockCategotyButtonBuyText;
        private string _unlockCategotyTextButtonPlayText;
        private readonly CategoriesViewModel _viewModel;
        private readonly Action<Category> _categorySelectedCallBack;

        public CategoriesListPage(Action<Category> categorySelectedCallBack)
        {
            // English defaults. Localize runs after InitializeComponent and overwrites all four.
            _unlockCategotyCaption = "Open category";
            _unlockCategotyText = "You can unlock category after you get enough score or just buy Pro version";
            _unlockCategotyButtonBuyText = "Buy";
            _unlockCategotyTextButtonPlayText = "Play";

            InitializeComponent();
            Localize();
            // The same view model instance is kept in the field and used as the binding context.
            BindingContext = _viewModel = new CategoriesViewModel();

            _categorySelectedCallBack = categorySelectedCallBack;
        }

        private void CategoriesPageOnAppearing(object sender, EventArgs e)
        {
            // Loading only when the list is empty means a page that reappears after navigation
            // keeps its list instead of reloading it.
            if (_viewModel.Categories.Count == 0)
                _viewModel.LoadCategoriesCommand.Execute(null);
        }

        async void ViewCellOnTapped(object sender, EventArgs e)
        {
            var cell = sender as ViewCell;
            if (cell == null) { return; }
            var category = cell.BindingContext as Category;
            if(category.IsActive)
            {
                Navigation.PopAsync();
                // The category comes from the tapped cell's binding context.
                _categorySelectedCallBack.Invoke(category);
            }
            else
            {
                // DisplayAlert returns true for the accept button (Buy) and false for the cancel
                // button (Play).
                var buy = await DisplayAlert(_unlockCategotyCaption, _unlockCategotyText, _unlockCategotyButtonBuyText, _unlockCategotyTextButtonPlayText);

                if (buy)
                {
                    await MainPage.NavigateToPage(new NavigationPage(new PurchasePage()));
                }
            }
        }

        private void Localize()
        {
            // Each key is the page name plus a field name, and each result replaces the matching
            // default.
            var localizer = DependencyService.Get<ILocalizer>();

            Title = localizer.GetString("CategoriesListPage.Title");
            _unlockCategotyTextButtonPlayText = localizer.GetString("CategoriesListPage._unlockCategotyTextButtonPlayText");
            _unlockCategotyButtonBuyText = localizer.GetString("CategoriesListPage._unlockCategotyButtonBuyText");
            _unlockCategotyCaption = localizer.GetString("CategoriesListPage._unlockCategotyCaption");
            _unlockCategotyText = localizer.GetString("CategoriesListPage._unlockCategotyText");

        }
    }
}

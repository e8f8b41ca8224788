/*
 * Shows a list of words, either all of them or those of one category, with a WordsListViewModel as
 * its binding context. Each constructor builds the view, sets the title and removes the first grid
 * row when the app is not lite. Words load when the page appears with an empty list. Tapping an
 * image opens a viewer for that word, and the picture button makes its cell re-measure.
 */
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [DesignTimeVisible (false)]
    public partial class WordsListPage : ContentPage
    {
        private WordsListViewModel _viewModel;

        public WordsListPage ()
        {
            InitializeComponent();

            Localize();

            RemoveAd();

            _viewModel          = new WordsListViewModel();
            BindingContext      = _viewModel;
        }

        public WordsListPage (Category category)
        {
            InitializeComponent();

            _viewModel          = new WordsListViewModel(category);
            BindingContext      = _viewModel;

            Localize();

            RemoveAd();

            // Runs after Localize, so the category name replaces the localized title.
            Title = category.Name;
        }

        private void Localize ()
        {
            ILocalizer localizer = DependencyService.Get<ILocalizer>();
            Title               = localizer.GetString("WordsListPage.Title");
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing();

            // Reappearing with words already loaded does not reload them.
            if (_viewModel.Words.Count == 0)
            {
                _viewModel.LoadWordsCommand.Execute(null);
            }
        }

        private void ImageOnTapped (object sender, EventArgs e)
        {
            // Depends on the image sitting exactly two levels below the element bound to a
            // WordViewModel.
            WordViewModel wordViewModel = (sender as Image).Parent.Parent.BindingContext as WordViewModel;
            Navigation.PushAsync(new ImageViewerPage(new ImageViewerViewModel(wordViewModel.Word)));
            GC.Collect();
        }

        private void RemoveAd ()
        {
            AppSettings appSettings = DependencyService.Get<AppSettings>();

            if (!appSettings.IsLite)
            {
                // Drops the first child of the grid and sets row 0 to zero height, so the layout
                // must keep that element first.
                Grid.Children.RemoveAt(0);
                Grid.RowDefinitions[0].Height = 0;
            }
        }

        private void ShowPictureOnClicked (object sender, EventArgs e)
        {
            ImageButton imageButton     = sender as ImageButton;
            // If the nesting changes, the cast yields null and the resize below is skipped.
            ViewCell viewCell           = imageButton.Parent.Parent.Parent.Parent as ViewCell;

            viewCell?.ForceUpdateSize();
        }
    }
}

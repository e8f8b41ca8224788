/*
 * Start screen of a vocabulary app: it localizes its labels and buttons, hides the purchase area
 * in non-lite builds, and sends each menu button to a game or list page. Most buttons first open a
 * category list and pass it a callback. That callback builds the chosen page once a category is
 * picked. All navigation goes through the application's root page, cast to MainPage.
 */
using System;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartPage : ContentPage
    {
        /// <summary>
        /// The root page is read again on every access. The cast yields null if the root is not a
        /// MainPage, so every navigation here assumes the root is a MainPage.
        /// </summary>
        MainPage MainPage => Application.Current.MainPage as MainPage;

        public StartPage()
        {
            InitializeComponent();

            // Localize must run after InitializeComponent, which creates the named controls whose
            // text it sets.
            Localize();
            RemoveAd();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new UserSettingsViewModel is built each time the page appears, so bound values are
            // re-read after returning from another page.
            BindingContext = new UserSettingsViewModel();
        }

        private async void ButtonGuessOnClicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            // Statistics needs no category, so it navigates directly and skips the category list.
            if (button == ButtonStatistics)
            {
                await MainPage.NavigateToPage(new NavigationPage(new StatisticsPage()));
                return;
            }

            // The lambda runs later, when a category is chosen. It captures button, so the button
            // clicked here decides which page is built.
            var categoryPage = new CategoriesListPage(async (category) =>
            {
                ContentPage page = null;
                if (button == ButtonGuessPicture)
                    page = new GuessPictureGamePage(category, Game.GuessGameType.Text);
                if (button == ButtonGuessWord)
                    page = new GuessWordGamePage(category);
                if (button == ButtonListenWord)
                    page = new GuessPictureGamePage(category, Game.GuessGameType.Listen);
                // The vocabulary list is pushed onto the existing stack with PushAsync instead of
                // NavigateToPage, hence the early return.
                if (button == ButtonVocabulary)
                {
                    page = new WordsListPage(category);
                    await MainPage.PushAsync(page);
                    return;
                }
                if (button == ButtonBuildWord)
                    page = new BuildWordGamePage(category);
                // page stays null for any button not matched above, and then nothing happens after
                // a category is picked.
                if (page != null)
                    await MainPage.NavigateToPage(new NavigationPage(page));
            });
            await MainPage.NavigateToPage(new NavigationPage(categoryPage));
        }

        private async void CartButtonOnClicked(object sender, EventArgs e)
        {
            await MainPage.NavigateToPage(new NavigationPage(new PurchasePage()));
        }

        async void ShareToolBarItemOnClicked(object sender, EventArgs e)
        {
            var localizer = DependencyService.Get<ILocalizer>();
            // The app name is the share title and the platform provider supplies the link.
            var appName = localizer.GetString("AboutPage.LabelAppName");
            var appProvider = DependencyService.Get<IAppProvider>();
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = appProvider.GetAppUri(),
                Title = appName
            });
        }

        void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            Title = localizer.GetString("StartPage.Title");
            LabelYourScore.Text = localizer.GetString("StartPage.LabelYourScore");
            ButtonGuessPicture.Text = localizer.GetString("StartPage.ButtonGuessPicture");
            ButtonGuessWord.Text = localizer.GetString("StartPage.ButtonGuessWord");
            ButtonVocabulary.Text = localizer.GetString("StartPage.ButtonVocabulary");
            ButtonStatistics.Text = localizer.GetString("StartPage.ButtonStatistics");
            ButtonBuildWord.Text = localizer.GetString("StartPage.ButtonBuildWord");
            ButtonListenWord.Text = localizer.GetString("StartPage.ButtonListenWord");
        }

        void RemoveAd()
        {
            var settings = DependencyService.Get<AppSettings>();
            // In non-lite builds the cart image is hidden, the first child of MainGrid is removed
            // and row 0 is collapsed to zero height, so no empty band remains.
            if (!settings.IsLite)
            {
                CartImage.IsVisible = false;
                MainGrid.Children.RemoveAt(0);
                MainGrid.RowDefinitions[0].Height = 0;
            }
        }
    }
}

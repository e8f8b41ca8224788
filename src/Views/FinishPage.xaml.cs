/*
 * Ends a game by showing the score just played beside the stored overall score. Its texts come
 * from the localizer by key, and outside the lite edition the ad row is dropped. Its one button
 * goes back to the start page through the application's MainPage.
 */
using System;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinishPage : ContentPage
    {
        private MainPage MainPage => Application.Current.MainPage as MainPage;

        /// <summary>
        /// Shows the score of the game just played beside the stored overall score.
        /// </summary>
        public FinishPage(int score)
        {
            // InitializeComponent must come first, because Localize and RemoveAd both use the
            // named controls that it creates.
            InitializeComponent();
            Localize();
            RemoveAd();

            // The overall score comes from a UserSettingsViewModel built here, so it is the score
            // stored at the moment this page is made.
            BindingContext = new FinishViewModel
            {
                GameScore = score,
                OverallScore = new UserSettingsViewModel().Score
            };
        }

        private async void ButtonOnClicked(object sender, EventArgs e)
        {
            // MainPage is the application's main page cast with as, so this navigation works only
            // while that page is a MainPage.
            await MainPage.NavigateToPage("StartPage");
        }

        private void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            Title = localizer.GetString("FinishPage.Title");
            LabelGameScore.Text = localizer.GetString("FinishPage.LabelGameScore");
            LabelOverallScore.Text = localizer.GetString("FinishPage.LabelOverallScore");
            ButtonOk.Text = localizer.GetString("FinishPage.ButtonOk");
        }

        private void RemoveAd()
        {
            if (!DependencyService.Get<AppSettings>().IsLite)
            {
                // Index 0 is the AdMobView, the first child in the XAML.
                Grid.Children.RemoveAt(0);
                // The row definition stays and only its height becomes 0, so the rows below keep
                // their indexes and the banner's space closes up.
                Grid.RowDefinitions[0].Height = 0;
            }
        }
    }
}

/*
 * Shows the stored score and answer counts, bound to a UserSettingsViewModel that is built each
 * time the page appears. Its labels are localized once, in the constructor. Outside the lite
 * edition the ad banner and the height of its row are removed.
 */
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatisticsPage : ContentPage
    {
        public StatisticsPage()
        {
            InitializeComponent();
            // Localize needs the controls made by InitializeComponent, and it runs only once
            // because the label texts do not change between visits.
            Localize();
            RemoveAd();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // MainPage keeps one instance, so the figures are read anew on every visit.
            BindingContext = new UserSettingsViewModel();
        }

        private void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            Title = localizer.GetString("StatisticsPage.Title");
            LabelScore.Text = localizer.GetString("StatisticsPage.LabelScore");
            LabelAccuracy.Text = localizer.GetString("StatisticsPage.LabelAccuracy");
            LabelAnswersCount.Text = localizer.GetString("StatisticsPage.LabelAnswersCount");
            LabelCorrectAnswers.Text = localizer.GetString("StatisticsPage.LabelCorrectAnswers");
            LabelIncorrectAnswers.Text = localizer.GetString("StatisticsPage.LabelIncorrectAnswers");
        }

        private void RemoveAd()
        {
            // IsLite comes from the AppSettings registered with DependencyService; only when it is
            // false do the banner and the height of its row go.
            if (!DependencyService.Get<AppSettings>().IsLite)
            {
                // Index 0 is the AdMobView, the first child in the XAML.
                Grid.Children.RemoveAt(0);
                // A height of 0 keeps row 0 in the grid, so the Grid.Row indexes of the other
                // children stay valid.
                Grid.RowDefinitions[0].Height = 0;
            }
        }
    }
}

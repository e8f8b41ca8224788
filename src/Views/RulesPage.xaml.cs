/*
 * Sets up the rules screen. The constructor loads the XAML layout, fills the title, labels, spans
 * and button with localized text, and, unless the settings mark the app as lite, removes the first
 * child of the main stack. The button returns to the start page through the application's main
 * page.
 */
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RulesPage
    {
        public RulesPage()
        {
            // This must run before Localize and RemoveAd, because the named elements they touch
            // are created here.
            InitializeComponent();

            Localize();
            RemoveAd();
        }

        /// <summary>
        /// The as cast yields null whenever the current main page is not a MainPage.
        /// </summary>
        private MainPage MainPage => Xamarin.Forms.Application.Current.MainPage as MainPage;

        private async void ButtonOnClicked(object sender, System.EventArgs e)
        {
            await MainPage.NavigateToPage("StartPage");
        }

        private void Localize()
        {
            var localizer = Xamarin.Forms.DependencyService.Get<ILocalizer>();

            // Each key is "RulesPage." followed by the element's name.
            Title = localizer.GetString("RulesPage.Title");
            LabelGuessPicture.Text = localizer.GetString("RulesPage.LabelGuessPicture");
            LabelGuessWord.Text = localizer.GetString("RulesPage.LabelGuessWord");
            LabelWriteWord.Text = localizer.GetString("RulesPage.LabelWriteWord");
            SpanGuessPictureDescription.Text = localizer.GetString("RulesPage.SpanGuessPictureDescription");
            SpanGuessWordDescription.Text = localizer.GetString("RulesPage.SpanGuessWordDescription");
            SpanWriteWordDescription.Text = localizer.GetString("RulesPage.SpanWriteWordDescription");
            SpanSkipDescription.Text = localizer.GetString("RulesPage.SpanSkipDescription");
            SpanListenPronunciationDescription.Text = localizer.GetString("RulesPage.SpanListenPronunciationDescription");
            SpanStatisticsDescription.Text = localizer.GetString("RulesPage.SpanStatisticsDescription");
            ButtonOk.Text = localizer.GetString("RulesPage.ButtonOk");
        }

        private void RemoveAd()
        {
            var appSettings = Xamarin.Forms.DependencyService.Get<AppSettings>();
            // Lite settings keep the first child, and all other settings remove it, so the XAML
            // must keep that element at index 0.
            if (!appSettings.IsLite)
            {
                MainStack.Children.RemoveAt(0);
            }
        }
    }
}

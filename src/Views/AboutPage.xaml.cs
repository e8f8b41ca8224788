/*
 * Sets up the About page: once the XAML is loaded, its texts come from the localizer, and outside
 * the lite edition the first grid child is removed and its row collapsed.
 */
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [DesignTimeVisible(false)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Must run first, because Localize and RemoveAd use the named elements it creates.
            InitializeComponent();

            Localize();

            RemoveAd();
        }

        void Localize()
        {
            var localize = DependencyService.Get<ILocalizer>();

            Title = localize.GetString("AboutPage.Title");

            LabelAppName.Text = localize.GetString("AboutPage.LabelAppName");
            SpanAppDescription.Text = localize.GetString("AboutPage.SpanAppDescription");
            ButtonAddComment.Text = localize.GetString("AboutPage.ButtonAddComment");
            SpanAppComment.Text = localize.GetString("AboutPage.SpanAppComment");
        }

        void RemoveAd()
        {
            if (!DependencyService.Get<AppSettings>().IsLite)
            {
                Grid.Children.RemoveAt(0);

                // Zero height keeps the emptied first row from leaving a gap.
                Grid.RowDefinitions[0].Height = 0;
            }
        }
    }
}

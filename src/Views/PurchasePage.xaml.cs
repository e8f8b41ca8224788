/*
 * Shows the offer of the pro edition, with each of its texts taken from the localizer by key when
 * the page is built.
 */
using EnglishVocabulary.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EnglishVocabulary.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchasePage : ContentPage
    {
        public PurchasePage()
        {
            // Localize sets the texts of named controls, so it must run after InitializeComponent
            // has created them.
            InitializeComponent();
            Localize();
        }

        private void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            Title = localizer.GetString("PurchasePage.Title");
            LabelProTitle.Text = localizer.GetString("PurchasePage.LabelProTitle");
            SpanProDescription.Text = localizer.GetString("PurchasePage.SpanProDescription");
            ButtonBuy.Text = localizer.GetString("PurchasePage.ButtonBuy");
        }
    }
}

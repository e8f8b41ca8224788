using System.Collections.Generic;
using System.Linq;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = EnglishVocabulary.Core.Models.MenuItem;

namespace EnglishVocabulary.Core.Views
{
    /// <summary>
    /// The flyout of MainPage: the menu pages and the choice of the UI language.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        private MainPage MainPage => Application.Current.MainPage as MainPage;

        public MenuPage()
        {
            InitializeComponent();
            Localize();

            // The index is set before the handler is attached, so showing the current language
            // does not count as a choice.
            var userSettings = new UserSettingsViewModel();
            PickerLanguage.ItemsSource = userSettings.SupportedLangs.ToList();
            PickerLanguage.SelectedIndex = userSettings.SupportedLangsIDs.IndexOf(userSettings.Lang.Primary);
            PickerLanguage.SelectedIndexChanged += PickerLanguageOnSelectedIndexChanged;
        }

        private async void MenuListViewOnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as MenuItem;
            await MainPage.NavigateToPage(item.Id);
        }

        private void PickerLanguageOnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Read anew, so the scores saved since the menu was built are kept.
            var userSettings = new UserSettingsViewModel();
            userSettings.Lang = new Language(userSettings.SupportedLangsIDs[PickerLanguage.SelectedIndex]);
            userSettings.Save();
            MainPage.ReInit();
        }

        private void Localize()
        {
            var localizer = DependencyService.Get<ILocalizer>();
            Title = localizer.GetString("MenuPage.Title");
            LabelLanguage.Text = localizer.GetString("MenuPage.LabelLanguage");
            PickerLanguage.Title = localizer.GetString("MenuPage.LabelLanguage");

            var items = new List<MenuItem>
            {
                new MenuItem { Id = nameof(StartPage), Title = localizer.GetString("MenuPage.ItemStart"), ImageUrl = "app_icon_start.png" },
                new MenuItem { Id = nameof(StatisticsPage), Title = localizer.GetString("MenuPage.ItemStatistics"), ImageUrl = "app_icon_statistics.png" },
                new MenuItem { Id = nameof(RulesPage), Title = localizer.GetString("MenuPage.ItemRules"), ImageUrl = "app_icon_rules.png" },
                new MenuItem { Id = nameof(AboutPage), Title = localizer.GetString("MenuPage.ItemAbout"), ImageUrl = "app_icon_about.png" },
            };
            // Only the lite edition offers the pro edition, as the cart.
            if (DependencyService.Get<AppSettings>().IsLite)
                items.Add(new MenuItem { Id = nameof(PurchasePage), Title = localizer.GetString("MenuPage.ItemPurchase"), ImageUrl = "app_icon_cart.png" });
            MenuListView.ItemsSource = items;
        }
    }
}

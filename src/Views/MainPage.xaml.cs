/*
 * Hosts the flyout shell: a fixed set of menu pages, each wrapped in a NavigationPage and keyed by
 * its type name, with StartPage shown first. NavigateToPage may first prompt for a store review
 * and count toward an interstitial ad, then swaps the Detail page and closes the flyout. A single
 * counter, _interstitialAdSkipped, drives both: the review prompt appears only when it equals 1,
 * and the ad only when it reaches the threshold. ReInit re-registers the localizer and then
 * rebuilds the pages and menu.
 */
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.ViewModels;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.Views
{
	[DesignTimeVisible(false)]
	public partial class MainPage 
	{
		string _addReviewCaption = "Word Picture Quiz Games";
		string _addReviewText = "If you like the application please add positive reviews";
		string _addReviewButtonOkText = "Add";
		string _addReviewButtonLaterText = "Later";
		/// <summary>
		/// Counter of ad-eligible navigations. Starting at 2 with threshold 4, navigations move it
		/// 2→3→4; the one at 4 resets it to 0 and shows the ad, the next makes it 1, and the one
		/// after that may show the review prompt.
		/// </summary>
		int _interstitialAdSkipped = 2;
		int _interstitialAdSkippedThreshold = 4;
		/// <summary>
		/// Keys are the page class names, which the constructor, ReInit and NavigateToPage(string)
		/// use for lookup.
		/// </summary>
		readonly Dictionary<string, NavigationPage> _menuPages = new Dictionary<string, NavigationPage>();

		public MainPage()
		{
			InitializeComponent();
			InitMenuPages();

			FlyoutLayoutBehavior = FlyoutLayoutBehavior.SplitOnLandscape;
			Detail = _menuPages[typeof(StartPage).Name];
		}
		void InitMenuPages()
		{
			Localize();
			_menuPages.Clear();
			_menuPages.Add(nameof(StartPage), new NavigationPage(new StartPage()));
			_menuPages.Add(nameof(PurchasePage), new NavigationPage(new PurchasePage()));
			_menuPages.Add(nameof(AboutPage), new NavigationPage(new AboutPage()));
			_menuPages.Add(nameof(StatisticsPage), new NavigationPage(new StatisticsPage()));
			_menuPages.Add(nameof(RulesPage), new NavigationPage(new RulesPage()));
		}

        public void ReInit()
		{
			DependencyService.Register<ILocalizer, Localizer>();
			InitMenuPages();
			Flyout = new MenuPage();
			Detail = _menuPages[typeof(StartPage).Name];
		}
        public Task PushAsync(Page page)
		{
			return (Detail as NavigationPage).PushAsync(page, false);
		}
		public async Task NavigateToPage(string page)
		{
			// Unknown keys are ignored without navigating.
			if (!_menuPages.ContainsKey(page))
				return;

			await NavigateToPage(_menuPages[page]);
		}

		public async Task NavigateToPage(NavigationPage newPage)
		{
			// Any exception from the review prompt or the ad is swallowed, so navigation still
			// proceeds.
			try
			{
				await ShowAddReview(newPage.RootPage);
				ShowInterstitialAd(newPage.RootPage);

			}
			catch
			{
			}
			if (newPage != null)
			{
				Detail = newPage;
				GC.Collect();
				// On Android a 100 ms pause follows the Detail swap before the flyout is hidden.
				if(Device.RuntimePlatform == Device.Android)
				    await Task.Delay(100);
				IsPresented = false;
			}
        }
		async Task<bool> ShowAddReview(Page page)
		{
			UserSettingsViewModel userSettings = new UserSettingsViewModel();
			// Skipped when the user already rated, when the counter is not exactly 1, or when the
			// target is one of the excluded pages.
			if (userSettings.IsRated || _interstitialAdSkipped != 1 || IsSkipAdPage(page))
				return false;
			
			if (await DisplayAlert(_addReviewCaption, _addReviewText, _addReviewButtonOkText, _addReviewButtonLaterText))
			{
				OpenAppInStore();
				// Only accepting the prompt marks the app as rated and saves it; choosing Later
				// leaves it to be asked again when the counter next reaches 1.
				userSettings.IsRated = true;
				userSettings.Save();
				return true;
			}
			return false;
		}
		void ShowInterstitialAd(Page rootPage)
		{
			// Excluded pages neither show an ad nor advance the counter.
			if (IsSkipAdPage(rootPage))
				return;
			if (_interstitialAdSkipped != _interstitialAdSkippedThreshold)
			{
				_interstitialAdSkipped++;
				return;
			}
			_interstitialAdSkipped = 0;
			// The counter resets even when no ad is shown because the app is not the lite edition.
			if (DependencyService.Get<AppSettings>().IsLite)
				DependencyService.Get<IAdInterstitial>().ShowAd();
        }
		void OpenAppInStore()
		{
			IAppProvider appProvider = DependencyService.Get<IAppProvider>();
			appProvider.GoToAppInStore(appProvider.GetAppId());
		}
		bool IsSkipAdPage(Page rootPage)
		{
			// Compares exact runtime types, so subclasses of these pages are not excluded.
			if (typeof(GuessPictureGamePage) == rootPage.GetType()
				|| typeof(GuessWordGamePage) == rootPage.GetType()
				|| typeof(BuildWordGamePage) == rootPage.GetType()
				|| typeof(WordsListPage) == rootPage.GetType()
				|| typeof(CategoriesListPage) == rootPage.GetType()
				|| typeof(ImageViewerPage) == rootPage.GetType()
				|| typeof(StatisticsPage) == rootPage.GetType())
			    return true;
			return false;
		}

		void Localize()
		{
			ILocalizer localizer = DependencyService.Get<ILocalizer>();
			_addReviewButtonLaterText = localizer.GetString("MainPage._addReviewButtonLaterText");
			_addReviewButtonOkText = localizer.GetString("MainPage._addReviewButtonOkText");
			_addReviewCaption = localizer.GetString("MainPage._addReviewCaption");
			_addReviewText = localizer.GetString("MainPage._addReviewText");
		}



	}
}

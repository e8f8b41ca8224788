/*
 * Starts the Xamarin.Forms app: loading its compiled XAML, registering types and setting the
 * language through the bootstrapper, setting up an interstitial ad, then showing the main page;
 * the sleep and resume hooks do nothing.
 */
using EnglishVocabulary.Core.Ioc;
using EnglishVocabulary.Core.Services;
using EnglishVocabulary.Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace EnglishVocabulary
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            new Bootstrapper().RegisterTypes().InitLanguage();

            //init ad
            var adProvider = DependencyService.Get<IAppProvider>();
            // The unit id comes from the platform's app provider, then goes to the ad service.
            var adUnitId = adProvider.GetInterstitialAdUnitId();
            DependencyService.Get<IAdInterstitial>().InitAd(adUnitId);

            // The page is set last, so types and language are already set up when it is built.
            MainPage = new MainPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}

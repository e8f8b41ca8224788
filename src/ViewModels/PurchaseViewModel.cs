/*
 * Exposes a command that opens the store page of the pro app, whose id comes from the platform
 * IAppProvider.
 */
using System.Windows.Input;
using EnglishVocabulary.Core.Services;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.ViewModels
{
    public class PurchaseViewModel : NotifiedModel
    {
        public PurchaseViewModel()
        {
            PurchaseCommand = new Command(() => OpenProVersion());
        }

        public ICommand PurchaseCommand { get; }

        private void OpenProVersion()
        {
            // Resolved each time the command runs, not held in a field.
            var appProvider = DependencyService.Get<IAppProvider>();
            appProvider.GoToAppInStore(appProvider.GetAppProId());
        }
    }
}

/*
 * Backs the about page with one command. It asks the platform app provider for the app id and
 * opens the store page for that id.
 */
using System.Windows.Input;
using EnglishVocabulary.Core.Services;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.ViewModels
{
    public class AboutViewModel : NotifiedModel
    {
        public ICommand AddCommentCommand { get; }
        public AboutViewModel()
        {
            AddCommentCommand = new Command(() => OpenAppInStore());
        }

        private void OpenAppInStore()
        {
            var appProvider = DependencyService.Get<IAppProvider>();
            appProvider.GoToAppInStore(appProvider.GetAppId());
        }
    }
}

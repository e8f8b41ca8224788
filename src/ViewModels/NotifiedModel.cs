using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using EnglishVocabulary.Core.Services;
using Xamarin.Forms;

namespace EnglishVocabulary.Core.ViewModels
{
    /// <summary>
    /// Base of every view model: change notification, a busy flag for loads and the banner's ad
    /// unit.
    /// </summary>
    public class NotifiedModel : INotifyPropertyChanged
    {
        private bool _isBusy;
        private string _adUnitId;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// The platform's banner unit unless a view model sets its own.
        /// </summary>
        public string AdUnitId
        {
            get => _adUnitId ?? (_adUnitId = DependencyService.Get<IAppProvider>().GetBlockAdUnitId());
            set => SetProperty(ref _adUnitId, value);
        }

        /// <summary>
        /// Runs the action with IsBusy set, and clears it afterwards even when the action throws.
        /// </summary>
        protected void Load(Action action)
        {
            IsBusy = true;
            try
            {
                action();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

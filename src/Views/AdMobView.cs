/*
 * Exposes a bindable ad unit identifier on a plain view, read and written through
 * AdUnitIdProperty.
 */
using Xamarin.Forms;

namespace EnglishVocabulary.Core.Views
{
    public class AdMobView : View
    {
        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string and binds one way.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdMobView), string.Empty, BindingMode.OneWay);
    }
}

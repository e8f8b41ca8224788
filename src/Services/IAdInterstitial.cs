/*
 * Declares setting up an interstitial ad by unit id and showing it.
 */
namespace EnglishVocabulary.Core.Services
{
    public interface IAdInterstitial
    {
        void ShowAd();
        void InitAd(string adUnit);
    }
}

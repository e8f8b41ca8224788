/*
 * Supplies platform app ids, ad unit ids, the product id and the app URI, and opens a store page.
 */
namespace EnglishVocabulary.Core.Services
{
    public interface IAppProvider
    {
        string GetAppId();

        string GetAppProId();

        void GoToAppInStore(string appId);

        string GetBlockAdUnitId();

        string GetInterstitialAdUnitId();

        string GetPurchaseProductId();

        string GetAppUri();
    }
}

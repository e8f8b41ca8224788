/*
 * Declares in-app purchasing: buy a product for an app, consume purchases, and report the result
 * and busy state.
 */
using System.Threading.Tasks;

namespace EnglishVocabulary.Core.Services.Billing
{
    public interface IBillingService
    {
        Task TryConsumeAll();

        Task<bool> PurchaseAsync(string productId, string appId);

        string BillingResult { get; }

        bool IsBusy { get; }
    }
}

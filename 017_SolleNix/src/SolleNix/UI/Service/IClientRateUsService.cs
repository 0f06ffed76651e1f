/*
 * Receives the outcome of the rate-us dialog as a RateUsDialogResult.
 */
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    public interface IClientRateUsService
    {
        void SetResult(RateUsDialogResult rateUsDialogResult);
    }
}

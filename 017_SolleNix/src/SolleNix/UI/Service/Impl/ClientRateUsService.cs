/*
 * Records a "rated" answer from the rate-us dialog by marking feedback as given in the rate-us
 * info kept by the service.
 */
namespace Sollenix.UI.Service.Impl
{
    using SolleNix.Sciter.Types;
    using Sollenix.Global.Model.Feedback;
    using Sollenix.Ipc.Client;

    public sealed class ClientRateUsService : IClientRateUsService
    {
        #region Fields

        private readonly IUiApplicationApiClient m_ApiClient;
        private RateUsInfo m_RateUsInfo;

        #endregion

        #region Constructors

        public ClientRateUsService(IUiApplicationApiClient apiClient)
        {
            m_ApiClient = apiClient;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Fetched over IPC on first use and cached after that. A null reply is not cached, so the
        /// next access fetches again.
        /// </summary>
        private RateUsInfo RateUsInfo => m_RateUsInfo ?? (m_RateUsInfo = m_ApiClient.GetRateUsInfo());

        #endregion

        public void SetResult(RateUsDialogResult rateUsDialogResult)
        {
            // Any choice other than rated changes nothing and sends nothing.
            if (rateUsDialogResult.UserChoice != RateUsDialogUserChoice.RateUsDialogResultRated)
            {
                return;
            }

            RateUsInfo.IsFeedbackAlreadyGiven = true;
            m_ApiClient.SetRateUsInfo(RateUsInfo);
        }
    }
}

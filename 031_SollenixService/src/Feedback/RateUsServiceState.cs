/*
 * Holds the RateUsInfo shared by the rate-us logic behind one lock. It loads the value lazily from
 * preferences and writes every assignment straight back. If preferences return null, each get asks
 * preferences again.
 */
namespace Sollenix.Service.Feedback
{
    using Sollenix.Global.Model.Feedback;
    using Sollenix.Service.Database;

    public class RateUsServiceState : IRateUsServiceState
    {
        private readonly IPreferencesService preferencesService;
        private readonly object locker = new object();

        private RateUsInfo rateUsInfo;

        public RateUsServiceState(IPreferencesService preferencesService)
        {
            this.preferencesService = preferencesService;
        }

        public RateUsInfo RateUsInfo
        {
            get
            {
                lock (locker)
                {
                    return this.rateUsInfo ?? (this.rateUsInfo = this.preferencesService.GetRateUsInfo());
                }
            }
            set
            {
                lock (locker)
                {
                    this.rateUsInfo = value;
                    this.preferencesService.SaveRateUsInfo(this.rateUsInfo);
                }
            }
        }
    }
}

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Watches the licence the client service holds and asks the UI for the sales screen when the
    /// licence turns expired (the work is done in reaction to licence changes and hub messages, so it
    /// has no members of its own)
    /// </summary>
    public interface IClientExpiredSalesScreenService
    {
    }
}

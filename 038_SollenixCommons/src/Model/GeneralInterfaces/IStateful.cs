namespace Sollenix.Commons.Model.GeneralInterfaces
{
    /// <summary>
    /// Implementation of this interface should reset itself to initial state.
    /// Used when user asks for default settings.
    /// </summary>
    public interface IStateful
    {
        /// <summary>
        /// Resets this instance to initial state.
        /// </summary>
        void Reset();
    }
}

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// <see cref="IUriSchemeRegistrationService"/>
    /// </summary>
    public interface IUriSchemeRegistrationService
    {
        /// <summary>
        /// Checks if current exe file path in HKEY_CLASSES_ROOT\sollenix-proto\shell\open\command equals to this exe file path.
        /// If not - sets this exe file path to HKEY_CLASSES_ROOT\sollenix-proto key (for sollenix-proto url scheme) 
        /// </summary>
        void EnsureUriSchemesRegistered();
    }
}

namespace Sollenix.Service.Applications
{
    using Sollenix.Global.Model.Protobuf;

    /// <summary>
    /// Factory to create applications
    /// </summary>
    public interface IApplicationFactory
    {
        /// <summary>
        /// Creates application and adds it to service state
        /// </summary>
        /// <param name="appPath">Path to exe file</param>
        /// <param name="isUserAdded">Is app added by user</param>
        /// <returns>Created application</returns>
        Application AddApplication(string appPath, bool isUserAdded);

        /// <summary>
        /// Creates application
        /// </summary>
        /// <param name="appPath">Path to exe file</param>
        /// <param name="isUserAdded">Is app added by user</param>
        /// <returns>Created application</returns>
        Application CreateApplication(string appPath, bool isUserAdded);
    }
}

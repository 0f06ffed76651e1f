namespace Sollenix.Core.Api.Common
{
    /// <summary>
    /// Methods that can be used to update base
    /// </summary>
    public interface IBaseMaintainer
    {
        /// <summary>
        /// Updates the base
        /// </summary>
        /// <returns>0 if base was updated successfully (or weren't needed to), 1 if error was occurred</returns>
        int PerformUpdate(out bool updated);
    }
}

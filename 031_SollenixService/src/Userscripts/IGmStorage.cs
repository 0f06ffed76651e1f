using System.Collections.Generic;

namespace Sollenix.Service.Userscripts
{
    /// <summary>
    /// Interface of GM storage
    /// </summary>
    public interface IGmStorage
    {
        /// <summary>
        /// Get value from storage
        /// </summary>
        /// <param name="scriptName">Unique script name</param>
        /// <param name="name">Name of variable</param>
        /// <returns>Value from storage</returns>
        string GetValue(string scriptName, string name);

        /// <summary>
        /// Set value into storage
        /// </summary>
        /// <param name="scriptName">Unique script name</param>
        /// <param name="name">Name of variable</param>
        /// <param name="value">Value of variable</param>
        /// <returns></returns>
        bool SetValue(string scriptName, string name, string value);

        /// <summary>
        /// Delete value from storage
        /// </summary>
        /// <param name="scriptName">Unique script name</param>
        /// <param name="name">Name of variable</param>
        /// <returns></returns>
        bool DeleteValue(string scriptName, string name);

        /// <summary>
        /// Get userscript variables by name
        /// </summary>
        /// <param name="scriptName">Unique identifier</param>
        /// <returns>Dictionary of variable's name and value</returns>
        Dictionary<string, string> GetUserscriptProperties(string scriptName);

        /// <summary>
        /// Clear all GM storage
        /// </summary>
        void Clear();

        /// <summary>
        /// Clear storage for userscript with unique identifier id
        /// </summary>
        /// <param name="scriptName">Unique identifier</param>
        void Clear(string scriptName);
    }
}

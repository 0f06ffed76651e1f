namespace Sollenix.Filter.Userscripts
{
	using System.Collections.Generic;

	/// <summary>
	/// Userscript Storage API
	/// </summary>
	public interface IGmStorage
	{
		/// <summary>
		/// Gets-sets values stored in storage.
		/// </summary>
		/// <param name="scriptName">Userscript file name</param>
		/// <param name="name">Userscript option name</param>
		/// <returns>Value</returns>
		string GetValue(string scriptName, string name);

		/// <summary>
		/// Sets over-written value of number in storage.
		/// </summary>
		/// <param name="scriptName">Userscript file name</param>
		/// <param name="name">Userscript option name</param>
		/// <param name="value">Over-written Value</param>
		/// <returns>true if success</returns>
		bool SetValue(string scriptName, string name, string value);

		/// <summary>
		/// Deletes key from storage
		/// </summary>
		/// <param name="scriptName">Userscript file name</param>
		/// <param name="name">Option name</param>
		/// <returns>true if success</returns>
		bool DeleteValue(string scriptName, string name);

		/// <summary>
		/// Gets Userscripts' property in storage.
		/// </summary>
		/// <param name="scriptName">Userscript name</param>
		/// <returns>Properties of Userscripts.</returns>
		Dictionary<string, string> GetUserscriptProperties(string scriptName);

		/// <summary>
		/// Completely clears the storage
		/// </summary>
		void Clear();

		/// <summary>
		/// Clears all storage options for specified script
		/// </summary>
		/// <param name="scriptName">Userscript name</param>
		void Clear(string scriptName);
	}
}

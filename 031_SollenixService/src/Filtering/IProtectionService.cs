using System;
using Sollenix.Global.Model.Enums;
using Sollenix.Service.Settings;

namespace Sollenix.Service.Filtering
{
    /// <summary>
    /// Protection service interface
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    /// <seealso cref="IStateful" />
    public interface IProtectionService : IDisposable, IStateful
    {
        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops this instance.
        /// </summary>
        void Stop();

        /// <summary>
        /// Gets the protection status.
        /// </summary>
        /// <value>Protection status</value>
        ProtectionStatus Status { get; }

        /// <summary>
        /// Adds the rule.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        /// <param name="filterId">The filter identifier.</param>
        void AddRule(string ruleText, int filterId);

        /// <summary>
        /// Removes the rule.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        void RemoveRule(string ruleText);
    }
}

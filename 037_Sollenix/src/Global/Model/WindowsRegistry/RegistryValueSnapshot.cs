namespace Sollenix.Global.Model.WindowsRegistry
{
    /// <summary>
    /// Represents some registry key property state for rollback
    /// </summary>
    public class RegistryValueSnapshot
    {
        /// <summary>
        /// Gets or sets id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets registry key path
        /// </summary>
        public string KeyPath { get; set; }

        /// <summary>
        /// Gets or sets key property name
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets key property value
        /// </summary>
        public object PropertyValue { get; set; }
    }
}

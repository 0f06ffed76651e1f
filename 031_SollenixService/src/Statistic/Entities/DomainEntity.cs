namespace Sollenix.Service.Statistic.Entities
{
    /// <summary>
    /// Entity for mapping Domain to database
    /// </summary>
    public class DomainEntity
    {
        /// <summary>
        /// Primary key, just index
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Domain name
        /// </summary>
        public string DomainName { get; set; }
    }
}

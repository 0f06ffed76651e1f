namespace Sollenix.Service.Statistic.Entities
{
    /// <summary>
    /// Entity for mapping tracker company to database
    /// </summary>
    public class CompanyEntity
    {
        /// <summary>
        /// Primary key, just index
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Unique id of tracker company
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// name of tracker company
        /// </summary>
        public string Name { get; set; }
    }
}

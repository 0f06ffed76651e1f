/*
 * Groups exclusion details with a total count and renders itself as indented JSON.
 */
using SolleNix.Utils.Json;
using Newtonsoft.Json;

namespace Sollenix.Service.Models.Models.Helpers
{
    public sealed class ExclusionInfo
    {
        public ExclusionDetails[] Details { get; set; }
        /// <summary>
        /// Total is set on its own and is not derived from the length of Details.
        /// </summary>
        public int Total { get; set; }

        public override string ToString()
        {
            return this.Serialize(Formatting.Indented);
        }
    }
}

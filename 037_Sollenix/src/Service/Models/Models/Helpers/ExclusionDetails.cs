/*
 * Describes one exclusion by its index and by whether it was added or deleted; ToString renders it
 * as indented JSON.
 */
using SolleNix.Utils.Json;
using Newtonsoft.Json;

namespace Sollenix.Service.Models.Models.Helpers
{
    public sealed class ExclusionDetails
    {
        public int Index { get; set; }
        public bool IsAdded { get; set; }
        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            return this.Serialize(Formatting.Indented);
        }
    }
}

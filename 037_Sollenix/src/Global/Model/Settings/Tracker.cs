/*
 * Plain data for one tracker: its id, name, numeric category, url, company id and the list of
 * domains for it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Sollenix.Global.Model.Settings
{
    [PublicAPI]
    public class Tracker
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int CategoryId { get; set; }

        public string Url { get; set; }

        public string CompanyId { get; set; }

        public List<string> Domains { get; set; }
    }
}

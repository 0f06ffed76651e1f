/*
 * Maps single regional filters and offers two list helpers. One updates existing UI entries
 * matched by Uid; the other builds a fresh model list.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using System.Collections.Generic;
    using System.Linq;

    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [SupportedVersionHash(-865801323)]
    public class RegionalFilterSettingsMapper : AutoMapper<RegionalFilterSetting, RegionalFilter>
    {
        public void MapRegionalFilters(List<RegionalFilterSetting> source, RegionalFiltersList target)
        {
            // A null list on either side makes this a no-op.
            if (source == null || target == null)
            {
                return;
            }

            foreach (var setting in source)
            {
                // Model entries with no UI entry of the same Uid are skipped. If Uids repeat in
                // the UI list, only the first match is updated.
                var rf = target.RegionalFilter.FirstOrDefault(rf => rf.Uid == setting.Uid);
                if (rf != null)
                {
                    Map(setting, rf);
                }
            }
        }

        public List<RegionalFilterSetting> MapRegionalFilters(RegionalFiltersList source)
        {
            if (source == null)
            {
                return null;
            }

            // Copies the mapped entries into a new list, so the result does not share the UI
            // collection.
            return new List<RegionalFilterSetting>(Map(source.RegionalFilter));
        }
    }
}

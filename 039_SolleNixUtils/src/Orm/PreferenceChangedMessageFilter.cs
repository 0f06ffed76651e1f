/*
 * Filters preference-changed messages; as written, Filter returns true for every message, so each
 * one passes.
 */
namespace SolleNix.Utils.Orm
{
    using System;
    using System.Collections.Generic;
    public class PreferenceChangedMessageFilter
    {
        private readonly List<PreferenceChangeType> changeTypes;
        private readonly List<Type> preferenceValueTypes;
        public PreferenceChangedMessageFilter(List<PreferenceChangeType> changeTypes, List<Type> preferenceValueTypes)
        {
        }
        public bool Filter(PreferenceChangedMessage message)
        {
            return true;
        }
    }
}

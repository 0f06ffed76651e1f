/*
 * Compares FilteredApplication instances by value for the adapter comparison framework. One
 * comparer checks name, file description, executable names, absolute path and both flags, and a
 * derived comparer builds on that check. Each EqualsInner is paired with a GetHashCode over the
 * same fields, so equal instances hash alike.
 */
namespace Sollenix.CoreApi.AdapterClassComparison
{
    using System;
    using System.Runtime.CompilerServices;
    
    using SolleNix.Utils.ClassComparison;
    using SolleNix.Utils.HashUtils;

    using Sollenix.CoreApi.Api;
    using Sollenix.Core.Api.Driver;
    using Sollenix.Core.Api.ProxyServer.Configs;

    [SupportedVersionHash(411146225)]
    public class FilteredApplicationEqualityComparer : AdapterEqualityComparerBase<FilteredApplication>
    {
        /// <summary>
        /// Fields are checked in sequence with short-circuit &amp;&amp;, so the first mismatch
        /// stops the rest. String fields use ordinal string.Equals, where two nulls count as equal.
        /// </summary>
        protected override bool EqualsInner(FilteredApplication first, FilteredApplication second)
        {
            return string.Equals(first.Name, second.Name)
                   && string.Equals(first.FileDescription, second.FileDescription)
                   && SolleNix.Utils.Base.Collections.CollectionUtils.CollectionsEquals<string>(first.ExecutableNames, second.ExecutableNames, null)
                   && string.Equals(first.AbsolutePath, second.AbsolutePath)
                   && first.Enabled == second.Enabled
                   && first.HttpsFilteringEnabled == second.HttpsFilteringEnabled;
        }

        public override int GetHashCode(FilteredApplication obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            unchecked
            {
                // Only the count of ExecutableNames feeds the hash, so the result doesn't depend
                // on how the list itself hashes. A null field adds 0. The unchecked block lets
                // each multiply by 397 wrap on overflow instead of throwing. obj must not be null.
                return ((((
                    (obj.Name != null ? obj.Name.GetHashCode() : 0) * 397
                    ^ (obj.FileDescription != null ? obj.FileDescription.GetHashCode() : 0)) * 397
                    ^ (obj.ExecutableNames != null ? obj.ExecutableNames.Count : 0)) * 397
                    ^ (obj.AbsolutePath != null ? obj.AbsolutePath.GetHashCode() : 0)) * 397
                    ^ obj.HttpsFilteringEnabled.GetHashCode()) * 397
                    ^ obj.Enabled.GetHashCode();
            }
        // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }

    [SupportedVersionHash(411146225)]
// ReSharper disable once UnusedMember.Global
    public class HttpsFilteredApplicationEqualityComparer : FilteredApplicationEqualityComparer
    {
        protected override bool EqualsInner(FilteredApplication first, FilteredApplication second)
        {
            // Combines the base field-by-field check with a further HttpsFilteringEnabled
            // comparison, and stops early if the base check fails.
            return base.EqualsInner(first, second) 
                   && first.HttpsFilteringEnabled == second.HttpsFilteringEnabled;
        }

        public override int GetHashCode(FilteredApplication obj)
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            unchecked
            {
                return 
                base.GetHashCode(obj) * 397
                ^ obj.HttpsFilteringEnabled.GetHashCode();
            }
            // ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }
}

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Names the typed mapping method that the AutoMapper invokes for bidirectionally mapped values.
    /// </summary>
    public static class GeneratedMappingsUtils
    {
        /// <summary>
        /// Returns the name of the generic method of <see cref="BidirectionalMappingHelper"/> that maps TSource to TTarget.
        /// </summary>
        public static string GetTypedMappingMethodName() => nameof(BidirectionalMappingHelper.Convert);
    }
}

namespace Sollenix.Service.AdBlocker
{
    using Sollenix.Core.Api.Filters;
    using Sollenix.Core.Filters;

    /// <summary>
    /// Filter-list processor callbacks that keep the metadata the processor reports for a list.
    /// </summary>
    public interface IMetaFilterlistProcessorCallbacks : IFilterlistProcessorCallbacks
    {
        /// <summary>
        /// The metadata last reported, or null before any.
        /// </summary>
        FilterProcessorMetadata Metadata { get; }
    }

    /// <summary>
    /// The processor callbacks (FilterlistProcessorCallback) that also keep the reported metadata.
    /// </summary>
    internal class MetaFilterlistProcessorCallbacks : FilterlistProcessorCallback, IMetaFilterlistProcessorCallbacks
    {
        public FilterProcessorMetadata Metadata { get; private set; }

        public override void OnMetadata(FilterProcessorMetadata metadata)
        {
            Metadata = metadata;
        }
    }
}

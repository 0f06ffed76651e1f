/*
 * Moves the downloaded, uploaded and saved byte counts between the service DataUsage and the
 * Sciter StatisticsDataUsage.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Statistics;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Map statistics UI model to Sciter browser model 
    /// </summary>
    [CreatesMappingFor(typeof(StatisticsDataUsage))]
    [SupportedVersionHash(-1793430046)]
    public class DataUsageToDataUsageScMapper : MapperBase<DataUsage, StatisticsDataUsage>
    {
        /// <inheritdoc />
        protected override void MapInternal(DataUsage source, StatisticsDataUsage target)
        {
            target.DownloadedBytes = source.DownloadedBytes;
            target.UploadedBytes = source.UploadedBytes;
            target.SavedBytes = source.SavedBytes;
        }

        /// <inheritdoc />
        protected override void MapInternal(StatisticsDataUsage source, DataUsage target)
        {
            // The explicit ulong casts are needed because the Sciter fields use a different
            // numeric type from the service model. In the forward direction the values are
            // assigned without a cast.
            target.SavedBytes = (ulong)source.SavedBytes;
            target.DownloadedBytes = (ulong)source.DownloadedBytes;
            target.UploadedBytes = (ulong)source.UploadedBytes;
        }
    }
}

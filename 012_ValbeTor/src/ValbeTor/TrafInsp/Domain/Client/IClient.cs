/*
 * Contract for fetching filter list summaries, one filter's version, and one filter's contents as
 * DTOs, by filter id.
 */
using ValbeTor.TrafInsp.Domain.Dto;

namespace ValbeTor.TrafInsp.Domain.Client
{
    public interface IClient
    {
        FilterInfoListDto GetFilters();

        FilterListVersionDto CheckFilterVersion(long filterId);

        FilterListDto GetFilter(long filterId);
    }
}

/*
 * Statistics time ranges from Day to All, numbered 0 to 3 by position.
 */
namespace Sollenix.Commons.Model.Statistics
{
    public enum Period
    {
        Day,
        Week,
        TwoWeeks,
        All
    }
}

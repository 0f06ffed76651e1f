namespace SolleNix.Utils.Base.Resources
{
    /// <summary>
    /// Texts shared by the base utilities (the resource is not in the first commit; the texts are
    /// written plainly from the names).
    /// </summary>
    public static class AbstractResources
    {
        public const string NonPositiveTimeSpanAsArgumentMessage = "The time span must be positive";
    }
}

/*
 * Holds an error's title, its description and whether a retry button is offered.
 */
namespace Sollenix.UI.Utilities
{
    internal class ErrorDisplayInfo
    {
        public string ErrorTitle { get; set; }
        public string ErrorDescription { get; set; }
        public bool ShouldShowRetryButton { get; set; }

    }
}

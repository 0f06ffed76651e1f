/*
 * Plain holder of get/set settings for locale, app id, icon placement and size, statistics, and
 * first start. It has no logic.
 */
namespace Sollenix.Filter
{
    public class WebResourcesConfiguration
    {
        public string Locale { get; set; }
        public string AppId { get; set; }
        public bool UpOriented { get; set; }
        public bool LeftOriented { get; set; }
        public bool LargeSizeIcon { get; set; } 
        public bool SendAnonymousStatistic { get; set; }
        public bool IsAssistantFirstStart { get; set; }
    }
}

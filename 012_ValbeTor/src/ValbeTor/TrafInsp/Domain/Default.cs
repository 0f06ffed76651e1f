/*
 * Holds constant defaults: the service address, a script path built on it, element-matching rule
 * templates and a regex cache size.
 */
namespace ValbeTor.TrafInsp.Domain
{
    /// <summary>
    /// Class that holds default domain settings.
    /// </summary>
    public class Default
    {
        public const string SERVICE_URL = "http://service.example";

        /// <summary>
        /// Derived from SERVICE_URL, so changing the service address also moves this script path.
        /// </summary>
        public const string JS_LIB_URL = SERVICE_URL + "/js/filters.js";

        public const string BLOCK_IMAGES_RULE = "%%[element=\"img,iframe,object,embed\"][maxWidth=\"650\"][minWidth=\"400\"][maxHeight=\"95\"][minHeight=\"60\"][thirdParty=\"false\"][surroundedByLink=\"true\"]";
        /// <summary>
        /// {0} fills both width bounds and {1} both height bounds, so the match is exact; 728 and
        /// 90 give maxWidth=minWidth=728 and maxHeight=minHeight=90.
        /// </summary>
        public const string STANDART_BANNER_RULE = "%%[element=\"img,iframe,object,embed\"][maxWidth=\"{0}\"][minWidth=\"{0}\"][maxHeight=\"{1}\"][minHeight=\"{1}\"][thirdParty=\"false\"][surroundedByLink=\"true\"]";
        public const int REGEX_CACHE_SIZE = 10000;
    }
}

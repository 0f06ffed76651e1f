/*
 * Maps a host name to a search engine by checking whether the host contains any pattern from a
 * fixed table. The first table entry with a matching pattern wins.
 */
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Filter.SearchEngine
{
    public class SearchEngineDetector
    {
        private static readonly Dictionary<SearchEngine, List<string>> ENGINES = new Dictionary<SearchEngine, List<string>>
        {
            {SearchEngine.Aol, new List<string> {"search.aol.com"}},
            {SearchEngine.Ask, new List<string> {"ask.com"}},
            {SearchEngine.Baidu, new List<string> {"baidu.com"}},
            {SearchEngine.Bing, new List<string> {"bing.com"}},
            {SearchEngine.DuckDuckGo, new List<string> {"duckduckgo.com"}},
            {SearchEngine.Google, new List<string> {"www.google."}},
            {SearchEngine.MailRu, new List<string> {"go.mail.ru"}},
            {SearchEngine.Seznam, new List<string> {"search.seznam.cz"}},
            {SearchEngine.Yahoo, new List<string> {"search.yahoo.com"}},
            {SearchEngine.Yandex, new List<string> {"yandex."}}
        };

        public static SearchEngine DetectSearchEngine(string host)
        {
            // Guards host.Contains below from a null host; null and empty both give None.
            if (string.IsNullOrEmpty(host))
            {
                return SearchEngine.None;
            }

            // With substring matching, "images.bing.com" yields Bing. A host matching patterns of
            // two engines gets whichever entry enumerates first.
            foreach (var item in ENGINES)
            {
                if (item.Value.Any(host.Contains))
                {
                    return item.Key;
                }
            }

            return SearchEngine.None;
        }
    }
}

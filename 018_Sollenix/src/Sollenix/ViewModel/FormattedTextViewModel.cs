/*
 * Turns a localized pattern into an ordered list of plain text segments and action maps. Each
 * [caption]({n}) mark in the pattern is replaced by the n-th supplied map, and the text around the
 * marks becomes plain segments in reading order. Any failure while parsing falls back to one
 * segment holding the whole pattern and logs a warning instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Wpf;

using System.Text.RegularExpressions;

namespace Sollenix.ViewModel
{
    public class FormattedTextViewModel : ViewModelBase
    {
        #region Fields

        private List<TextActionMap> _actionMaps;

        #endregion

        #region Public properties

        public List<TextActionMap> ActionMaps
        {
            get { return _actionMaps; }
            private set
            {
                _actionMaps = value;
                OnPropertyChanged("ActionMaps");
            }
        }

        public TextActionMap this[int i]
        {
            get { return this.ActionMaps[i]; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Example: "Press [OK]({0}) now" splits on "})" into "Press [OK]({0" and " now". The first
        /// yields "Press " and then textMaps[0], titled OK if its Text was empty. The second has no
        /// mark and is added as " now".
        /// </summary>
        private void ParseText(string pattern, TextActionMap[] textMaps = null)
        {
            try
            {
                this.ActionMaps = new List<TextActionMap>();

                // If there are no action maps, just add the text as it is
                if (textMaps == null)
                {
                    ActionMaps.Add(new TextActionMap(pattern));
                    return;
                }

                if (textMaps.Length == 0)
                {
                    ActionMaps.Add(new TextActionMap(pattern));
                    return;
                }

                // If pattern is null, just add one empty TextActionMap
                if (pattern == null)
                {
                    ActionMaps.Add(new TextActionMap(String.Empty));
                    return;
                }

                var matches = Regex.Matches(pattern, @"\[(.*?)\](\({([0-9]+)*?}\))");

                // The mark count must equal the map count. The throw is caught below, so a
                // mismatch ends in the fallback.
                if (matches.Count != textMaps.Length)
                {
                    throw new InvalidOperationException(string.Format("Map items count is {0}, but {1} expected", textMaps.Length, matches.Count));
                }

                var splittedTexts = pattern.Split(new string[] { "})" }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < splittedTexts.Length; i++)
                {
                    var subString = splittedTexts[i];
                    // The "})" removed by Split is appended again so the whole mark can match.
                    // Group 1 is the text before the mark, group 2 the caption and group 4 the
                    // index.
                    var match = Regex.Matches(subString + "})", @"([\s\S]*?)\[(.*?)\](\({([0-9]+)*?}\))");
                    if (match.Count == 0)
                    {
                        ActionMaps.Add(new TextActionMap(subString));
                        continue;
                    }

                    var groups = match[0].Groups;
                    // The supplied map object itself is added, and its Text may be set, so the
                    // caller's instance changes. An empty or out-of-range index throws and leads
                    // to the fallback.
                    var maps = textMaps[int.Parse(groups[4].Value)];
                    ActionMaps.Add(maps);

                    if (string.IsNullOrEmpty(maps.Text))
                    {
                        var text = groups[2].Value;
                        maps.Text = text;
                    }

                    var btn = groups[1].Value;

                    if (string.IsNullOrEmpty(btn))
                    {
                        continue;
                    }

                    // Inserting at the map's own position places the leading text just before it.
                    var insertIndex = this.ActionMaps.Count - 1;
                    this.ActionMaps.Insert(insertIndex, new TextActionMap(btn));
                }
            }
            catch (Exception ex)
            {
                ActionMaps = new List<TextActionMap> { new TextActionMap(pattern) };

                Logger.QuietWarn(ex, "There are some problems in the localization, check the resources.");
            }
        }

        #endregion

        public override string DisplayName
        {
            get { return "FormattedTextViewModel"; }
        }
    }
}

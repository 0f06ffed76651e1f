/*
 * View model pairing a format string, also used as its display name, with a list of TextActionMap
 * entries read through a one-based indexer.
 */
using System;
using System.Collections.Generic;

namespace SolleNix.Utils.Wpf
{
    public class FormattedTextViewModel : ViewModelBase
    {
        public FormattedTextViewModel(string formatString, TextActionMap[] maps = null)
        {
            Initialize(formatString, maps);
        }

        private List<TextActionMap> _actionMaps;

        public string FormatString { get; private set; }

        public List<TextActionMap> ActionMaps
        {
            get { return _actionMaps; }
            private set { _actionMaps = value; }
        }

        public TextActionMap this[int i]
        {
            // One-based: this[1] returns ActionMaps[0]; index 0 or above Count throws.
            get { return ActionMaps[i - 1]; }
        }

        private void Initialize(string formatString, TextActionMap[] maps = null)
        {
            FormatString = formatString;
            // With a null or empty format string the method returns before ActionMaps is set,
            // leaving it null; otherwise null maps become an empty list.
            if (String.IsNullOrEmpty(formatString))
                return;
            maps = maps ?? new TextActionMap[0];
            ActionMaps = new List<TextActionMap>(maps);
        }

        public override string DisplayName
        {
            get
            {
                return FormatString;
            }
        }
    }
}

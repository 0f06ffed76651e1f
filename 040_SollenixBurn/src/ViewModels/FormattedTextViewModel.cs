namespace Sollenix.Burn.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represent a view model for simple linkable text.
    /// </summary>
    public class FormattedTextViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// A pattern to match the entire text.
        /// </summary>
        private const string SPLIT_ALL_PATTERN = @"\[(.*?)\](\({([0-9]+)*?}\))";

        /// <summary>
        /// A pattern to match a link text together with the text before it.
        /// </summary>
        private const string SPLIT_LOCAL_PATTERN = @"([\s\S]*?)\[(.*?)\](\({([0-9]+)*?}\))";

        /// <summary>
        /// A structural separator of actions and links in string format.
        /// </summary>
        private const string SPLIT_SEPARATOR = "})";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormattedTextViewModel"/> class.
        /// </summary>
        /// <param name="formatString">A string with links written as [text]({index}),
        /// where the index points to an action map in <paramref name="maps"/>.</param>
        /// <param name="maps">An argument array with all UI actions that need to be executed in run-time.</param>
        public FormattedTextViewModel(string formatString, TextActionMap[] maps = null)
        {
            this.Init(formatString, maps);
        }

        #endregion

        #region Public properties

        /// <summary>Gets a value of all the action maps.</summary>
        public List<TextActionMap> ActionMaps { get; private set; }

        /// <summary>Gets a specified value of the <see cref="TextActionMap"/> class.</summary>
        /// <param name="i">An index of the item.</param>
        /// <returns>A <see cref="TextActionMap"/> class.</returns>
        public TextActionMap this[int i]
        {
            get
            {
                return this.ActionMaps[i];
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initializes a format string value.
        /// </summary>
        /// <param name="formatString">The string to format.</param>
        /// <param name="maps">Maps of actions to assign to links.</param>
        private void Init(string formatString, TextActionMap[] maps = null)
        {
            try
            {
                this.ActionMaps = new List<TextActionMap>();

                if (maps == null || maps.Length == 0)
                {
                    this.ActionMaps.Add(new TextActionMap(formatString));
                    return;
                }

                if (formatString == null)
                {
                    this.ActionMaps.Add(new TextActionMap(string.Empty));
                    return;
                }

                var pattern = new Regex(SPLIT_ALL_PATTERN);
                var matches = pattern.Matches(formatString);

                if (matches.Count != maps.Length)
                {
                    throw new InvalidOperationException(string.Format("Map items count is {0}, but {1} expected", maps.Length, matches.Count));
                }

                var phrases = formatString.Split(new[] { SPLIT_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var phrase in phrases)
                {
                    var localPattern = new Regex(SPLIT_LOCAL_PATTERN);
                    var localMatches = localPattern.Matches(phrase + SPLIT_SEPARATOR);

                    if (localMatches.Count == 0)
                    {
                        this.ActionMaps.Add(new TextActionMap(phrase));
                        continue;
                    }

                    var groups = localMatches[0].Groups;
                    var pos = int.Parse(groups[4].Value);
                    var existedMap = maps[pos];
                    this.ActionMaps.Add(existedMap);

                    if (string.IsNullOrEmpty(existedMap.Text))
                    {
                        var naturalText = groups[2].Value;
                        existedMap.Text = naturalText;
                    }

                    var textBeforeHyperlink = groups[1].Value;

                    if (!string.IsNullOrEmpty(textBeforeHyperlink))
                    {
                        var beforeLinkIndex = this.ActionMaps.Count - 1;
                        this.ActionMaps.Insert(beforeLinkIndex, new TextActionMap(textBeforeHyperlink));
                    }
                }
            }
            catch (Exception ex)
            {
                this.ActionMaps = new List<TextActionMap>() { new TextActionMap(formatString) };
                SollenixBootstrap.Instance.Logger.Message("There are some problems in the localization, check the resources.", ex);
            }
        }

        #endregion

        public override string DisplayName
        {
            get { return "FormattedTextViewModel"; }
        }
    }
}

using System.Collections.Generic;

using Sollenix.UI.Annotations;

using SolleNix.Utils.Wpf;

using Sollenix.Commons.Extensions;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// Advanced settings list object
    /// </summary>
    public class AdvancedSettingsListUI : AbstractNotifyPropertyChanged
    {
        /// <summary>
        /// Source list as a string
        /// </summary>
        private string sourceAsString;

        /// <inheritdoc />
        public AdvancedSettingsListUI([NotNull] List<string> source)
        {
            //  automatically set blank source if its null
            if (source == null)
            {
                // A null list is replaced by an empty one, so Source is never null and the string
                // form is built from an empty list.
                source = new List<string>();
            }

            // Source keeps the caller's list instance and is never refreshed from SourceAsString,
            // so edits to the string do not flow back into it.
            Source = source;
            SourceAsString = source.ToNormalizedString();
        }

        /// <summary>
        /// Setting value as <see cref="List{T}"/>
        /// </summary>
        public List<string> Source { get; }

        /// <summary>
        /// Setting value as <see cref="string"/>
        /// </summary>
        [CanBeNull]
        public string SourceAsString
        {
            get => sourceAsString;
            set
            {
                if (sourceAsString == value) return;
                sourceAsString = value;
                OnPropertyChanged();
            }
        }
    }
}

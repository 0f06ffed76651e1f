using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Sollenix.UI.Extensions;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// Advanced settings drop list object
    /// </summary>
    /// <typeparam name="TEnum">Type of values in drop list</typeparam>
    public class AdvancedSettingsDropListUI<TEnum> : BaseEnumDropList where TEnum : Enum
    {
        /// <summary>
        /// Currently selected value in drop list
        /// </summary>
        private DropListEnumBaseUI<TEnum> selectedItem;

        /// <summary>
        /// List of all possible values of the enum in the drop list
        /// </summary>
        private List<DropListEnumBaseUI<TEnum>> sourceList;

        /// <inheritdoc />
        public AdvancedSettingsDropListUI(int selectedIndex)
        {
            // Only public static fields are read, which are exactly the enum members, so the list
            // follows declaration order and includes every member, aliases and duplicates of the
            // same value too.
            var sourceEnumItems = EnumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(item => new DropListEnumBaseUI<TEnum>((TEnum)item.GetValue(null)))
                .ToList();

            SourceList = sourceEnumItems;
            // Matches by the member's integer value, not by position; if no member has that value,
            // SelectedItem stays null and SelectedIndex reports -1.
            SelectedItem = SourceList.FirstOrDefault(it => Convert.ToInt32(it.Item) == selectedIndex);
        }

        /// <summary>
        /// Possible values to select in the dop list
        /// </summary>
        public List<DropListEnumBaseUI<TEnum>> SourceList
        {
            get => sourceList;
            private set => sourceList = value;
        }

        /// <summary>
        /// Currently selected item in drop list
        /// </summary>
        public DropListEnumBaseUI<TEnum> SelectedItem
        {
            get => selectedItem;
            set
            {
                // Reference comparison: a new wrapper for the same enum value still counts as a
                // change and raises a notification.
                if (selectedItem == value) return;
                selectedItem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Position of currently selected item in <see cref="SourceList"/>
        /// </summary>
        public override int SelectedIndex => SourceList.IndexOf(SelectedItem);

        /// <summary>
        /// Type of possible values in drop list
        /// </summary>
        public override Type EnumType => typeof(TEnum);
    }
}

namespace Sollenix.UI.Model
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Properties;

    #endregion

    /// <summary>
    /// Utils class for easy presenting enums in lists in UI - each enum is converted to object with localized description
    /// </summary>
    /// <typeparam name="TEnum"></typeparam>
    public class DropListEnumBaseUI<TEnum> where TEnum : Enum
    {

        #region Public properties

        /// <summary>
        /// Enum object
        /// </summary>
        public TEnum Item { get; set; }

        /// <summary>
        /// Description in code
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Localized description
        /// </summary>
        public string LocalDescription { get; set; }

        #endregion

        #region Public constructor

        /// <summary>
        /// Constructor for Drop List
        /// </summary>
        /// <param name="item"></param>
        public DropListEnumBaseUI(TEnum item)
        {
            // Item alone drives Equals, so two entries for the same enum value compare equal
            // whatever their texts.
            Item = item;

            Description = GetDescription(item);

            // Get local description from resx
            var type = typeof(TEnum).Name;
            // Resource key is the enum type name followed by the member name, e.g. a member Always
            // of an enum Mode is looked up as "ModeAlways".
            var key = $"{type}{item}";
            var localDescription = Resources.ResourceManager.GetString(key);

            LocalDescription = localDescription;
            // A missing or empty resource entry falls back to the attribute description, so the
            // list never shows a blank entry.
            if (string.IsNullOrEmpty(LocalDescription))
            {
                LocalDescription = Description;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets description from description attribute 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetDescription(TEnum item)
        {
            var type = item.GetType();
            // A combined flags value or an undefined numeric value has no matching field, so the
            // lookup returns null.
            var fieldInfo = type.GetField(item.ToString());
            if (fieldInfo == null)
            {
                // For values with no named field the code description is empty, and with no
                // resource entry the displayed text is empty too.
                return string.Empty;
            }

            var attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // An empty Description attribute is treated like a missing one and falls back to the
            // member name.
            if (attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
            {
                return item.ToString();                
            }
            return attributes[0].Description;
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Entries built for a different enum type never compare equal, even for the same
            // underlying number.
            if (!(obj is DropListEnumBaseUI<TEnum> o))
            {
                return false;
            }

            return o.Item.Equals(Item);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Equal entries share the same Item and therefore the same Description, so hashing by
            // Description stays consistent with Equals.
            return Description.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Lists bound without a display member show this localized text.
            return LocalDescription;
        }

        #endregion

        #region Public static

        /// <summary>
        /// List of utils objects for TEnum
        /// </summary>
        public static readonly List<DropListEnumBaseUI<TEnum>> SourceList = System.Enum.GetValues(typeof(TEnum))
                                  .Cast<TEnum>()
                                  .Select(item => new DropListEnumBaseUI<TEnum>(item))
                                  .ToList();

        #endregion

    }
}

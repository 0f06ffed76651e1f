using System;
using TinyMessenger;

namespace SolleNix.Utils.Orm
{
	/// <summary>
	/// Wraps a message when a preference changed.
	/// </summary>
    public class PreferenceChangedMessage : ITinyMessage
    {
        /// <summary>
        /// All fields are set once in the constructor, so a message cannot change after it is
        /// published.
        /// </summary>
        private readonly object sender;
        private readonly PreferenceChangeType changeType;
        /// <summary>
        /// Key and value are untyped objects; subscribers must cast them to the types the sender
        /// used.
        /// </summary>
        private readonly object preferenceKey;
		private readonly object preferenceValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="PreferenceChangedMessage"/> class.
		/// </summary>
		/// <param name="sender">The sender of this instance.</param>
		/// <param name="changeType">Type of the change.</param>
		/// <param name="preferenceKey">The preference key.</param>
		/// <param name="preferenceValue">The preference value.</param>
		public PreferenceChangedMessage(object sender, PreferenceChangeType changeType, object preferenceKey, object preferenceValue, Type preferenceType = null)
		{
			// The preference's type, for a removal that carries no value (031 NetworkFilteringService logs it).
			PreferenceType = preferenceType ?? preferenceValue?.GetType();
			// No argument is checked, so any field may be null.
			this.sender = sender;
			this.changeType = changeType;
			this.preferenceKey = preferenceKey;
			this.preferenceValue = preferenceValue;
		}

		/// <summary>
		/// Gets the message sender.
		/// </summary>
		public object Sender
		{
			get { return this.sender; }
		}

		/// <summary>
		/// Gets the type of the change.
		/// </summary>
		public PreferenceChangeType ChangeType
		{
			get { return this.changeType; }
		}

		/// <summary>
		/// Gets the preference key the was changed.
		/// </summary>
		public object PreferenceKey
		{
			get { return this.preferenceKey; }
		}

		/// <summary>
		/// Gets the preference value the was changed.
		/// </summary>
		public object PreferenceValue
		{
			get { return this.preferenceValue; }
		}

		public Type PreferenceType { get; }
	}
}

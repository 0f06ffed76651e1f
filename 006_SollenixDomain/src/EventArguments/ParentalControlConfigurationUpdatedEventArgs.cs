using System;
using System.Runtime.Serialization;
using Sollenix.Domain.ParentalControl;

namespace Sollenix.Domain.EventArguments
{
    /// <summary>
    /// This event is invoked when parental control configuration is updated
    /// </summary>
	[DataContract]
    public class ParentalControlConfigurationUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Contains parental control configuration
        /// </summary>
		[DataMember]
        private readonly ParentalControlConfiguration configuration;

        /// <summary>
        /// ParentalControlConfigurationUpdatedEventArgs constructor
        /// </summary>
        /// <param name="configuration">new parental control configuration</param>
        public ParentalControlConfigurationUpdatedEventArgs(ParentalControlConfiguration configuration)
        {
            // The reference is stored as given, with no copy and no null check, so a later change
            // to the passed configuration shows through this instance.
            this.configuration = configuration;
        }

        /// <summary>
        /// Parental control configuration
        /// </summary>
        public ParentalControlConfiguration Configuration
        {
            // The field is readonly and marked DataMember, so the serializer fills it directly on
            // the receiving side without calling this constructor.
            get { return configuration; }
        }
    }
}

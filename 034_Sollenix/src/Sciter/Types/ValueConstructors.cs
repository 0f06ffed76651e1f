namespace SolleNix.Sciter.Types
{
    using Sollenix.Commons.Model.AdBlocker;

    // The factories and constructors 017's Sciter API services build these messages with, beside
    // the generated messages (as OperationResult's in OperationResultConstructors.cs).

    public sealed partial class BoolValue
    {
        public static BoolValue Wrap(bool value)
        {
            return new BoolValue { Value = value };
        }
    }

    public sealed partial class StringValue
    {
        public static StringValue Wrap(string value)
        {
            return new StringValue { Value = value ?? string.Empty };
        }
    }

    public sealed partial class UInt32Value
    {
        public static UInt32Value Wrap(uint value)
        {
            return new UInt32Value { Value = value };
        }
    }

    public sealed partial class AdvancedSettings
    {
        public AdvancedSettings(WindowsAdvancedSettings windowsAdvancedSettings) : this()
        {
            WindowsAdvancedSettings = windowsAdvancedSettings;
        }
    }

    public sealed partial class ProtectionStateResult
    {
        public ProtectionStateResult(ProtectionState protectionState) : this()
        {
            ProtectionState = protectionState;
        }
    }

    public sealed partial class UserRulesViewStateChangedType
    {
        /// <summary>
        /// The change of the user rules of a filter subscription type (ad blocking or DNS)
        /// </summary>
        public static UserRulesViewStateChangedType Get(FilterSubscriptionType filterSubscriptionType)
        {
            return new UserRulesViewStateChangedType
            {
                Type = filterSubscriptionType == FilterSubscriptionType.Dns ? UserRulesType.Dns : UserRulesType.Adblocking
            };
        }
    }
}

using System;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Sollenix.Global.Model.Protobuf {
	public static class TrackingProtectionSettingsReflection {
		public static FileDescriptor Descriptor => descriptor;

		private static FileDescriptor descriptor;

		/// <summary>
		/// Runs once, on first access to Descriptor, including through
		/// AntiDpiConfiguration.Descriptor, which reads from it. A failure here makes every message
		/// type registered below unusable.
		/// </summary>
		static TrackingProtectionSettingsReflection() {
			// The chunks are joined before decoding, so only the whole text must be valid Base64,
			// with a length that is a multiple of four.
			byte[] descriptorData = Convert.FromBase64String(String.Concat(new string[] {
				"CjpQcm90b2J1Zi9UcmFja2luZ1Byb3RlY3Rpb25TZXR0aW5ncy5wcm90byLH",
				"AQodR2VuZXJhbFRyYWNraW5nUHJvdGVjdGlvblNldHRpbmdzEgwKBFV1aWQY",
				"ASABKAkSEwoLVHJhY2tpbmdVaWQYAiABKAkSOAoIU2V0dGluZ3MYAyABKAlC",
				"JqoCI0FnZ3VhcmQuR2xvYmFsLk1vZGVsLlByb3RvYnVmLlNoYXJlZCKNBAol",
				"VHJhY2tpbmdQcm90ZWN0aW9uU2V0dGluZ3NQcmVzZXQSDAoEVXVpZBgBIAEo",
				"CRIyCgRMZXZlbBgCIAEoDjIkLkFkZ3VhcmQuR2xvYmFsLk1vZGVsLlByb3Rv",
				"YnVmLlNoYXJlZC5MZXZlbBIsCgRBbnRpGAMgASgLMh4uQWRndWFyZC5HbG9i",
				"YWwuTW9kZWwuUHJvdG9idWYuU2hhcmVkEkwKDkFudGlEcGlDb25maWcYBCAB",
				"KAsyNC5BZGd1YXJkLkdsb2JhbC5Nb2RlbC5Qcm90b2J1Zi5TaGFyZWQuQW50",
				"aURwaUNvbmZpZ3VyYXRpb24SUAoQU2VsZkRlc3RydWN0aW9uVGoYBSABKAsy",
				"Ni5BZGd1YXJkLkdsb2JhbC5Nb2RlbC5Qcm90b2J1Zi5TaGFyZWQuU2VsZkRl",
				"c3RydWN0aW9uT2ZUaGlyZFBhcnR5Q29va2llc1NldHRpbmdzElAKEFNlbGZE",
				"ZXN0cnVjdGlvbkZqGAYgASgLMjYuQWRndWFyZC5HbG9iYWwuTW9kZWwuUHJv",
				"dG9idWYuU2hhcmVkLlNlbGZEZXN0cnVjdGlvbk9mRmlyc3RQYXJ0eUNvb2tp",
				"ZXNTZXR0aW5ncxJGCgtIaWRlUmVmZXJlchgHIAEoCzIxLkFkZ3VhcmQuR2xv",
				"YmFsLk1vZGVsLlByb3RvYnVmLlNoYXJlZC5IaWRlUmVmZXJlclNldHRpbmdz",
				"Ek4KD0hpZGVVc2VyQWdlbnRUY3AYCCABKAsyNS5BZGd1YXJkLkdsb2JhbC5N",
				"b2RlbC5Qcm90b2J1Zi5TaGFyZWQuSGlkZVVzZXJBZ2VudFNldHRpbmdzEk4K",
				"D01hc2tJcEFkZHJlc3NZYRgJIAEoCzI1LkFkZ3VhcmQuR2xvYmFsLk1vZGVs",
				"LlByb3RvYnVmLlNoYXJlZC5NYXNrSXBBZGRyZXNzU2V0dGluZ3MiTwoYQW50",
				"aURwaUNvbmZpZ3VyYXRpb24STwoON2xpZW50SGVsbG9TcGxpdFkYBSABKA4y",
				"KC5BZGd1YXJkLkdsb2JhbC5Nb2RlbC5Qcm90b2J1Zi5TaGFyZWQuU3BsaXRZ",
				"YSo6CglTcGxpdFlhTRsKD1RyYWNraW5nU2V0dGluZ3MdCglMZXZlbExvdxAB",
				"EgwKCExldmVsTWlkEAISDQoJTGV2ZWxIaWdoEAM="
			}));
			// The first array lists the file's top-level enums in declaration order, so
			// ClientHelloSplitStrategy is enum 0 and TrackingSettingsLevel is enum 1. Message
			// entries follow the same rule: AntiDpiConfiguration is third, matching its
			// MessageTypes[2] lookup, and its five names follow field numbers 1 to 5. The array
			// after each property list names oneofs; for the last three types it holds
			// OnlyThirdParty.
			descriptor = global::Google.Protobuf.Reflection.FileDescriptor.FromGeneratedCode(descriptorData, new global::Google.Protobuf.Reflection.FileDescriptor[0], new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(new System.Type[2]
			{
				typeof(ClientHelloSplitStrategy),
				typeof(TrackingSettingsLevel)
			}, null, new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo[]
			{
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(GeneralTrackingProtectionSettings), GeneralTrackingProtectionSettings.Parser, new string[2]
				{
					"Enabled",
					"TrackingUid"
				}, null, null, null, null),
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(TrackingProtectionSettingsPreset), TrackingProtectionSettingsPreset.Parser, new string[]
				{
					"Uid",
					"Level",
					"Anti",
					"AntiDpiConfig",
					"SelfDestructionTj",
					"SelfDestructionFj",
					"HideReferer",
					"HideUserAgentTcp",
					"MaskIpAddressYa"
				}, null, null, null, null),
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(AntiDpiConfiguration), AntiDpiConfiguration.Parser, new string[5]
				{
					"Enabled",
					"HttpSpaceJuggling",
					"ClientHelloSplitFragmentSize",
					"HttpSplitFragmentSize",
					"ClientHelloSplitStrategy"
				}, null, null, null, null),
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(SelfDestructionOfThirdPartyCookiesSettings), SelfDestructionOfThirdPartyCookiesSettings.Parser, new string[2]
				{
					"IsEnabled",
					"DaysOld"
				}, null, null, null, null),
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(SelfDestructionOfFirstPartyCookiesSettings), SelfDestructionOfFirstPartyCookiesSettings.Parser, new string[2]
				{
					"IsEnabled",
					"DaysOld"
				}, null, null, null, null),
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(HideRefererSettings), HideRefererSettings.Parser, new string[2]
				{
					"IsEnabled",
					"OnlyThirdParty"
				}, new string[1]
				{
					"OnlyThirdParty"
				}, null, null, null),
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(HideUserAgentSettings), HideUserAgentSettings.Parser, new string[2]
				{
					"IsEnabled",
					"OnlyThirdParty"
				}, new string[1]
				{
					"OnlyThirdParty"
				}, null, null, null),
				new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(MaskIpAddressSettings), MaskIpAddressSettings.Parser, new string[2]
				{
					"IsEnabled",
					"OnlyThirdParty"
				}, new string[1]
				{
					"OnlyThirdParty"
				}, null, null, null)
			}));
		}
	}
}

namespace Sollenix.Service.GrpcMappers
{
	using System.Collections.Generic;
	using System.Linq;
	using Sollenix.Core.AGApi;
	using Sollenix.Global.Model.Protobuf;
	using Sollenix.Global.Model.Settings;
	using SolleNix.Utils.Base.Logging;

	/// <summary>
	/// Helper class for <see cref="ObfuscationSettings"/>.
	/// </summary>
	static class ObfuscationSettingsMapper
	{
		/// <summary>
		/// <see cref="ClientHelloSplitStrategy"/> from <see cref="AGCApi"/>.
		/// </summary>
		static readonly IReadOnlyDictionary<AGCApi.AGSplitPosition, ClientHelloSplitStrategy> MapperTlsToProtobuf =
			new Dictionary<AGCApi.AGSplitPosition, ClientHelloSplitStrategy>
		{
			{ AGCApi.AGSplitPosition.AG_SP_SPLIT_ALL, ClientHelloSplitStrategy.SplitAll },
			{ AGCApi.AGSplitPosition.AG_SP_SPLIT_SERVER_KEY, ClientHelloSplitStrategy.SplitServerKey},
			{ AGCApi.AGSplitPosition.AG_SP_SPLIT_SERVER_NAME, ClientHelloSplitStrategy.SplitServerName},
			{ AGCApi.AGSplitPosition.AG_SP_SPLIT_RECORD, ClientHelloSplitStrategy.SplitRecord},
			{ AGCApi.AGSplitPosition.AG_SP_SPLIT_RANDOMLY, ClientHelloSplitStrategy.SplitRandomly},
			{ AGCApi.AGSplitPosition.AG_SP_SPLIT_DPI, ClientHelloSplitStrategy.SplitDpi},
		};

		/// <summary>
		/// <see cref="AGCApi"/> from <see cref="ClientHelloSplitStrategy"/>.
		/// </summary>
		static readonly IReadOnlyDictionary<ClientHelloSplitStrategy, AGCApi.AGSplitPosition> MapperProtobufToTls =
			MapperTlsToProtobuf.ToDictionary(
				keySelector: kvp => kvp.Value,
				elementSelector: kvp => kvp.Key);

		/// <summary>
		/// Converts <paramref name="clientHelloSplitStrategy"/> to <see cref="ClientHelloSplitStrategy"/>.
		/// </summary>
		/// <param name="clientHelloSplitStrategy"><see cref="AGCApi.AGSplitPosition"/> value to convert.</param>
		/// <returns>Converted <see cref="ClientHelloSplitStrategy"/> value.</returns>
		internal static ClientHelloSplitStrategy ToGrpc(AGCApi.AGSplitPosition clientHelloSplitStrategy)
		{
			if (!MapperTlsToProtobuf.TryGetValue(clientHelloSplitStrategy, out var splitStrategy))
			{
				Logger.Warn(
					"[ObfuscationSettingsMapper.ToGrpc]: Can't get the ClientHelloSplitStrategy from AGSplitPosition {0}",
					clientHelloSplitStrategy);

				// An unmapped position yields the enum's default value, which cannot be told apart
				// from a real mapped value equal to it.
				return default;
			}

			return splitStrategy;
		}

		/// <summary>
		/// Converts <paramref name="splitStrategy"/> to <see cref="AGCApi.AGSplitPosition"/>.
		/// </summary>
		/// <param name="splitStrategy"><see cref="ClientHelloSplitStrategy"/> value to convert.</param>
		/// <returns>Converted <see cref="AGCApi.AGSplitPosition"/> value.</returns>
		internal static AGCApi.AGSplitPosition? ToTls(ClientHelloSplitStrategy splitStrategy)
		{
			if (!MapperProtobufToTls.TryGetValue(splitStrategy, out var clientHelloSplitStrategy))
			{
				Logger.Warn(
					"[ObfuscationSettingsMapper.ToTls]: Can't get the AGSplitPosition from ClientHelloSplitStrategy {0}",
					splitStrategy);

				// Unlike ToGrpc, an unmapped strategy yields null so callers can tell it apart
				// from a real position.
				return null;
			}

			return clientHelloSplitStrategy;
		}
	}
}

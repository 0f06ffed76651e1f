namespace Sollenix.Service.GrpcMappers
{
	using Sollenix.Global.Model.Settings;
	using Google.Protobuf.WellKnownTypes;
	using SolleNix.Utils.Base.Logging;

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using AnnoyancesSettings = Sollenix.Global.Model.Settings.AnnoyancesSettings;

	/// <summary>
	/// Helper class for <see cref="AnnoyancesSettings"/>.
	/// </summary>
	static class AnnoyancesSettingsMapper
	{
		/// <summary>
		/// <see cref="Action{T1,T2}"/> by index to set batch of <see cref="AnnoyancesSettings"/> filters.
		/// </summary>
		static readonly Dictionary<int, Action<AnnoyancesSettings, bool>> Mapper =
			new Dictionary<int, Action<AnnoyancesSettings, bool>>
		{
			{ 21, (x, v) => x.BlockOtherAnnoyances = v },
			{ 20, (x, v) => x.BlockMobileAppBanners = v },
			{ 22, (x, v) => x.BlockWidgets = v },
			{ 19, (x, v) => x.BlockPopups = v },
			{ 18, (x, v) => x.BlockCookieNotices = v }
		};

		/// <summary>
		/// All available <see cref="AnnoyancesSettings"/> filters indexes.
		/// </summary>
		static readonly int[] FilterIndexesAll = Mapper.Keys.ToArray();

		/// <summary>
		/// All available <see cref="AnnoyancesSettings"/> filters indexes.
		/// </summary>
		public static int[] All => FilterIndexesAll;

		/// <summary>
		/// Method to set filter index action by key <see cref="Mapper"/>.
		/// </summary>
		/// <param name="annoyancesSetting">Instance of <see cref="AnnoyancesSettings"/>.</param>
		/// <param name="index">
		/// Index to recognize what filter was changed.
		/// </param>
		/// <param name="value">
		/// New value for filter.
		/// </param>
		public static void Set(
			int index,
			AnnoyancesSettings annoyancesSetting,
			bool value)
		{
			// An unknown index leaves the settings unchanged and only logs a warning.
			if (!Mapper.TryGetValue(index, out var filterSetter))
			{
				Logger.Warn("[AnnoyancesSettingsMapper.Set]: Can't find the setter for an unknown FilterIndexes, index: {0}", index);
				return;
			}

			filterSetter(annoyancesSetting, value);
		}
	}
}

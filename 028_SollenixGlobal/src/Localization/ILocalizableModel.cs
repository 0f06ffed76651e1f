/*
 * Model exposing settable name, description and a list of localization items.
 */
using System.Collections.Generic;

namespace Sollenix.Global.Localization
{
	public interface ILocalizableModel
	{
		string Name { get; set; }

		string Description { get; set; }

		List<LocalizationItem> Localizations { get; set; }
	}
}

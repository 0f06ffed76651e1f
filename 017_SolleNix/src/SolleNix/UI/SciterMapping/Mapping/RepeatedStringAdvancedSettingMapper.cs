/*
 * Copies the string list of an advanced setting between the protobuf model, named here by an
 * alias, and the Sciter type of the same name.
 */
using Sollenix.Commons.Mapping;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using RepeatedStringAdvancedSetting = Sollenix.Global.Model.Protobuf.RepeatedStringAdvancedSetting;

namespace Sollenix.UI.SciterMapping.Mapping;

/// <summary>
/// Maps <see cref="RepeatedStringAdvancedSetting"/> to <see cref="SolleNix.Sciter.Types.RepeatedStringAdvancedSetting"/>.
/// </summary>
[SupportedVersionHash(63448931)]
public class RepeatedStringAdvancedSettingMapper : AutoMapper<RepeatedStringAdvancedSetting, SolleNix.Sciter.Types.RepeatedStringAdvancedSetting>
{
    /// <inheritdoc />
    protected override void MapInternal(RepeatedStringAdvancedSetting source, SolleNix.Sciter.Types.RepeatedStringAdvancedSetting target)
    {
        base.MapInternal(source, target);

        // Clearing first makes the target list equal the source list instead of appending to
        // entries left from an earlier mapping.
        target.Value.Clear();
        target.Value.Add(source.Value);
    }

    /// <inheritdoc />
    protected override void MapInternal(SolleNix.Sciter.Types.RepeatedStringAdvancedSetting source, RepeatedStringAdvancedSetting target)
    {
        base.MapInternal(source, target);

        // The reverse direction follows the same rule of replacing the list instead of appending
        // to it.
        target.Value.Clear();
        target.Value.Add(source.Value);
    }
}

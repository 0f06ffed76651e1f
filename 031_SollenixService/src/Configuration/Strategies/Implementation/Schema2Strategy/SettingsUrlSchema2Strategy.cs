using System.Collections.Generic;
using Sollenix.Service.Configuration.Strategies.Interfaces;

namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;

/// <summary>
/// Settings URL strategy class for schema 2
/// </summary>
public class SettingsUrlSchema2Strategy : SettingsUrlStrategyBase
{
    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="generatorFactory">URL generator factory</param>
    /// <param name="parserFactory">URL parser factory</param>
    public SettingsUrlSchema2Strategy(ISettingsUrlGeneratorFactory generatorFactory, ISettingsUrlParserFactory parserFactory) : base(generatorFactory, parserFactory)
    {
    }

    /// <inheritdoc />
    public override string SchemaVersion => SettingsSchema.V2;

    /// <summary>
    /// List of import parameters.
    /// </summary>
    private static readonly List<string> importParameters = SettingsKey.IMPORT_PARAMETERS;
    /// <summary>
    /// The schema 2 key list is held once in a static field, so every instance returns the same
    /// list object and must never modify it.
    /// </summary>
    protected override List<string> ImportParameters => importParameters;
}

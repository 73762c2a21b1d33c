using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Adds a JSON settings file, read through <see cref="SimplisticJsonConfigurationSource"/>, to the
/// configuration of one key; without a key the file belongs to the default "RevitAddins" key.
/// </summary>
public sealed class ConfigureBuilderWithJsonOptionsSource : IConfigureConfigurationBuilder
{
    public const string DefaultConfigurationKey = "RevitAddins";

    private readonly Func<IServiceProvider, string> _optionsFilePathProvider;

    public ConfigureBuilderWithJsonOptionsSource(string configurationKey, Func<IServiceProvider, string> optionsFilePathProvider)
    {
        Check.IsNotNull(optionsFilePathProvider);
        // Null and empty keys both fall back to the default key. A whitespace-only key is kept as
        // given.
        ConfigurationKey = string.IsNullOrEmpty(configurationKey) ? DefaultConfigurationKey : configurationKey;
        _optionsFilePathProvider = optionsFilePathProvider;
    }

    /// <inheritdoc />
    public string ConfigurationKey { get; }

    /// <inheritdoc />
    public void Build(IServiceProvider serviceProvider, IConfigurationBuilder builder)
    {
        Check.IsNotNull(serviceProvider);
        Check.IsNotNull(builder);
        // The path and the services are resolved on each Build call, not in the constructor.
        // GetRequiredService throws if any of the five services is not registered.
        builder.Add(new SimplisticJsonConfigurationSource(
            _optionsFilePathProvider(serviceProvider),
            serviceProvider.GetRequiredService<ISimplisticJsonConfigurationParser>(),
            serviceProvider.GetRequiredService<IRevitVersionProvider>(),
            serviceProvider.GetRequiredService<IAddinInformationProvider>(),
            serviceProvider.GetRequiredService<ICountryCodeMap>(),
            serviceProvider.GetRequiredService<IFile>()));
    }
}

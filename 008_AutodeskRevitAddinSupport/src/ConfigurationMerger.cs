using Autodesk.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Builds configurations from the registered <see cref="IConfigureConfigurationBuilder"/>s, in the
/// order they were registered, so a later source overrides the values of an earlier one.
/// </summary>
public class ConfigurationMerger : IConfigurationMerger
{
    private readonly IServiceProvider _serviceProvider;

    public ConfigurationMerger(IServiceProvider serviceProvider)
    {
        Check.IsNotNull(serviceProvider);
        _serviceProvider = serviceProvider;
    }

    /// <inheritdoc />
    public IConfigurationRoot BuildConfiguration(string key)
    {
        Check.IsNotNullOrWhitespace(key);
        return Build(configure => string.Equals(configure.ConfigurationKey, key, StringComparison.Ordinal));
    }

    /// <inheritdoc />
    public IConfigurationRoot BuildMergedConfiguration()
    {
        return Build(_ => true);
    }

    private IConfigurationRoot Build(Func<IConfigureConfigurationBuilder, bool> include)
    {
        var builder = new ConfigurationBuilder();
        foreach (IConfigureConfigurationBuilder configure in _serviceProvider.GetServices<IConfigureConfigurationBuilder>().Where(include))
        {
            configure.Build(_serviceProvider, builder);
        }

        return builder.Build();
    }
}

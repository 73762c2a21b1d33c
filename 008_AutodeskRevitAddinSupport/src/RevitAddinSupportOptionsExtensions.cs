using System.IO;
using Autodesk.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Extensions for binding configuration to options
/// </summary>
public static class RevitAddinSupportOptionsExtensions
{
    /// <summary>
    /// Binds the provided <typeparamref name="TOptions"/> type as an options
    /// provider to the service collection and associates it with
    /// the section <paramref name="sectionName"/> of the configuration object.
    /// </summary>
    /// <typeparam name="TOptions">Type for the options to bind</typeparam>
    /// <param name="serviceCollection">Service collection</param>
    /// <param name="sectionName">The name of the section within the resolved configuration block to actually bind to (eg just "Sqlite:Options")</param>
    /// <returns>The same service collection</returns>
    public static IServiceCollection BindOptionsToSection<TOptions>(
        this IServiceCollection serviceCollection,
        string sectionName)
        where TOptions : class
    {
        // Passing null as the configuration key makes the binding read the merged view of every
        // registered source rather than a single keyed one.
        BindOptionsToSection<TOptions>(
            serviceCollection,
            null,
            sectionName);

        return serviceCollection;
    }

    /// <summary>
    /// Binds the provided <typeparamref name="TOptions"/> type as an options
    /// provider to the service collection and associates it with <paramref name="configurationKey"/>
    /// and the section <paramref name="sectionName"/> of the configuration object.
    /// The configuration object is configured with <paramref name="configurationKey"/>
    /// using prior calls to <see cref="ConfigureOptionsJsonFile(IServiceCollection,string,string)"/>
    /// </summary>
    /// <typeparam name="TOptions">Type for the options to bind</typeparam>
    /// <param name="serviceCollection">Service collection</param>
    /// <param name="configurationKey">Custom key to specify which source to use for the options. Do not specify if you want to use all sources. use plugin names and GUID to uniquely identify your options (eg "Plugin3.Window1.Dropdown1.Sqlite")</param>
    /// <param name="sectionName">The name of the section within the resolved configuration block to actually bind to (eg just "Sqlite:Options")</param>
    /// <returns>The same service collection</returns>
    public static IServiceCollection BindOptionsToSection<TOptions>(
        this IServiceCollection serviceCollection,
        string configurationKey,
        string sectionName)
        where TOptions : class
    {
        // Registering the support internals here is what makes IConfigurationMerger resolvable
        // inside the Configure callback below.
        var builder = serviceCollection.AddRevitAddinSupportInternals();

        builder
           .AddOptions<TOptions>()
           .Configure(
                (TOptions options, IConfigurationMerger merger) =>
                {
                    IConfigurationRoot cfg;

                    // A null or empty key selects the merged configuration, so an empty string
                    // behaves the same as omitting the key.
                    if (string.IsNullOrEmpty(configurationKey))
                    {
                        cfg = merger.BuildMergedConfiguration();
                    }
                    else
                    {
                        cfg = merger.BuildConfiguration(configurationKey);
                    }

                    // GetSection never returns null; a missing section binds nothing and leaves
                    // the options at their defaults.
                    IConfigurationSection section = cfg.GetSection(sectionName);

                    // The configuration is rebuilt each time the options are created, so the file
                    // is read again whenever a new options instance is built.
                    section.Bind(options);
                });

        return serviceCollection;
    }

    /// <summary>
    /// Binds the addin settings options file.
    /// </summary>
    /// <example>
    /// ConfigureAddinOptionsJsonFile(serviceCollection,"Plugin1","Plugin1.Settings.Options")
    /// </example>
    /// <param name="serviceCollection">Service collection</param>
    /// <param name="configurationKey">Custom key to specify which source to use for the options. Do not specify if you want to use the default "RevitAddins" key otherwise use plugin names and GUID to uniquely identify your options (eg "Plugin3.Window1.Dropdown1.Sqlite")</param>
    /// <param name="settingsFileName">The name of the options file (relative to the addin folder)</param>
    public static IServiceCollection ConfigureAddinOptionsJsonFile(
        this IServiceCollection serviceCollection,
        string configurationKey,
        string settingsFileName)
    {
        return serviceCollection.ConfigureAddinOptionsJsonFile(configurationKey, (IServiceProvider _) => settingsFileName);
    }

    /// <summary>
    /// Binds the addin settings options file. The path to the settings file will be
    /// constructed using Path.Combine(AddinFolder,settingsFileName).
    /// </summary>
    /// <example>
    /// ConfigureAddinOptionsJsonFile(serviceCollection,"Plugin1",GetAddinSettingsFileName)
    /// </example>
    /// <param name="serviceCollection">Service collection</param>
    /// <param name="configurationKey">Custom key to specify which source to use for the options. Use idiomatic names for the name of your plugins and GUIDs to uniquely identify your options (eg "Plugin3.Window1.Dropdown1.Sqlite")</param>
    /// <param name="settingsFileNameProvider">The name of the options file (relative to the addin folder)</param>
    public static IServiceCollection ConfigureAddinOptionsJsonFile(
        this IServiceCollection serviceCollection,
        string configurationKey,
        Func<IServiceProvider, string> settingsFileNameProvider)
    {
        // The addin folder is resolved lazily from the provider, so IAddinInformationProvider only
        // has to be registered when the options are first built, not when this is called.
        return serviceCollection.ConfigureOptionsJsonFile(configurationKey, (IServiceProvider sp) =>
        {
            string filePath = sp.GetRequiredService<IAddinInformationProvider>().AddinFolder;
            // For example, an addin folder of "C:\Addins\Plugin1" and a file name of
            // "Settings.json" give "C:\Addins\Plugin1\Settings.json".
            return Path.Combine(filePath, settingsFileNameProvider(sp));
        });
    }

    /// <summary>
    /// Binds the provided JSON options file as an options
    /// provider to the service collection and associates it with <paramref name="configurationKey"/>
    /// </summary>
    /// <example>
    /// ConfigureOptionsJsonFile(serviceCollection,"Plugin1",@"C:\Program Files\Autodesk\Revit 2025\Addins\2025\Plugin1.Settings.Options")
    /// </example>
    /// <param name="serviceCollection">Service collection</param>
    /// <param name="configurationKey">Custom key to specify which source to use for the options. Do not specify if you want to use the default "RevitAddins" key otherwise use plugin names and GUID to uniquely identify your options (eg "Plugin3.Window1.Dropdown1.Sqlite")</param>
    /// <param name="optionsFilePath">The path to the options file</param>
    /// <remarks>You must directly or indirectly call <see cref="RevitAddinSupportServiceCollectionExtensions.AddRevitAddinSupport{TApplication}"/>,<see cref="ServiceCollectionExtensions.AddRevitAPIUIAdapters(IServiceCollection)"/> and <see cref="RevitApplication{TApplication}.AddServices"/> to use this method</remarks>
    /// <returns>The same service collection</returns>
    public static IServiceCollection ConfigureOptionsJsonFile(
        this IServiceCollection serviceCollection,
        string configurationKey,
        string optionsFilePath)
    {
        return serviceCollection.ConfigureOptionsJsonFile(configurationKey, (IServiceProvider _) => optionsFilePath);
    }

    /// <summary>
    /// Binds the provided JSON options file as an options
    /// provider to the service collection and associates it with <paramref name="configurationKey"/>
    /// </summary>
    /// <example>
    /// ConfigureOptionsJsonFile(serviceCollection,"Plugin1",(sp)=> GetOptionsPath(sp))
    /// </example>
    /// <param name="serviceCollection">Service collection</param>
    /// <param name="configurationKey">Custom key to specify which source to use for the options. Do not specify if you want to use the default "RevitAddins" key otherwise use idiomatic names for the name of your plugins and GUIDs to uniquely identify your options (eg "Plugin3.Window1.Dropdown1.Sqlite")</param>
    /// <param name="optionsFilePathProvider">The function that provides the path to the options file</param>
    /// <remarks>You must directly or indirectly call <see cref="RevitAddinSupportServiceCollectionExtensions.AddRevitAddinSupport{TApplication}"/>,<see cref="ServiceCollectionExtensions.AddRevitAPIUIAdapters(IServiceCollection)"/> and <see cref="RevitApplication{TApplication}.AddServices"/> to use this method</remarks>
    /// <returns>The same service collection</returns>
    public static IServiceCollection ConfigureOptionsJsonFile(
        this IServiceCollection serviceCollection,
        string configurationKey,
        Func<IServiceProvider, string> optionsFilePathProvider)
    {
        // Each call adds one more transient source registration, so calling it twice with the same
        // key registers that source twice.
        serviceCollection
            .AddTransient<IConfigureConfigurationBuilder>(
            (provider) => new ConfigureBuilderWithJsonOptionsSource(configurationKey, optionsFilePathProvider)
            );

        return serviceCollection;
    }
}

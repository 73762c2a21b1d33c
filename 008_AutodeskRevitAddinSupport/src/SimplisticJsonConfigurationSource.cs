/*
 * Configuration source that checks and stores a non-blank file path along with the parser,
 * version, add-in, country-code and file services. Build creates a new
 * SimplisticJsonConfigurationProvider from them. Each call returns a fresh provider, but every
 * provider shares the one parser instance, whose dictionary is reused between parses.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;

using Microsoft.Extensions.Configuration;

namespace Autodesk.Revit.Addin.Support;

public sealed class SimplisticJsonConfigurationSource : IConfigurationSource
{
    private readonly string _filePath;
    private readonly ISimplisticJsonConfigurationParser _parser;
    private readonly IRevitVersionProvider _revitVersionProvider;
    private readonly IAddinInformationProvider _addinInformationProvider;
    private readonly ICountryCodeMap _countryCodeMap;
    private readonly IFile _fileSupport;

    public SimplisticJsonConfigurationSource(string filePath, ISimplisticJsonConfigurationParser parser, IRevitVersionProvider revitVersionProvider, IAddinInformationProvider addinInformationProvider, ICountryCodeMap countryCodeMap, IFile fileSupport)
    {
        Check.IsNotNullOrWhitespace(filePath);
        Check.IsNotNull(parser);
        Check.IsNotNull(revitVersionProvider);
        Check.IsNotNull(addinInformationProvider);
        Check.IsNotNull(countryCodeMap);
        Check.IsNotNull(fileSupport);

        _filePath = filePath;
        _parser = parser;
        _revitVersionProvider = revitVersionProvider;
        _addinInformationProvider = addinInformationProvider;
        _countryCodeMap = countryCodeMap;
        _fileSupport = fileSupport;
    }

    /// <summary>
    /// Called by the configuration builder; the returned provider reads the file when its Load
    /// runs.
    /// </summary>
    public IConfigurationProvider Build(IConfigurationBuilder builder)
    {
        return new SimplisticJsonConfigurationProvider(_filePath, _parser, _revitVersionProvider, _addinInformationProvider, _countryCodeMap, _fileSupport);
    }
}

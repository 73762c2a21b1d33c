/*
 * Loads configuration by parsing the stream into flat keys, then replacing three placeholders in
 * every non-null value. {REVITYEAR} becomes the Revit year, {ADDINFILEVERSION} the add-in file
 * version, and {REVITHELPLANGCODE} the help country code. The result is stored as a
 * case-insensitive Data dictionary. Null values from empty elements stay null through the
 * null-conditional chain.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;

namespace Autodesk.Revit.Addin.Support;

public sealed class SimplisticJsonConfigurationProvider : SimplisticFileConfigurationProvider
{
    private readonly ISimplisticJsonConfigurationParser _parser;
    private readonly IRevitVersionProvider _revitVersionProvider;
    private readonly IAddinInformationProvider _addinInformationProvider;
    private readonly ICountryCodeMap _countryCodeMap;

    public SimplisticJsonConfigurationProvider(string filePath, ISimplisticJsonConfigurationParser parser, IRevitVersionProvider revitVersionProvider, IAddinInformationProvider addinInformationProvider, ICountryCodeMap countryCodeMap, IFile fileSupport) : base(filePath, fileSupport)
    {
        Check.IsNotNull(parser);
        Check.IsNotNull(revitVersionProvider);
        Check.IsNotNull(addinInformationProvider);
        Check.IsNotNull(countryCodeMap);
        _parser = parser;
        _revitVersionProvider = revitVersionProvider;
        _addinInformationProvider = addinInformationProvider;
        _countryCodeMap = countryCodeMap;
    }

    public override void Load(Stream stream)
    {
        var data = _parser.ParseJson(stream);
        var revitYear = _revitVersionProvider.RevitYear;
        var addinFileVersion = _addinInformationProvider.FileVersion;
        string helpLanguageCode = _countryCodeMap.RevitHelpCountryCode;
        // Building a new dictionary copies the parser's output, so a later parse on the shared
        // parser does not alter Data. Replace is case-sensitive, so "{revityear}" is left as is;
        // "v{ADDINFILEVERSION}" with version "1.2" becomes "v1.2".
        Data = data.ToDictionary(x => x.Key, x => x.Value?.Replace("{REVITYEAR}", revitYear)
           ?.Replace("{ADDINFILEVERSION}", addinFileVersion)
           ?.Replace("{REVITHELPLANGCODE}", helpLanguageCode), StringComparer.OrdinalIgnoreCase);
    }
}

using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Maps the user's UI culture to the three-letter language code the help pages are named by
/// ("ENU", "DEU", "FRA", ...); a culture without one gives "ENU".
/// </summary>
public class CountryCodeMap : ICountryCodeMap
{
    private const string DefaultCode = "ENU";

    private readonly ICulture _culture;

    public CountryCodeMap(ICulture culture)
    {
        Check.IsNotNull(culture);
        _culture = culture;
    }

    /// <inheritdoc />
    public string RevitHelpCountryCode
    {
        get
        {
            var culture = _culture.CurrentUICulture;
            // The invariant culture's code is "IVL", which names no help language.
            if (culture == null || string.IsNullOrEmpty(culture.Name))
            {
                return DefaultCode;
            }

            return culture.ThreeLetterWindowsLanguageName;
        }
    }
}

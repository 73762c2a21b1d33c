/*
 * Exposes a single country code string used for Revit help lookups.
 */
namespace Autodesk.Revit.Addin.Support
{
    public interface ICountryCodeMap
    {
        string RevitHelpCountryCode { get; }
    }
}

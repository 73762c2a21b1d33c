/*
 * Exposes the current culture and current UI culture for substitution in tests.
 */
using System.Globalization;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface ICulture
    {
        CultureInfo CurrentCulture { get; }

        CultureInfo CurrentUICulture { get; }
    }
}

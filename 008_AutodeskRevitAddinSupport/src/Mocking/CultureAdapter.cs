/*
 * Implements ICulture by reading the live CultureInfo values on each get, so callers can
 * substitute a fixed culture in tests.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class CultureAdapter : ICulture
    {
        public CultureInfo CurrentCulture => CultureInfo.CurrentCulture;

        public CultureInfo CurrentUICulture => CultureInfo.CurrentUICulture;
    }
}

/*
 * Walks the application's loaded external applications in their listed order and returns the first
 * one of type T, or null if none matches.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.Support;

[ExcludeFromCodeCoverage]
internal static class UIApplicationExtensions
{
    public static IRevitApplication? GetOurApplication<T>(this UIApplication application) where T : IRevitApplication
    {
        foreach (object item in application.LoadedApplications)
        {
            if (item is T t)
            {
                var candidate = t;
                return candidate;
            }
        }

        return null;
    }
}

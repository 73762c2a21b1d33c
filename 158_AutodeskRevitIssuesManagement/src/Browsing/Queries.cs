namespace Autodesk.Revit.Issues.Management.Browsing;

/// <summary>
/// Placeholder: the browser options import its members statically but use none.
/// </summary>
public static class Queries
{
}

/*
 * Builds a help link, optionally for a given help id value.
 */
namespace Autodesk.Revit.Issues.Management.Configuration
{
    public interface IHelpLinkProvider
    {
        string GetHelpLink(string? hidValue = null);
    }
}

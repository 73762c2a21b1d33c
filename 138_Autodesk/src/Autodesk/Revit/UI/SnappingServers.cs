/*
 * Declares no named values, so only cast integers such as zero exist.
 */
namespace Autodesk.Revit.UI
{
    public enum SnappingServers
    {

    }
}

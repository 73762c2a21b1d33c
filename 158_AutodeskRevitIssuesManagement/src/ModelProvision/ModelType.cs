/*
 * Model sources: Unknown, DesktopConnector or RCW.
 */
namespace Autodesk.Revit.Issues.Management.ModelProvision;

public enum ModelType
{
    Unknown,
    DesktopConnector,
    RCW
}

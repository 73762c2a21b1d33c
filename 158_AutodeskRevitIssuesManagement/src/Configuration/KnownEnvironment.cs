/*
 * The known environments the add-in can be configured against.
 */
namespace Autodesk.Revit.Issues.Management.Configuration;

public enum KnownEnvironment
{
    Production,
    Staging,
    Qa,
    Local
}

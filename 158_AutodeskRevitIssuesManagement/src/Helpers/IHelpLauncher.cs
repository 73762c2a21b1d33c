/*
 * Opens help, optionally at a specific help id.
 */
namespace Autodesk.Revit.Issues.Management.Helpers;

public interface IHelpLauncher
{
    void Launch(string? helpId = null);
}

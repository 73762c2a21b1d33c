namespace Autodesk.Revit.Issues.Management.Browsing;

/// <summary>
/// Script-facing host object registered with the browser under its host object name.
/// </summary>
public interface IActiveModelHostObject
{
}

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// The issues dockable pane.
/// </summary>
public interface IIssuesPane : IRiaDockablePane
{
}

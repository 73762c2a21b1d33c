/*
 * Supplies one URI string for associated models.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IAssociatedModelsWebBrowserOptions
{
	string AssociatedModelsUri { get; }
}

/*
 * Vertical placement options for an item, exposed by IItem.VerticalAlignment.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum VerticalAlignment
{
	Top,
	Center,
	Bottom,
	Stretch
}

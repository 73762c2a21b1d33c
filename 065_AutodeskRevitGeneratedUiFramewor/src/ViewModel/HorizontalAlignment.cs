/*
 * Horizontal placement options for an item, exposed by IItem.HorizontalAlignment.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum HorizontalAlignment
{
	Left,
	Center,
	Right,
	Stretch
}

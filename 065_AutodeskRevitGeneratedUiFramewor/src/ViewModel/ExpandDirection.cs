/*
 * Lists the four directions in which an element can expand.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum ExpandDirection
{
	Left,
	Right,
	Up,
	Down,
}

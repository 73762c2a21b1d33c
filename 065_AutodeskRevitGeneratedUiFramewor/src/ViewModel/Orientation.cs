/*
 * Two orientations; Vertical comes first, so it is the zero value.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum Orientation
{
	// Text direction
	Vertical,
	Horizontal
}

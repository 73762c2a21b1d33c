/*
 * Window corners to anchor to; None comes first, so it is the zero value.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum WindowAnchorCorner
{
	None,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight
}

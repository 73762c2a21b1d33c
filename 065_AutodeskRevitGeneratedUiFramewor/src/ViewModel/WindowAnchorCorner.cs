namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

/// <summary>
/// Corner of the window used as the anchor.
/// </summary>
public enum WindowAnchorCorner
{
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight
}

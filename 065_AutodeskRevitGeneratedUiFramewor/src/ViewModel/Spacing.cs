/*
 * Named spacing sizes; Unspecified comes first, so it is the zero value.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum Spacing
{
	Unspecified,
	Tiny,
	Small,
	Medium,
	Normal,
	Large,
	Wide,
	Button,
	Window
}

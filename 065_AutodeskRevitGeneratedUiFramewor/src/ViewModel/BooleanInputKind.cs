/*
 * Lists the two presentations a boolean input can take.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum BooleanInputKind
{
	CheckBox,
	Toggle
}

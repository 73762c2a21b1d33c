/*
 * Lists the two presentations a choice input can take.
 */
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public enum ChoiceInputKind
{
	DropDown,
	ListBox
}

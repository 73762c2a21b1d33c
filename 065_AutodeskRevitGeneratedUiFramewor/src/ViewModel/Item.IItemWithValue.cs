namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public interface IItemWithValue : IItem
{
#if !GENERATEDUI_INTERNAL
	string ValueForUiAsString { get; set; }

	bool? TrySetValueForUiAsString(string text);
#endif
}

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

/// <summary>
/// Named spacing steps, ordered from none to largest.
/// </summary>
public enum Spacing
{
	None,
	Xxs,
	Xs,
	S,
	M,
	L,
	Xl,
	Xxl
}

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

/// <summary>
/// Numeric input specific members but not accessible through the public API.
/// </summary>
internal interface INumericInputUiAccessor : ITextInputUiAccessor
{
	/// <summary>
	/// Gates the step buttons, for example at a bound.
	/// </summary>
	bool CanIncrement();
	bool CanDecrement();
	void Increment();
	void Decrement();
}

namespace Autodesk.Revit.GeneratedUi.Framework.DialogModel;

/// <summary>
/// Interface that defines a factory to generate GeneratedUI view.
/// </summary>
internal interface IViewFactory
{
	/// <summary>
	/// Gets GeneratedUI view.
	/// </summary>
	/// <returns>The GeneratedUI view.</returns>
	IViewProxy Generate();
}

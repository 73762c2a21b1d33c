namespace Autodesk.Revit.GeneratedUi.Framework.Automation;

/// <summary>
/// The dialog event data.
/// </summary>
public class AutomationEventData
{
	/// <summary>
	/// Gets or sets the dialog id.
	/// </summary>
	public string DialogId { get; set; }

	/// <summary>
	/// Gets or sets the item id.
	/// </summary>
	public string ItemId { get; set; }

	/// <summary>
	/// Gets or sets the event action name.
	/// </summary>
	public string Action { get; set; }

	/// <summary>
	/// Gets or sets the event action value.
	/// </summary>
	public string Value { get; set; }
}

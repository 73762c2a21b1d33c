using System;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.Automation;

/// <summary>
/// The dialog automation client used for recording and command replay.
/// The consumer should implement the recording and command replay.
/// </summary>
public interface IAutomationClient
{
	/// <summary>
	/// Gets or sets the event handler for record or perform action in the system.
	/// </summary>
	Action<AutomationEventData> OnEvent { get; set; }

	/// <summary>
	/// Gets or sets the event handler for replaying an event previously captured in the system.
	/// </summary>
	Action<AutomationEventData> PlayEvent { get; set; }

	/// <summary>
	/// Subscribes the specified dialog.
	/// </summary>
	/// <param name="dialog">The dialog.</param>
	void Subscribe(IDialog dialog);

	/// <summary>
	/// Unsubscribes the specified dialog.
	/// </summary>
	/// <param name="dialog">The dialog.</param>
	void Unsubscribe(IDialog dialog);
}

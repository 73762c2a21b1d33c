using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.Automation;

/// <summary>
/// Provides support for automation tasks, including event handling and dialog management.
/// </summary>
public class AutomationSupport
{
    /// <summary>
    /// Gets or sets the automation client used for handling automation events and command replay operations.
    /// Set it to null will stop the record and command replay.
    /// The generated UI framework doesn't configure an AutomationClient by default.
    /// An automation system (e.g., a Revit journal-based recorder) must set this property if needed.
    /// </summary>
    public static IAutomationClient AutomationClient { get; set; }

    /// <summary>
    /// Handles an event based on the specified event data.
    /// </summary>
    /// <param name="eventData">The event data that contains information about the event to be processed. Cannot be null.</param>
    internal static void OnEvent(AutomationEventData eventData) => AutomationClient?.OnEvent?.Invoke(eventData);

    /// <summary>
    /// Subscribes the specified dialog to automation events.
    /// </summary>
    /// <param name="dialog">The dialog to subscribe. Must not be null.</param>
    internal static void Subscribe(IDialog dialog) => AutomationClient?.Subscribe(dialog);

    /// <summary>
    /// Unsubscribes the specified dialog from automation events.
    /// </summary>
    /// <param name="dialog">The dialog to unsubscribe. Must not be null.</param>
    internal static void Unsubscribe(IDialog dialog) => AutomationClient?.Unsubscribe(dialog);
}

using AddInJournalClient;
using System;
using System.Collections.Generic;
using System.Linq;
using AddInJournalEngine;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;

namespace Autodesk.Revit.GeneratedUi.Framework.Automation;

/// <summary>
/// The implementation of automation client based on Revit Journaling System.
/// </summary>
public class RevitAutomationClient : IAutomationClient
{
	/// <summary>
	/// Record the dialog event data to the journal.
	/// </summary>
	/// <param name="eventData">The dialog event data.</param>
	private static void Record(AutomationEventData eventData)
	{
		// With no value the record reads "GeneratedUI(D).Action(I)"; with a value it becomes
		// "GeneratedUI(D).Action(I,encoded)", and PlaybackJournal splits it back into these parts.
		string record = eventData.Value == null
			? $"GeneratedUI({eventData.DialogId}).{eventData.Action}({eventData.ItemId})"
			: $"GeneratedUI({eventData.DialogId}).{eventData.Action}({eventData.ItemId},{JournalParser.Encode(eventData.Value)})";
		JournalWriter.WriteAddInEvent(record);
	}

	/// <summary>
	/// Playback a command from the journal.
	/// </summary>
	/// <param name="journal">A UI command logged in the journal (for example: "GeneratedUI(TestDialog1).Select(ItemListBox, 1)").</param>
	private static void PlaybackJournal(string journal)
	{
		ArgumentNullException.ThrowIfNull(journal);
		//A UI command logged in the journal (for example: "GeneratedUI(TestDialog1).Select(ItemListBox, 1)")
		//consists of two parts which are exhaustedly split by the dot character, which are corresponding to DialogId,<Action, Value>.
		//In the action part, the first parameter is the item id and the second one is the value.
		IList<string> commandSplittedList = JournalParser.SplitWithDot(journal);
		// Parts that are absent from the journal line stay null, and Playback then decides whether
		// that is fatal.
		string dialogId = null, action = null, itemId = null, value = null;
		if (commandSplittedList != null && commandSplittedList.Count > 0)
		{
			IList<string> dialogValues = JournalParser.GetMethodParameters(commandSplittedList[0]);
			if (dialogValues != null)
			{
				dialogId = dialogValues.Count > 0 ? dialogValues[0] : null;
			}
		}
		if (commandSplittedList != null && commandSplittedList.Count > 1)
		{
			IList<string> values = JournalParser.GetMethodParameters(commandSplittedList[1]);
			if (values != null)
			{
				// The action name is taken only when the parameter list parses, so a bare method
				// with no parentheses leaves action null.
				action = JournalParser.GetMethodName(commandSplittedList[1]);
				itemId = values.Count > 0 ? values[0] : null;
				value = values.Count > 1 ? values[1] : null;
			}
		}
		AutomationEventData eventData = new AutomationEventData
		{
			DialogId = dialogId,
			ItemId = itemId,
			Action = action,
			Value = value
		};
		Playback(eventData);
	}

	/// <summary>
	/// Replay one simple action captured in the dialog automation event data.
	/// </summary>
	/// <param name="eventData">The dialog automation event data.</param>
	private static void Playback(AutomationEventData eventData)
	{
		ArgumentNullException.ThrowIfNull(eventData);
		// The dialog must still be subscribed, which means shown and not yet closed, or the null
		// check below throws.
		var dialog = s_automationClient.GetDialogById(eventData.DialogId);
		ArgumentNullException.ThrowIfNull(dialog);
		// Closing is dialog level and needs no item, so it returns before the item lookup.
		if (string.Equals(eventData.Action, "CloseWindow"))
		{
			// Find the right dialog and close it without recording events
			if (dialog is Dialog dialogInner)
			{
				// This path resets the skip flag so the view's close is handled as a replayed user
				// close rather than a programmatic Close.
				dialogInner.ReplayWindowClosed();
				return;
			}
		}

		var item = dialog?.FindAutomationItem(eventData.ItemId);
		// A replayed action on an id that was never registered through AddAutomationItem throws
		// here.
		ArgumentNullException.ThrowIfNull(item);

		// Handle Command firstly by raising Click event.
		if (item is ICommandUiAccessor command)
		{
			command.RaiseExecute(command, EventArgs.Empty);
		}
		// Handle item whose value can be set from a string.
		else if (item is IItemWithValue itemWithValue)
		{
			bool? setSuccess = itemWithValue.TrySetValueForUiAsString(eventData.Value);
			// Only an explicit false fails; a null result from TrySetValueForUiAsString is
			// accepted.
			if (setSuccess == false)
			{
				throw new InvalidOperationException($"\"{eventData.Value}\" can not replayed for {eventData.ItemId}");
			}
		}
	}

	private static RevitAutomationClient s_automationClient;

	/// <inheritdoc />
	public Action<AutomationEventData> OnEvent { get; set; }

	/// <inheritdoc />
	public Action<AutomationEventData> PlayEvent { get; set; }

	/// <summary>
	/// Initializes the automation client.
	/// </summary>
	public static void Init()
	{
		// Init runs once; later calls keep the first client and its hooks.
		if (s_automationClient != null) return;
		s_automationClient = new RevitAutomationClient
		{
			OnEvent = Record,
			PlayEvent = Playback
		};
		GeneratedUIJournalManager.PlayEvent = PlaybackJournal;
		AutomationSupport.AutomationClient = s_automationClient;
	}

	/// <summary>
	/// Dialogs are matched by reference for subscription, while lookup uses Id, so two live dialogs
	/// with the same Id resolve to the first one added.
	/// </summary>
	private readonly List<IDialog> _subscribedDialogs = [];

	/// <inheritdoc />
	public void Subscribe(IDialog dialog)
	{
		if (dialog == null || _subscribedDialogs.Contains(dialog))
		{
			return;
		}

		_subscribedDialogs.Add(dialog);
	}

	/// <inheritdoc />
	public void Unsubscribe(IDialog dialog)
	{
		if (dialog == null || !_subscribedDialogs.Contains(dialog))
		{
			return;
		}

		_subscribedDialogs.Remove(dialog);
	}

	/// <summary>
	/// Gets the dialog with the specified ID assigned to dialog.
	/// </summary>
	/// <param name="Id">The specified ID assigned to dialog.</param>
	/// <returns>The dialog with the specified ID assigned to dialog.</returns>
	public IDialog GetDialogById(string Id)
	{
		// Returns null when no subscribed dialog has this Id.
		return _subscribedDialogs.FirstOrDefault(d => d.Id == Id);
	}
}

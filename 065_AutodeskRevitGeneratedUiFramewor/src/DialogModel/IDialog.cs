/*
 * Defines the public dialog contract plus an internal accessor through which the view layer
 * reaches a dialog's proxy, result and lifecycle events. Dialog implements both. Showing a dialog
 * subscribes it to automation, and replay first finds the dialog by Id and then finds one of its
 * items by id.
 */
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using System;
using System.Collections.ObjectModel;

namespace Autodesk.Revit.GeneratedUi.Framework.DialogModel;

public interface IDialog : Autodesk.Revit.GeneratedUi.Framework.Automation.IHasId, System.ComponentModel.INotifyPropertyChanged
{
	object WindowInstance { get; }
	string HelpId { get; set; }
	Func<bool> ShowContextHelp { get; set; }
	string Title { get; set; }
	uint Version { get; }
	Item Content { get; set; }
	Item ActionContent { get; set; }
	ReadOnlyCollection<byte[]> ImageResourceCollection { get; }
	bool HasTopPadding { get; }
	bool HasBottomPadding { get; }
	double MinWidth { get; }
	double MinHeight { get; }
	double Width { get; }
	double Height { get; }
	double MaxWidth { get; }
	double MaxHeight { get; }
	DialogStartupLocation StartupLocation { get; }
	DialogResizeMode ResizeMode { get; }
	/// <summary>
	/// Dialog returns -1 here when no view proxy could be built; otherwise it returns the proxy's
	/// result.
	/// </summary>
	int DoModal(nint ownerHWnd);
	void DoModeless(nint ownerHWnd = 0);
	void DoFlyBar(nint ownerHWnd);
	void Close(int result = 0);
	/// <summary>
	/// Dialog ignores items with null or whitespace ids, and a later item with the same id replaces
	/// the earlier one.
	/// </summary>
	void AddAutomationItem(IItem item);
	bool RemoveAutomationItem(string itemId);
	IItem FindAutomationItem(string itemId);
}

internal interface IDialogUiAccessor
{
	IViewProxy ViewProxy { get; }
	int Result { get; }
	/// <summary>
	/// Dialog sets this in Close and clears it in ReplayWindowClosed.
	/// </summary>
	bool IsSkipRecordingWindowClosed { get; }
	bool SetFocus(string Id);
	void RecordToJournal_WindowClosed();

	void RaiseInitialized(object sender, EventArgs e);

	void RaiseLoaded(object sender, EventArgs e);

	void RaiseSourceInitialized(object sender, EventArgs e);

	void RaiseContentRendered(object sender, EventArgs e);

	void RaiseSizeChanged(object sender, EventArgs e);

	void RaiseClosed(object sender, EventArgs e);

	event EventHandler Initialized;
	event EventHandler Loaded;
	event EventHandler SourceInitialized;
	event EventHandler ContentRendered;
	event EventHandler SizeChanged;
	event EventHandler Closed;
}

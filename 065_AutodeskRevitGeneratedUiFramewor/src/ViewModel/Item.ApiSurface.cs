using System;
using System.Collections.Generic;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

internal interface ISelectorUiAccessor
{
	List<Object> InternalSelectedItems { get; }

	event EventHandler SelectionChanged;
	void RaiseSelectionChanged(object sender, EventArgs e);
}

internal interface ICommandUiAccessor
{
	event EventHandler Execute;

	void RaiseExecute(object sender, EventArgs e);
}

internal interface ITextInputUiAccessor
{
#if !GENERATEDUI_INTERNAL
	public string EditingText { get; set; }
#else
	string EditingText { get; set; }
#endif
	event EventHandler EditingTextChanged;
}

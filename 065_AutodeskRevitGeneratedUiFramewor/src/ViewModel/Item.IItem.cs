/*
 * Common contract for view-model items: identity from IHasId plus enabled state and alignment.
 * Dialogs register these items by id.
 */
using System;
using System.ComponentModel;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;

public interface IItem : Autodesk.Revit.GeneratedUi.Framework.Automation.IHasId, INotifyPropertyChanged
{
	bool IsEnabled { get; set; }

	event EventHandler IsEnabledChanged;

	VerticalAlignment VerticalAlignment { get; set; }
	HorizontalAlignment HorizontalAlignment { get; set; }
}

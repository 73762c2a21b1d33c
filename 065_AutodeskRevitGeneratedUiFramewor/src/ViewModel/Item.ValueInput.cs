/*
 * Typed value input. Replay sets it through the string form from IItemWithValue and throws when
 * TrySetValueForUiAsString returns false.
 */
using System;
using Autodesk.Revit.GeneratedUi.Framework.Properties;

#pragma warning disable IDE0130 // match namespace to directory structure
namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel;
#pragma warning restore IDE0130 // match namespace to directory structure

public interface IValueInput<T> : IItemWithValue
{
	T Value { get; set; }
	T ValueForUi { get; set; }

	event EventHandler ValueChanged;
}

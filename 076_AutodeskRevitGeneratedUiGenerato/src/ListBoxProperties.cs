/*
 * Keeps a ListBox's selection and an attached list of selected objects in step in both directions.
 * Setting the attached list copies its items into SelectedItems, while callers pass
 * valueChangedFromUi as true to write a list into the attached property. A per-ListBox flag stops
 * one direction from re-triggering the other.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf;

internal static class ListBoxProperties
{
	internal static readonly DependencyProperty InternalSelectedItemsProperty =
		DependencyProperty.RegisterAttached(
			"InternalSelectedItems",
			typeof(List<object>),
			typeof(ListBoxProperties),
			new FrameworkPropertyMetadata(default(List<object>), OnSelectedItemsChanged)
		);

	internal static List<object> GetInternalSelectedItems(DependencyObject target) =>
		(List<object>) target.GetValue(InternalSelectedItemsProperty);

	internal static void SetInternalSelectedItems(DependencyObject target, List<object> value) =>
		target.SetValue(InternalSelectedItemsProperty, value);

	/// <summary>
	/// This flag is set only while SyncWithDataContext runs. Writing the attached list from the UI
	/// side fires OnSelectedItemsChanged again, and the flag turns that call into a no-op.
	/// </summary>
	private static readonly DependencyProperty IsSyncActiveProperty =
		DependencyProperty.RegisterAttached(
			"IsSyncActive",
			typeof(bool),
			typeof(ListBoxProperties),
			new PropertyMetadata(false)
		);

	private static bool GetIsSyncActive(DependencyObject d) => (bool) d.GetValue(IsSyncActiveProperty);

	private static void SetIsSyncActive(DependencyObject d, bool value) => d.SetValue(IsSyncActiveProperty, value);

	private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		// Validate
		if (d is not ListBox listBox)
		{
			return;
		}

		// Synchronize the lists
		SyncWithDataContext(listBox, (List<object>) e.NewValue, false);
	}

	internal static void SyncWithDataContext
	(
		ListBox listBox,
		List<object>? selectedItems,
		bool valueChangedFromUi
	)
	{
		// Guard against concurrent calls
		if (GetIsSyncActive(listBox))
		{
			return;
		}

		SetIsSyncActive(listBox, true);
		
		// Synchronize the selected items
		selectedItems ??= [];
		// A null list counts as empty, so a null from either side leaves no selection.
		if (valueChangedFromUi)
		{
			SetInternalSelectedItems(listBox, selectedItems);
		}
		else
		{
			listBox.SelectedItems.Clear();
			foreach (var selectedItem in selectedItems)
			{
				listBox.SelectedItems.Add(selectedItem);
			}
		}
		
		SetIsSyncActive(listBox, false);
	}
}

/*
 * Attached behaviour that turns a ComboBox into a type-to-filter list. Setting EnableFiltering to
 * true makes the box editable and hooks Loaded and ItemsSource changes. Those hooks install a
 * prefix filter on the default collection view of its items. The filter reads the template's
 * editable TextBox and a private attached flag on the ComboBox. Key-up in the text box sets that
 * flag and refreshes the view, while opening the drop-down with empty text clears it so the full
 * list shows. Because the filter sits on the default view, every control bound to the same
 * collection sees the same filtering.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    public static class ComboBoxFilterBehavior
    {
        // Internal attached property (controls filtering Predicate)
        private static readonly DependencyProperty IsFilteringActiveProperty =
            DependencyProperty.RegisterAttached(
                "IsFilteringActive",
                typeof(bool),
                typeof(ComboBoxFilterBehavior),
                new PropertyMetadata(false));

        private static bool GetIsFilteringActive(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFilteringActiveProperty);
        }

        private static void SetIsFilteringActive(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFilteringActiveProperty, value);
        }

        // Public attached property used in XAML
        public static readonly DependencyProperty EnableFilteringProperty =
            DependencyProperty.RegisterAttached(
                "EnableFiltering",
                typeof(bool),
                typeof(ComboBoxFilterBehavior),
                new PropertyMetadata(false, OnEnableFilteringChanged));

        public static bool GetEnableFiltering(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableFilteringProperty);
        }

        public static void SetEnableFiltering(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableFilteringProperty, value);
        }

        /// <summary>
        /// Only a change to true has an effect. There is no branch for false, so the editable
        /// settings and the hooked handlers stay as they are.
        /// </summary>
        private static void OnEnableFilteringChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting the property on anything other than a ComboBox is silently ignored.
            if (d is not ComboBox comboBox)
                return;
            if ((e.NewValue is bool isEnabled) && isEnabled)
            {
                // Make ComboBox editable and configured for filtering.
                comboBox.IsEditable = true;
                // Disable default text search, so we only rely on our filter
                comboBox.IsTextSearchEnabled = false;
                // ComboBox should stay open while user types
                comboBox.StaysOpenOnEdit = true;
                // Make it case-insensitive
                comboBox.IsTextSearchCaseSensitive = false;

                // Attach when the control is loaded (so ItemsSource is ready)
                comboBox.Loaded += (_, _) => TryAttachFiltering(comboBox);

                // Also watch for ItemsSource changes later
                var descriptor = DependencyPropertyDescriptor.FromProperty(
                    ItemsControl.ItemsSourceProperty,
                    typeof(ComboBox));
                // FromProperty can return null, hence the null-conditional. Re-running
                // TryAttachFiltering on every ItemsSource change puts the filter on the new
                // collection's view.
                descriptor?.AddValueChanged(comboBox, (_, _) => TryAttachFiltering(comboBox));
            }
        }

        /// <summary>
        /// Does nothing until the items source, its default view and the template's
        /// PART_EditableTextBox all exist. FindName finds nothing before the template is applied,
        /// which is why this runs both on Loaded and on ItemsSource changes.
        /// </summary>
        private static void TryAttachFiltering(ComboBox comboBox)
        {
            if (comboBox.ItemsSource == null)
                return;

            var view = CollectionViewSource.GetDefaultView(comboBox.ItemsSource);
            if (view == null)
                return;

            TextBox? textBox = comboBox.Template?.FindName("PART_EditableTextBox", comboBox) as TextBox;
            if (textBox == null)
                return;

            // Set filter
            view.Filter = o =>
            {
                // While the flag is off, every item passes and the full list shows.
                if (!GetIsFilteringActive(comboBox))
                    return true;

                if (string.IsNullOrWhiteSpace(textBox.Text))
                    return true;

                if (o == null)
                    return false;

                // Case-insensitive prefix match on each item's ToString. Typing "ro" keeps "Roof"
                // and "Room" but drops "Exterior roof". An item whose ToString is null is dropped.
                return o.ToString()?.StartsWith(textBox.Text, StringComparison.InvariantCultureIgnoreCase) == true;
            };

            comboBox.DropDownOpened -= ComboBox_DropDownOpened;
            comboBox.DropDownOpened += ComboBox_DropDownOpened;

            // Text changed → update filtering and stay open
            textBox.KeyUp -= TextBox_KeyUp;
            textBox.KeyUp += TextBox_KeyUp;

            return;

            // Local handlers close over this call's view and text box. Opening the list with an
            // empty box turns the filter off and refreshes, while any text keeps the current
            // filtering.
            void ComboBox_DropDownOpened(object? sender, EventArgs e)
            {
                if (string.IsNullOrWhiteSpace(textBox.Text))
                {
                    SetIsFilteringActive(comboBox, false);  // disable filter logic
                    view.Refresh();
                }
            }

            // Runs on every key release. Text turns filtering on; empty text also clears the
            // selection before showing all items.
            void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
            {
                if (!string.IsNullOrWhiteSpace(textBox.Text))
                {
                    SetIsFilteringActive(comboBox, true);
                }
                else
                {
                    comboBox.SelectedItem = null;
                    SetIsFilteringActive(comboBox, false);
                }

                view.Refresh();

                // Opens the drop-down if it is closed, so the filtered items stay visible while
                // typing.
                if (!comboBox.IsDropDownOpen)
                    comboBox.IsDropDownOpen = true;
            }
        }
    }
}

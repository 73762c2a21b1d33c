/*
 * Builds in code the WPF controls for one optional min/max constraint row. A checkbox bound to
 * Model.IsEnabled under path turns the constraint on, and that same flag enables the min and max
 * boxes and their captions. The labels and pseudo-disabled styling come from OverridableValueRow's
 * helpers, and Place lays the row into the same five-column grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.Rows
{
	public sealed class RangeConstraintRow
	{
		public readonly StackPanel CheckLabel;
		public readonly CheckBox CheckBox;
		public readonly StackPanel MinStack;
		public readonly TextBox MinBox;
		public readonly StackPanel MaxStack;
		public readonly TextBox MaxBox;

		public RangeConstraintRow(
			string path,
			string label,
			UnitSettingsView unitSettingsView,
			string namePrefix,
			string tooltip = null)
		{
			string isEnabledPath = $"{path}.Model.IsEnabled";
			string currentMinPath = $"{path}.Model.Min";
			string maxPath = $"{path}.Model.Max";
			string unitPath = path + ".Unit";

			CheckBox = new CheckBox
			{
				Name = namePrefix + "_useConstraint",
				VerticalAlignment = VerticalAlignment.Center,
			};

			// IsChecked binds two-way by default, so toggling the box writes Model.IsEnabled
			// directly.
			CheckBox.SetBinding(
				ToggleButton.IsCheckedProperty,
				new Binding(isEnabledPath));

			// The label is not bound to IsEnabled, so it stays usable as the checkbox's access-key
			// target; only its opacity is dimmed while the constraint is off.
			Label constraintLabel = OverridableValueRow.MakeLabel(label, tooltip, CheckBox);
			constraintLabel.VerticalAlignment = VerticalAlignment.Center;
			OverridableValueRow.ApplyPseudoDisabledVisual(constraintLabel, isEnabledPath);
			// The negative left margin pulls the label up against the checkbox in the horizontal
			// stack.
			constraintLabel.Margin = new Thickness(-10, 0, 0, 0);

			CheckLabel = new StackPanel
			{
				Orientation = System.Windows.Controls.Orientation.Horizontal,
			};
			CheckLabel.Children.Add(CheckBox);
			CheckLabel.Children.Add(constraintLabel);

			MinBox = new TextBox
			{
				Name = namePrefix + "_min"
			};
			MinBox.KeyDown += EditableTextBox.OnTextBoxEnterKey;
			// Min and Max can be edited only while the constraint is enabled; Enter commits the
			// value at once.
			MinBox.SetBinding(UIElement.IsEnabledProperty, new Binding(isEnabledPath));
			UnitHelper.BindUnitValue(
				MinBox,
				currentMinPath,
				unitPath,
				unitSettingsView,
				null,
				BindingMode.TwoWay);
			Label minLabel = new Label();
			Autodesk.Weave.Wpf.ElementProperties.LabelProperties.SetVariant(minLabel, Autodesk.Weave.Wpf.ElementProperties.LabelProperties.LabelVariant.Light);
			minLabel.Content = Resource.Label_MinimumValue;
			minLabel.SetBinding(UIElement.IsEnabledProperty, new Binding(isEnabledPath));

			MinStack = new StackPanel();
			MinStack.Children.Add(minLabel);
			MinStack.Children.Add(MinBox);

			MaxBox = new TextBox
			{
				Name = namePrefix + "_max"
			};
			MaxBox.KeyDown += EditableTextBox.OnTextBoxEnterKey;
			MaxBox.SetBinding(UIElement.IsEnabledProperty, new Binding(isEnabledPath));
			UnitHelper.BindUnitValue(
				MaxBox,
				maxPath,
				unitPath,
				unitSettingsView,
				null,
				BindingMode.TwoWay);
			Label maxLabel = new Label();
			Autodesk.Weave.Wpf.ElementProperties.LabelProperties.SetVariant(maxLabel, Autodesk.Weave.Wpf.ElementProperties.LabelProperties.LabelVariant.Light);
			maxLabel.Content = Resource.Label_MaximumValue;
			maxLabel.SetBinding(UIElement.IsEnabledProperty, new Binding(isEnabledPath));

			MaxStack = new StackPanel();
			MaxStack.Children.Add(maxLabel);
			MaxStack.Children.Add(MaxBox);
		}

		/// <summary>
		/// The checkbox and label span columns 0 and 1, Min goes to column 2 and Max to column 4,
		/// leaving column 3 empty in this row.
		/// </summary>
		public void Place(Grid grid, int row)
		{
			Place(grid, CheckLabel, row, 0, 2);
			Place(grid, MinStack, row, 2);
			Place(grid, MaxStack, row, 4);
		}

		private static void Place(Grid grid, UIElement element, int row, int column, int columnSpan = 1)
		{
			Grid.SetRow(element, row);
			Grid.SetColumn(element, column);
			if (columnSpan > 1)
				Grid.SetColumnSpan(element, columnSpan);

			grid.Children.Add(element);
		}
	}
}

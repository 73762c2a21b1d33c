/*
 * Builds in code the WPF controls for one row in which the user chooses between a calculated value
 * and an override value. All bindings use paths relative to the DataContext, built from the path
 * argument: Model.IsOverride selects the mode, Model.UnderridingValueCarrier.Result shows the
 * calculated value and Model.OverrideValue holds the typed value. Both radio buttons bind to the
 * same IsOverride flag, one through an inverting converter, and it also enables or disables the
 * two text boxes. Place puts the label, radio buttons and panels into columns 0 to 4 of one grid
 * row. The static helpers are also used by RangeConstraintRow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Weave.Wpf.ElementProperties;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.Rows
{
	public sealed class OverridableValueRow
	{
		public readonly Label RowLabel;
		public readonly RadioButton CalcRadio;
		public readonly StackPanel CalcPanel;
		public readonly TextBox CalcTextBox;
		public readonly RadioButton OverrideRadio;
		public readonly StackPanel OverridePanel;
		public readonly TextBox OverrideTextBox;

		public OverridableValueRow(
			string path,
			string label,
			UnitSettingsView unitSettingsView,
			string namePrefix,
			string tooltip = null,
			bool isFirstRow = false)
		{
			// The first row gets no top padding; every other row adds 8 to the top margins of the
			// label, panels and radio buttons.
			double topPadding = isFirstRow ? 0 : 8;

			string isOverridePath = $"{path}.Model.IsOverride";
			string underridingValuePath = $"{path}.Model.UnderridingValue";
			string calcValuePath = $"{path}.Model.UnderridingValueCarrier.Result";
			string overrideValuePath = $"{path}.Model.OverrideValue";
			string unitPath = path + ".Unit";

			// Both radio buttons share namePrefix + "_group", so they are mutually exclusive
			// within this row but independent of other rows.
			CalcRadio = new RadioButton()
			{
				Name = namePrefix + "_useCalc",
				GroupName = namePrefix + "_group",
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(0, 5 + topPadding, 5, 0)
			};
			RadioButtonProperties.SetVariant(CalcRadio, RadioButtonProperties.RadioButtonVariant.Standard);

			// The inverse converter makes checking this button write IsOverride = false;
			// PropertyChanged pushes the change as soon as the button is clicked.
			CalcRadio.SetBinding(
				ToggleButton.IsCheckedProperty,
				new Binding(isOverridePath)
				{
					Mode = BindingMode.TwoWay,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
					Converter = InverseBoolConverter.Instance
				});

			// The calculated option can be chosen only while UnderridingValue is not null, so
			// there is no switching to an empty calculation.
			CalcRadio.SetBinding(
				UIElement.IsEnabledProperty,
				new Binding(underridingValuePath)
				{
					Mode = BindingMode.OneWay,
					Converter = NotNullConverter.Instance
				});

			RowLabel = MakeLabel(label, tooltip, CalcRadio);
			if (!isFirstRow)
				RowLabel.Margin = new Thickness(0, topPadding, 0, 0);

			CalcTextBox = new TextBox
			{
				IsReadOnly = true
			};
			// The read-only calculated box looks disabled while the override is active.
			CalcTextBox.SetBinding(
				UIElement.IsEnabledProperty,
				new Binding(isOverridePath)
				{
					Mode = BindingMode.OneWay,
					Converter = InverseBoolConverter.Instance
				});
			// Displays the calculated result in the row's unit, one-way, through
			// AggregationDisplayConverter.
			UnitHelper.BindUnitValue(
				CalcTextBox,
				calcValuePath,
				unitPath,
				unitSettingsView,
				new AggregationDisplayConverter(),
				BindingMode.OneWay);

			CalcPanel = new StackPanel
			{
				Margin = new Thickness(0, topPadding, 10, 0)
			};
			CalcPanel.Children.Add(CalcTextBox);
			CalcPanel.Children.Add(MakeCaption(Resource.Label_Calculated));

			OverrideRadio = new RadioButton()
			{
				Name = namePrefix + "_useOverride",
				GroupName = namePrefix + "_group",
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(0, 5 + topPadding, 5, 0)
			};
			RadioButtonProperties.SetVariant(OverrideRadio, RadioButtonProperties.RadioButtonVariant.Standard);

			OverrideRadio.SetBinding(
				ToggleButton.IsCheckedProperty,
				new Binding(isOverridePath)
				{
					Mode = BindingMode.TwoWay,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
				});

			// Retargets the label's access key: while the override is checked it points at
			// CalcRadio, otherwise at OverrideRadio, so the key always selects the option that is
			// not currently chosen.
			RowLabel.SetBinding(
				Label.TargetProperty,
				new Binding("IsChecked")
				{
					Source = OverrideRadio,
					Mode = BindingMode.OneWay,
					Converter = new ConverterFromFunction<bool?, FrameworkElement>(isOverride => isOverride == true ? CalcRadio : OverrideRadio)
				});

			OverrideTextBox = new TextBox
			{
				Name = namePrefix + "_OverrideTextBox"
			};
			// Enter commits the typed override at once instead of waiting for the binding's normal
			// update.
			OverrideTextBox.KeyDown += EditableTextBox.OnTextBoxEnterKey;
			UnitHelper.BindUnitValue(
				OverrideTextBox,
				overrideValuePath,
				unitPath,
				unitSettingsView,
				null,
				BindingMode.TwoWay);
			// Enabled exactly when IsOverride is true, mirroring the calculated box above.
			OverrideTextBox.SetBinding(
				UIElement.IsEnabledProperty,
				new Binding(isOverridePath)
				{
					Mode = BindingMode.OneWay
				});

			OverridePanel = new StackPanel
			{
				Margin = new Thickness(0, topPadding, 0, 0)
			};
			OverridePanel.Children.Add(OverrideTextBox);
			OverridePanel.Children.Add(MakeCaption(Resource.Label_Override));
		}

		/// <summary>
		/// Wraps the text in AccessText so an underscore in content marks an access key, which
		/// focuses or activates target; the tooltip, when given, opens to the left.
		/// </summary>
		internal static Label MakeLabel(string content, string tooltip, FrameworkElement target)
		{
			return new Label
			{
				Content = new AccessText
				{
					Text = content,
					ToolTip = null
				},
				VerticalAlignment = VerticalAlignment.Top,
				Target = target,
				ToolTip = tooltip == null ? null : new ToolTip
				{
					Content = tooltip,
					Placement = System.Windows.Controls.Primitives.PlacementMode.Left
				}
			};
		}

		internal static TextBlock MakeCaption(string text)
		{
			TextBlock textBlock = new TextBlock
			{
				Text = text,
				Margin = new Thickness(0, 2, 0, 0)
			};
			TextBlockProperties.SetVariant(textBlock, TextVariant.TextVariant9);
			return textBlock;
		}

		/// <summary>
		/// Dims the label without disabling it: the foreground is pinned to a theme resource, and a
		/// style drops the opacity to the disabled-opacity resource only while the bound
		/// isEnabledPath value is false.
		/// </summary>
		internal static void ApplyPseudoDisabledVisual(Label label, string isEnabledPath)
		{
			label.SetResourceReference(
				Control.ForegroundProperty,
				"AdskComponentLabelTextColor");

			Style style = new Style(typeof(Label));
			style.Setters.Add(new Setter(UIElement.OpacityProperty, 1.0));

			DataTrigger opacityTrigger = new DataTrigger
			{
				Binding = new Binding(isEnabledPath),
				Value = false
			};
			opacityTrigger.Setters.Add(
				new Setter(
					UIElement.OpacityProperty,
					new DynamicResourceExtension("AdskComponentLabelOpacityDisabled")));

			style.Triggers.Add(opacityTrigger);

			label.Style = style;
		}

		/// <summary>
		/// Expects a grid with at least five columns; the row index must already exist in the
		/// grid's row definitions.
		/// </summary>
		public void Place(Grid grid, int row)
		{
			Place(grid, RowLabel, row, 0);
			Place(grid, CalcRadio, row, 1);
			Place(grid, CalcPanel, row, 2);
			Place(grid, OverrideRadio, row, 3);
			Place(grid, OverridePanel, row, 4);
		}

		private static void Place(Grid grid, UIElement element, int row, int column)
		{
			Grid.SetRow(element, row);
			Grid.SetColumn(element, column);
			grid.Children.Add(element);
		}
	}
}

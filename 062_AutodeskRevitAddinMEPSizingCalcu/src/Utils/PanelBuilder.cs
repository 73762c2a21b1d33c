/*
 * Builds rows of WPF controls into one Grid. Each Add call appends an Auto-height RowDefinition
 * and takes the next row index, so rows appear in call order. Each Add method returns the controls
 * it placed, so a caller can show or hide them together through SetVisibility with one shared
 * binding. Most bindings use relative paths and resolve against the DataContext the grid inherits;
 * the combo row binds to an explicit source instead. Rows built directly here put the label in
 * column 0, the input in column 2 and the slider across columns 3 and 4.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.Rows;
using Autodesk.Weave.Wpf.ElementProperties;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils;

internal sealed class PanelBuilder
{
    private readonly Grid _grid;
    private readonly UnitSettingsView _unitsView;
    /// <summary>
    /// Index of the next free grid row. Every Add method increments it, including those whose
    /// controls are placed by OverridableValueRow or RangeConstraintRow.
    /// </summary>
    private int _nextRow;

    public PanelBuilder(Grid grid, UnitSettingsView units)
    {
        _grid = grid;
        _unitsView = units;
    }

    public FrameworkElement[] AddOverridableRow(
        string path,
        string label,
        string namePrefix,
        string? tooltip = null)
    {
        // Checked before the increment, so only a row landing at index 0 asks for padding. That
        // happens only when this method is the first Add call on the builder.
        bool addPadding = _nextRow == 0;

        // The RowDefinition is added before the controls are placed, so the row index given to
        // Place already exists in the grid.
        _grid.RowDefinitions.Add(
            new RowDefinition { Height = GridLength.Auto }
        );

        // Post-increment: the first call uses row 0 and leaves _nextRow at 1.
        int gridRow = _nextRow++;

        var row = new OverridableValueRow(path, label, _unitsView, namePrefix, tooltip, addPadding);
        row.Place(_grid, gridRow);

        // These five controls make up the row and are returned so SetVisibility can toggle them as
        // a unit.
        return
        [
            row.RowLabel, row.CalcRadio, row.CalcPanel, row.OverrideRadio, row.OverridePanel
        ];
    }

    public FrameworkElement[] AddConstraintSliderRow(
        string constraintPath,
        string label,
        string namePrefix,
        string? unitSpecPath = null,
        string? tooltip = null)
    {
        _grid.RowDefinitions.Add(
            new RowDefinition { Height = GridLength.Auto }
        );

        int gridRow = _nextRow++;

        // Both paths hang off the constraint object; for example, a constraintPath of "Limit"
        // gives "Limit.IsEnabled" and "Limit.Value".
        string enabledPath = constraintPath + ".IsEnabled";
        string valuePath = constraintPath + ".Value";

        var labelStack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(0, 8, 0, 0)
        };

        var checkBox = new CheckBox
        {
            Name = namePrefix + "_useConstraint",
            VerticalAlignment = VerticalAlignment.Center,
        };
        // The checkbox drives IsEnabled. The text box and the slider stack bind their own
        // IsEnabled to the same path, so unchecking disables both.
        checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(enabledPath));

        var rowLabel = OverridableValueRow.MakeLabel(label, tooltip, checkBox);
        rowLabel.VerticalAlignment = VerticalAlignment.Center;
        OverridableValueRow.ApplyPseudoDisabledVisual(rowLabel, enabledPath);
        // The negative left margin pulls the label back toward the checkbox.
        rowLabel.Margin = new Thickness(-10, 0, 0, 0);

        labelStack.Children.Add(checkBox);
        labelStack.Children.Add(rowLabel);

        Place(labelStack, gridRow, 0);

        var textBox = new TextBox
        {
            Name            = namePrefix + "_maxValue",
            VerticalAlignment = VerticalAlignment.Center,
            Margin          = new Thickness(0, 8, 10, 0),
        };
        // Reuses the shared Enter-key handler from EditableTextBox.
        textBox.KeyDown += EditableTextBox.OnTextBoxEnterKey;
        textBox.SetBinding(UIElement.IsEnabledProperty, new Binding(enabledPath));

        // With a unit spec path, the value is formatted and parsed through the unit multi-binding.
        // Without one, AspectRatioConverter handles it, and because that converter is also a
        // ValidationRule, rejected text shows as a validation error.
        if (unitSpecPath != null)
        {
            UnitHelper.BindUnitValue(textBox, valuePath, unitSpecPath, _unitsView);
        }
        else
        {
            var converter = new AspectRatioConverter();
            var binding = new Binding(valuePath)
            {
                Mode = BindingMode.TwoWay,
                Converter = converter,
                NotifyOnValidationError = true
            };

            binding.ValidationRules.Add(converter);
            textBox.SetBinding(TextBox.TextProperty, binding);
        }

        Place(textBox, gridRow, 2);

        StackPanel sliderStack = MakeSliderStack(constraintPath, namePrefix);
        // The slider stack spans columns 3 and 4.
        Place(sliderStack, gridRow, 3, columnSpan: 2);

        return [labelStack, textBox, sliderStack];
    }

    public FrameworkElement[] AddRangeRow(
        string path,
        string label,
        string namePrefix,
        string? tooltip = null)
    {
        _grid.RowDefinitions.Add(
            new RowDefinition { Height = GridLength.Auto }
        );

        int gridRow = _nextRow++;

        var row = new RangeConstraintRow(path, label, _unitsView, namePrefix, tooltip);
        row.Place(_grid, gridRow);

        return [row.CheckLabel, row.MinStack, row.MaxStack];
    }

    /// <summary>
    /// Unlike the other rows, both bindings name an explicit Source, so this row ignores the grid's
    /// DataContext. The selection binding is two-way, so picking an item writes back to
    /// selectedPath.
    /// </summary>
    public FrameworkElement[] AddComboRow<T>(
        string label,
        object source,
        string itemsPath,
        string selectedPath)
    {
        _grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        int gridRow = _nextRow++;

        Label lbl = MakeLabel(label);
        lbl.VerticalAlignment = VerticalAlignment.Center;
        lbl.Margin = new Thickness(0, 8, 0, 0);
        Place(lbl, gridRow, 0);

        var combo = new ComboBox
        {
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 8, 10, 0), 
        };
        combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(itemsPath) { Source = source });
        combo.SetBinding(Selector.SelectedItemProperty, new Binding(selectedPath) { Source = source, Mode = BindingMode.TwoWay });
        Place(combo, gridRow, 2);

        return [lbl, combo];
    }

    /// <summary>
    /// Applies the same Binding object to every element, so all of them show or hide together from
    /// one source value.
    /// </summary>
    public static void SetVisibility(FrameworkElement[] elements, Binding visibilityBinding)
    {
        foreach (FrameworkElement element in elements)
        {
            element.SetBinding(UIElement.VisibilityProperty, visibilityBinding);
        }
    }

    /// <summary>
    /// Slider from 80 to 150 that snaps to ticks every 10, so the Multiplier only takes the values
    /// 80, 90, …, 150. The whole stack is disabled while the constraint's IsEnabled is false.
    /// </summary>
    private StackPanel MakeSliderStack(string constraintPath, string namePrefix)
    {
        string enabledPath   = constraintPath + ".IsEnabled";
        string multiplierPath = constraintPath + ".Multiplier";

        var stack = new StackPanel { Margin = new Thickness(0, 8, 0, 0) };
        stack.SetBinding(UIElement.IsEnabledProperty, new Binding(enabledPath));

        var slider = new Slider
        {
            Name = namePrefix + "_additionalValue",
            Minimum              = 80,
            Maximum              = 150,
            TickFrequency        = 10,
            IsSnapToTickEnabled  = true,
            TickPlacement        = TickPlacement.BottomRight,
            VerticalAlignment    = VerticalAlignment.Center,
        };
        slider.SetBinding(RangeBase.ValueProperty, new Binding(multiplierPath));
        stack.Children.Add(slider);

        var tickGrid = new Grid { Margin = new Thickness(6, 0, 6, 0) };
        // The star widths of 20 and 50 match where 100 sits on the 80–150 range (20 of 70 units
        // from the minimum), which places the "100%" label near that tick.
        tickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
        tickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        tickGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

        tickGrid.Children.Add(MakeTickLabel(Resource.Label_SliderMin, 0));

        var middle = MakeTickLabel("100%", 1);

        middle.FontWeight          = FontWeights.Bold;
        middle.HorizontalAlignment = HorizontalAlignment.Center;
        middle.Margin              = new Thickness(2, 0, 2, 0);
        tickGrid.Children.Add(middle);

        var right = MakeTickLabel(Resource.Label_SliderMax, 2);
        right.HorizontalAlignment = HorizontalAlignment.Right;
        tickGrid.Children.Add(right);

        stack.Children.Add(tickGrid);
        return stack;
    }

    private void Place(UIElement element, int row, int column, int columnSpan = 1)
    {
        Grid.SetRow(element, row);
        Grid.SetColumn(element, column);
        // Grid's default span is already 1, so it is only set when it is larger.
        if (columnSpan > 1)
        {
            Grid.SetColumnSpan(element, columnSpan);
        }

        _grid.Children.Add(element);
    }

    /// <summary>
    /// Returns null when there is no text, so the label gets no tooltip at all rather than an empty
    /// one.
    /// </summary>
    private static ToolTip? MakeToolTip(string? content)
    {
        if (content != null)
        {
            return new ToolTip
            {
                Content          = content,
                Placement        = System.Windows.Controls.Primitives.PlacementMode.Left,
            };
        }

        return null;
    }

    /// <summary>
    /// AccessText lets an underscore in the text mark an access key, and pressing it moves focus to
    /// Target.
    /// </summary>
    private static Label MakeLabel(string content, string? tooltip = null, FrameworkElement? target = null)
    {
        return new Label
        {
            Content       = new AccessText { Text = content, ToolTip = null },
            VerticalAlignment = VerticalAlignment.Top,
            Target        = target,
            ToolTip       = MakeToolTip(tooltip)
        };
    }

    /// <summary>
    /// Only sets the column, so the caller places the result in a grid that has the matching column
    /// definitions.
    /// </summary>
    private static TextBlock MakeTickLabel(string text, int column)
    {
        var tb = new TextBlock
        {
            Text              = text,
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        TextBlockProperties.SetVariant(tb, Autodesk.Weave.Wpf.ElementProperties.TextVariant.SmallNormal);
        Grid.SetColumn(tb, column);
        return tb;
    }
}

/*
 * Builds a two-column WPF settings form into a Grid, one row at a time. Each Add method creates a
 * control bound to the EnergyDataSettings wrapper's typed indexers, pairs it with a label and
 * tooltip looked up in the ResourceManager by parameter name, and places both on the next row.
 * NextRow is the shared cursor: titles span both columns, while label and control go to columns 0
 * and 1. Every Add call advances the cursor by one row. Methods that return the label and control
 * let callers pass that list to EnableConditionally or pass the label to Indent afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Weave.Wpf.ElementProperties;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Binding = System.Windows.Data.Binding;
using Grid = System.Windows.Controls.Grid;

namespace EnergyAnalysis.Dialogs.EnergySettings.Util;
using Application = Autodesk.Revit.ApplicationServices.Application;

public class SettingsGridBuilder
{
    public required Grid PropGrid { get; init; }
    public required ResourceManager ResourceManager { get; init; }
    public required ElementWrapper<EnergyDataSettings> SettingsWrapper { get; init; }
    /// <summary>
    /// Row index for the next item. Rows are only assigned here, not defined; WPF places an index
    /// past the grid's RowDefinitions in the last row.
    /// </summary>
    private int NextRow = 0;

    /// <summary>
    /// Converter for one-way IsEnabled bindings: it passes the bound parameter value to Predicate
    /// and returns the result as the enabled state.
    /// </summary>
    [ValueConversion(typeof(object), typeof(bool))]
    class ConditionalConverter : IValueConverter
    {
        public Predicate<object> Predicate;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Predicate(value);
        }

        /// <summary>
        /// EnableConditionally builds its binding as OneWay, so this path only logs a warning and
        /// returns false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Application.PostInHouseDbgWarn("Only works 1 way", "Sam Example", "2025-08-22");
            return false;
        }
    }

    public void AddTitle(string labelText)
    {
        var textBlock =
            new TextBlock()
            {
                Text = labelText

            };
        TextBlockProperties.SetVariant(textBlock, TextVariant.DescHead);
        // Spacing comes from application resources; if the key is missing or not a double, the
        // title keeps its margin and only a warning is logged. Only the top side changes; the
        // other sides are copied over.
        dynamic findResource = System.Windows.Application.Current.TryFindResource("AdskSemanticSpacingM");
        if (findResource is double spacing)
            textBlock.Margin = new Thickness() { Top = spacing, Bottom= textBlock.Margin.Bottom, Left = textBlock.Margin.Left, Right = textBlock.Margin.Right };
        else
            Application.PostInHouseDbgWarn("could not find Weave spacing, AdskSemanticSpacingM", "Sam Example", "2025-10-15");

        Grid.SetRow(textBlock, NextRow);
        Grid.SetColumn(textBlock, 0);
        // A title fills the whole row, across both the label and control columns.
        Grid.SetColumnSpan(textBlock, 2);
        PropGrid.Children.Add(textBlock);
        NextRow++;
    }

    public List<FrameworkElement> AddDoubleSetting(BuiltInParameter builtIn)
    {
        // Returns the label and text box so the caller can enable them conditionally or indent the
        // label.
        return AddLabelWithControl(builtIn, Util.CreateTextBoxForParam(SettingsWrapper, builtIn));
    }

    public List<FrameworkElement> AddElementChoiceSetting(BuiltInParameter builtIn, List<Element> options)
    {
        return AddLabelWithControl(builtIn, Util.CreateElementIdBoundComboBox(SettingsWrapper, builtIn, options));
    }

    public void AddBuildingTypeChoiceSetting(BuiltInParameter builtIn)
    {
        // The row is added the same way, but the label and control are not returned.
        AddLabelWithControl(builtIn, new BuildingTypeElementsBoundControl<EnergyDataSettings>(SettingsWrapper, builtIn, Properties.Resources.StringEnergySettingsButton_Edit));
    }

    public void AddButton(BuiltInParameter builtIn, RoutedEventHandler action)
    {
        var button = new Button
        {
            Content = Properties.Resources.StringEnergySettingsButton_Update,
        };
        // The handler is supplied by the caller; builtIn only picks the label, tooltip and name,
        // and the button writes no parameter itself.
        button.Click += action;
        AddLabelWithControl(builtIn, button);
    }

    public void AddBoolSetting(BuiltInParameter builtIn)
    {
        AddLabelWithControl(builtIn, Util.CreateBoundCheckBox(SettingsWrapper, builtIn));
    }

    public void AddEnumChoiceSetting<T>(BuiltInParameter builtIn) where T : Enum
    {
        AddLabelWithControl(builtIn, MakeEnumChoiceSetting<T>(builtIn));
    }

    public static ToolTip? MakeToolTip(ResourceManager _resourceManager, BuiltInParameter builtIn)
    {
        // The key is "StringEnergySettingsTooltip_" followed by the BuiltInParameter name. A
        // missing entry logs a warning and returns null, leaving the label with no tooltip.
        var tip = _resourceManager.GetString($"StringEnergySettingsTooltip_{builtIn}");
        if (tip is null)
        {
            Application.PostInHouseDbgWarn("Missing tool tip", "Sam Example", "2025-10-15");
            return null;
        }

        return new ToolTip
        {
            Content = tip,
            Placement = System.Windows.Controls.Primitives.PlacementMode.Left,
        };
    }

    public List<FrameworkElement> AddLabelWithControl(BuiltInParameter builtIn, FrameworkElement control)
    {
        // Unlike the tooltip lookup, a missing label string is not reported and leaves the label
        // content null.
        var labelText = ResourceManager.GetString($"StringEnergySettingsLabel_{builtIn}");
        // The control is named after the parameter and the label after it with a "Label_" prefix;
        // Target links the label to its control.
        control.Name = $"{builtIn}";
        var label = new Label
        {
            Content = labelText,
            Name = $"Label_{control.Name}",
            Target = control,
            ToolTip = MakeToolTip(ResourceManager, builtIn),
        };
        Grid.SetRow(label, NextRow);
        Grid.SetColumn(label, 0);
        Grid.SetRow(control, NextRow);
        Grid.SetColumn(control, 1);
        PropGrid.Children.Add(label);
        PropGrid.Children.Add(control);
        NextRow++;
        return [label, control];
    }

    public List<FrameworkElement> EnableConditionally(List<FrameworkElement> controls, object source, BuiltInParameter useParamForEnable, Predicate<object> enablePredicate)
    {
        // The path "[NAME]" binds to the indexer of source, for example BoolParam with a predicate
        // such as v => (bool)v, so the enabled state follows that parameter when the source raises
        // indexer change notifications. One Binding instance is applied to every control in the
        // list.
        var binding = new Binding($"[{Enum.GetName(useParamForEnable)}]")
        {
            Source = source,
            Converter = new ConditionalConverter() { Predicate = enablePredicate },
            Mode = BindingMode.OneWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        };
        foreach (var control in controls)
        {
            control.SetBinding(FrameworkElement.IsEnabledProperty, binding);
        }

        return controls;
    }

    public void Indent(FrameworkElement label)
    {
        // Replaces only the left margin with the Xl spacing; if the resource is missing, the label
        // stays where it is and a warning is logged.
        dynamic findResource = System.Windows.Application.Current.TryFindResource("AdskSemanticSpacingXl");
        if (findResource is double spacing)
            label.Margin = new Thickness() {Left = spacing, Top = label.Margin.Top, Right = label.Margin.Right, Bottom = label.Margin.Bottom};
        else
            Application.PostInHouseDbgWarn("could not find Weave spacing, AdskSemanticSpacingXl", "Sam Example", "2025-10-15");
    }

    private ComboBox MakeEnumChoiceSetting<T>(BuiltInParameter builtIn) where T : Enum
    {
        var control = CreateEnumComboBox<T>(SettingsWrapper, builtIn);

        // Each enum value is shown through a TextBlock whose text comes from
        // EnumToDisplayStringConverter using this ResourceManager, not from the raw enum name.
        var display = new FrameworkElementFactory(typeof(TextBlock));
        display.SetBinding(TextBlock.TextProperty, new Binding() { Converter = new EnergySettingsDialog.EnumToDisplayStringConverter<T>(ResourceManager) });
        control.ItemTemplate = new DataTemplate { VisualTree = display };
        return control;
    }

    [ValueConversion(typeof(int), typeof(Enum))]
    class EnumToIntConverter<T> : IValueConverter where T : Enum
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A stored integer maps to the enum member that has that value. An undefined value,
            // such as 7 in an enum with 0 to 2, falls back to the first value Enum.GetValues
            // returns, the lowest by underlying value. Nothing is written back until the user
            // picks an item.
            if (value is int intValue && Enum.IsDefined(typeof(T), intValue))
            {
                return Enum.ToObject(typeof(T), intValue);
            }

            Application.PostInHouseDbgWarn("could not find enum", "Sam Example", "2025-08-22");
            return Enum.GetValues(typeof(T)).GetValue(0)!;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A selected enum member becomes its integer value for IntParam. Any other value logs
            // a warning and returns 0, which the int setter then writes if the stored value
            // differs.
            if (value is T enumValue)
            {
                return System.Convert.ToInt32(enumValue);
            }

            Application.PostInHouseDbgWarn("incorrect value", "Sam Example", "2025-08-22");
            return 0;
        }
    }
    
    private static ComboBox CreateEnumComboBox<T>(ElementWrapper<EnergyDataSettings> elemWrapper, BuiltInParameter builtIn) where T : Enum
    {
        var comboBox = new ComboBox
        {
            Name = $"{builtIn}",
            ItemsSource = Enum.GetValues(typeof(T)).Cast<T>().ToList() // Use T directly
        };

        // TwoWay on IntParam means a new selection is written as an integer through the wrapper's
        // transaction-guarded setter.
        comboBox.SetBinding(Selector.SelectedValueProperty, new Binding($"[{Enum.GetName(builtIn)}]")
        {
            Source = elemWrapper.IntParam,
            Mode = BindingMode.TwoWay,
            Converter = new EnumToIntConverter<T>()
        });
        return comboBox;
    }
}

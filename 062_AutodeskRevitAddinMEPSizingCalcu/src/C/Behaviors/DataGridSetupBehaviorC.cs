/*
 * Configures a DataGrid's columns from the view model in its DataContext, switched on by setting
 * the EnableSetup attached property to true. Once it is enabled, both Loaded and
 * DataContextChanged rerun the setup. The setup finds columns by position, not by header. It binds
 * each column to a row property, formats lengths, velocity and friction through converters built
 * from the view model's Revit document, and adds cell styles that turn the background salmon when
 * the row's matching highlight flag is true. The seventh column is bound when the view model shows
 * efficiency and removed when it does not.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.C.Behaviors;

public static class DataGridSetupBehaviorC
{
    /// <summary>
    /// Defaults to false, so grids without the attribute are left untouched; the change callback
    /// does all the work.
    /// </summary>
    public static readonly DependencyProperty EnableSetupProperty =
        DependencyProperty.RegisterAttached("EnableSetup", typeof(bool), typeof(DataGridSetupBehaviorC),
            new PropertyMetadata(false, OnEnableSetupChanged));

    public static bool GetEnableSetup(DependencyObject obj)
    {
        return (bool)obj.GetValue(EnableSetupProperty);
    }

    public static void SetEnableSetup(DependencyObject obj, bool value)
    {
        obj.SetValue(EnableSetupProperty, value);
    }

    static void OnEnableSetupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only a DataGrid switched to true subscribes; other targets, and a change back to false,
        // do nothing here.
        if (d is DataGrid dataGrid && (bool)e.NewValue)
        {
            // Both events call the same setup: Loaded runs it once the columns exist, and
            // DataContextChanged runs it again when the view model arrives or is replaced.
            dataGrid.Loaded += (_, _) => SetupDataGridColumns(dataGrid);
            dataGrid.DataContextChanged += (_, _) => SetupDataGridColumns(dataGrid);
        }
    }

    private static void SetupDataGridColumns(DataGrid dataGrid)
    {
        // Leaves the grid unchanged when the DataContext is null or a different type.
        if (dataGrid.DataContext is not MEPSizingCalculatorC viewModel)
            return;

        // Set up column bindings and styles
        SetupColumnBindings(dataGrid, viewModel.Document!, viewModel);
    }

    /// <summary>
    /// Columns are found by position, so the XAML column order must be Width, Height, Equ.Dia.,
    /// Ratio, Velocity, Friction, then Efficiency; a grid with fewer than six columns gets no
    /// bindings.
    /// </summary>
    private static void SetupColumnBindings(DataGrid dataGrid, Autodesk.Revit.DB.Document document, MEPSizingCalculatorC viewModel)
    {
        // Configure columns by index: Width, Height, Equ.Dia., Ratio, Velocity, Friction, [Efficiency if shown]
        if (dataGrid.Columns.Count >= 6)
        {
            // Width column (index 0)
            if (dataGrid.Columns[0] is DataGridTextColumn widthCol)
            {
                // The path is resolved against each row item, so it reads the profile's width from
                // the row object.
                widthCol.Binding = new Binding("Profile.Width") { Converter = new LengthUnitConverter(document) };
                var style = new Style(typeof(DataGridCell));
                // The trigger watches the row's IsWidthHighlighted flag, which the view model's
                // RefreshStyle sets, so the cell repaints without rebuilding the style.
                var trigger = new DataTrigger { Binding = new Binding("IsWidthHighlighted"), Value = true };
                trigger.Setters.Add(new Setter(Control.BackgroundProperty, System.Windows.Media.Brushes.Salmon));
                style.Triggers.Add(trigger);
                widthCol.CellStyle = style;
            }

            // Height column (index 1)
            if (dataGrid.Columns[1] is DataGridTextColumn heightCol)
            {
                heightCol.Binding = new Binding("Profile.Height") { Converter = new LengthUnitConverter(document) };
                var style = new Style(typeof(DataGridCell));
                var trigger = new DataTrigger { Binding = new Binding("IsHeightHighlighted"), Value = true };
                trigger.Setters.Add(new Setter(Control.BackgroundProperty, System.Windows.Media.Brushes.Salmon));
                style.Triggers.Add(trigger);
                heightCol.CellStyle = style;
            }

            // Equivalent Diameter column (index 2)
            if (dataGrid.Columns[2] is DataGridTextColumn equDiaCol)
            {
                equDiaCol.Binding = new Binding("Profile.EquivalentDiameter") { Converter = new LengthUnitConverter(document) };
            }

            // Ratio column (index 3)
            if (dataGrid.Columns[3] is DataGridTextColumn ratioCol)
            {
                // The path comes from the view model, not a literal here; "N2" shows two decimals,
                // so 1.5 is displayed as "1.50".
                ratioCol.Binding = new Binding(viewModel.RatioColumnPath) { StringFormat = "N2" };
            }

            // Velocity column (index 4)
            if (dataGrid.Columns[4] is DataGridTextColumn velocityCol)
            {
                velocityCol.Binding = new Binding("Velocity") { Converter = new VelocityUnitConverter(document) };
                var style = new Style(typeof(DataGridCell));
                var trigger = new DataTrigger { Binding = new Binding("IsVelocityHighlighted"), Value = true };
                trigger.Setters.Add(new Setter(Control.BackgroundProperty, System.Windows.Media.Brushes.Salmon));
                style.Triggers.Add(trigger);
                velocityCol.CellStyle = style;
            }

            // Friction column (index 5)
            if (dataGrid.Columns[5] is DataGridTextColumn frictionCol)
            {
                frictionCol.Binding = new Binding("Friction") { Converter = new FrictionUnitConverter(document) };
                var style = new Style(typeof(DataGridCell));
                var trigger = new DataTrigger { Binding = new Binding("IsFrictionHighlighted"), Value = true };
                trigger.Setters.Add(new Setter(Control.BackgroundProperty, System.Windows.Media.Brushes.Salmon));
                style.Triggers.Add(trigger);
                frictionCol.CellStyle = style;
            }

            // Efficiency column (index 6) - only if shown
            if (viewModel.ShowEfficiencyColumn)
            {
                // Column 6 is read without checking the column count, so this branch expects the
                // grid to declare an efficiency column whenever the view model shows one.
                if (dataGrid.Columns[6] is DataGridTextColumn effCol)
                {
                    effCol.Binding = new Binding("Profile.Efficiency") { Converter = new LengthUnitConverter(document) };
                }
            }
        }

        // Hide efficiency column if not shown (for Prototype C, it's always shown, but handle for safety)
        if (dataGrid.Columns.Count > 6 && !viewModel.ShowEfficiencyColumn)
        {
            // Removal happens after all bindings are set, so indices 0 to 5 above still point at
            // the columns they were written for.
            dataGrid.Columns.RemoveAt(6);
        }
    }
}

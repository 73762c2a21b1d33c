/*
 * Binds a XAML-declared DataGrid's columns to the duct rows of an IMEPSizingCalculatorViewModel at
 * run time. Setting the attached EnableSetup flag to true hooks the grid's Loaded and
 * DataContextChanged events. Each time either fires, the view model is read from the DataContext
 * and the column bindings are rewritten. Columns are matched by position: the first six get fixed
 * paths with unit converters built from the view model's Revit document, the ratio path comes from
 * the view model, and the seventh column is bound or removed according to ShowEfficiencyColumn.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.B.Behaviors
{
    /// <summary>
    /// Behavior to dynamically setup DataGrid columns via XAML attached properties.
    /// </summary>
    public static class DataGridSetupBehaviorB
    {
        /// <summary>
        /// Defaults to false, so a grid without this attached property set is never touched; the
        /// change callback does the wiring.
        /// </summary>
        public static readonly DependencyProperty EnableSetupProperty =
            DependencyProperty.RegisterAttached(
                "EnableSetup",
                typeof(bool),
                typeof(DataGridSetupBehaviorB),
                new PropertyMetadata(false, OnEnableSetupChanged));

        public static bool GetEnableSetup(DependencyObject obj) => (bool)obj.GetValue(EnableSetupProperty);
        public static void SetEnableSetup(DependencyObject obj, bool value) => obj.SetValue(EnableSetupProperty, value);

        private static void OnEnableSetupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true on a DataGrid acts; setting it back to false does not detach
            // the handlers added below.
            if (d is DataGrid dataGrid && (bool)e.NewValue)
            {
                // Both events are hooked so bindings are built once the grid is loaded and rebuilt
                // whenever another view model is assigned.
                dataGrid.Loaded += (_, _) => SetupDataGridColumns(dataGrid);
                dataGrid.DataContextChanged += (_, _) => SetupDataGridColumns(dataGrid);
            }
        }

        private static void SetupDataGridColumns(DataGrid dataGrid)
        {
            // A null or differently typed DataContext leaves the current bindings unchanged after
            // the warning.
            if (dataGrid.DataContext is not IMEPSizingCalculatorViewModel viewModel)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("unexpected type", "Alex Sample", "2025-08-27");
                return;
            }

            SetupColumnBindings(dataGrid, viewModel.Document, viewModel);
        }

        /// <summary>
        /// A grid with six or fewer columns gets neither bindings nor removal, and a column at one
        /// of these positions that is not a text column is skipped while the others are still
        /// bound.
        /// </summary>
        private static void SetupColumnBindings(DataGrid dataGrid, Autodesk.Revit.DB.Document document, IMEPSizingCalculatorViewModel viewModel)
        {
            // First 6 columns are always the same across both alternatives
            if (dataGrid.Columns.Count >= 6)
            {
                // Width column
                if (dataGrid.Columns[0] is DataGridTextColumn widthColumn)
                {
                    // Each column gets its own converter instance, constructed from the document
                    // passed in from the view model.
                    widthColumn.Binding = new Binding("Profile.Width")
                    {
                        Converter = new LengthUnitConverter(document)
                    };
                }

                // Height column
                if (dataGrid.Columns[1] is DataGridTextColumn heightColumn)
                {
                    heightColumn.Binding = new Binding("Profile.Height")
                    {
                        Converter = new LengthUnitConverter(document)
                    };
                }

                // Diameter column
                if (dataGrid.Columns[2] is DataGridTextColumn diameterColumn)
                {
                    diameterColumn.Binding = new Binding("Profile.EquivalentDiameter")
                    {
                        Converter = new LengthUnitConverter(document)
                    };
                }

                // Ratio column (different based on profile type)
                if (dataGrid.Columns[3] is DataGridTextColumn ratioColumn)
                {
                    // The path varies by view model, for example "Profile.Ratio" for the
                    // rectangular one; no converter is used, and N2 shows a ratio of 1.5 as 1.50.
                    ratioColumn.Binding = new Binding(viewModel.RatioColumnPath)
                    {
                        StringFormat = "N2"
                    };
                }

                // Velocity column
                if (dataGrid.Columns[4] is DataGridTextColumn velocityColumn)
                {
                    velocityColumn.Binding = new Binding("Velocity")
                    {
                        Converter = new VelocityUnitConverter(document)
                    };
                }

                // Friction column
                if (dataGrid.Columns[5] is DataGridTextColumn frictionColumn)
                {
                    frictionColumn.Binding = new Binding("Friction")
                    {
                        Converter = new FrictionUnitConverter(document)
                    };
                }

                // Efficiency column (only for round)
                if (viewModel.ShowEfficiencyColumn && dataGrid.Columns.Count > 6)
                {
                    // Index 6 is read only when a seventh column is present, so a view model
                    // that shows efficiency is bound only if that column still exists.
                    if (dataGrid.Columns[6] is DataGridTextColumn efficiencyColumn)
                    {
                        // Uses the length converter like the width, height and diameter columns.
                        efficiencyColumn.Binding = new Binding("Profile.Efficiency")
                        {
                            Converter = new LengthUnitConverter(document)
                        };
                    }
                }
            }

            // Remove efficiency column if not needed
            if (dataGrid.Columns.Count > 6 && !viewModel.ShowEfficiencyColumn)
            {
                // Only the column at index 6 is removed, and any later columns shift down one
                // position.
                dataGrid.Columns.RemoveAt(6);
            }
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Behaviors;

/// <summary>
/// Attached behavior for DataGrid table setup and column configuration.
/// Handles the initialization of table columns when the DataGrid is loaded.
/// </summary>
public static class DataGridSetupBehavior
{
  /// <summary>
  /// Attached property to enable table setup on a DataGrid.
  /// When set to true, the table setup will be executed when the DataGrid is loaded.
  /// </summary>
  public static readonly DependencyProperty EnableSetupProperty =
      DependencyProperty.RegisterAttached(
          "EnableSetup",
          typeof(bool),
          typeof(DataGridSetupBehavior),
          new PropertyMetadata(false, OnEnableSetupChanged));

  /// <summary>
  /// Gets the value of the EnableSetup attached property.
  /// </summary>
  /// <param name="obj">The DependencyObject to get the property from.</param>
  /// <returns>True if setup is enabled, false otherwise.</returns>
  public static bool GetEnableSetup(DependencyObject obj)
  {
    return (bool)obj.GetValue(EnableSetupProperty);
  }

  /// <summary>
  /// Sets the value of the EnableSetup attached property.
  /// </summary>
  /// <param name="obj">The DependencyObject to set the property on.</param>
  /// <param name="value">The value to set.</param>
  public static void SetEnableSetup(DependencyObject obj, bool value)
  {
    obj.SetValue(EnableSetupProperty, value);
  }

  /// <summary>
  /// Setup runs only when the property turns true; handlers are attached once per change to true
  /// and are never removed, so setting it true again adds duplicate handlers.
  /// </summary>
  private static void OnEnableSetupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    if (d is DataGrid dataGrid && (bool)e.NewValue)
    {
      // Setup runs both on load and on each data context change, so the bindings are rebuilt
      // against the current document whenever the view model is replaced.
      dataGrid.Loaded += (_, _) => SetupDataGridColumns(dataGrid);
      dataGrid.DataContextChanged += (_, _) => SetupDataGridColumns(dataGrid);
    }
  }

  private static void SetupDataGridColumns(DataGrid dataGrid)
  {
    // The data context must be this view model type; any other object throws an invalid cast
    // exception.
    var viewModel = (ViewModels.MEPSizingCalculator)dataGrid.DataContext;
    SetupColumnBindings(dataGrid, viewModel.Document, viewModel);
  }

  private static void SetupColumnBindings(DataGrid dataGrid, Document document, ViewModels.MEPSizingCalculator viewModel)
  {
    // Columns are matched by position: width, height, equivalent diameter, ratio, velocity,
    // friction. With fewer than six columns nothing is bound, and a column that is not a text
    // column keeps its existing binding.
    if (dataGrid.Columns.Count >= 6)
    {
      // Width
      if (dataGrid.Columns[0] is DataGridTextColumn nameColumn)
        nameColumn.Binding = new Binding("Profile.Width")
        {
          Converter = new LengthUnitConverter(document)
        };

      // Height
      if (dataGrid.Columns[1] is DataGridTextColumn heightColumn)
        heightColumn.Binding = new Binding("Profile.Height")
        {
          Converter = new LengthUnitConverter(document)
        };

      // Eq. Diameter
      if (dataGrid.Columns[2] is DataGridTextColumn diameterColumn)
        diameterColumn.Binding = new Binding("Profile.EquivalentDiameter")
        {
          Converter = new LengthUnitConverter(document)
        };

      // Width/Height Ratio
      if (dataGrid.Columns[3] is DataGridTextColumn ratioColumn)
        ratioColumn.Binding = new Binding(viewModel.RatioColumnPath)
        {
          StringFormat = "N2"
        };

      // Velocity
      if (dataGrid.Columns[4] is DataGridTextColumn velocityColumn)
        velocityColumn.Binding = new Binding("Velocity")
        {
          Converter = new VelocityUnitConverter(document)
        };

      // Friction
      if (dataGrid.Columns[5] is DataGridTextColumn frictionColumn)
        frictionColumn.Binding = new Binding("Friction")
        {
          Converter = new FrictionUnitConverter(document)
        };
    }
  }
}

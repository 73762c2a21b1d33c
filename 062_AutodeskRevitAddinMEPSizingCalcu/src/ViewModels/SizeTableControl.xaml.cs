/*
 * Shows a sizing panel's table rows in a DataGrid whose length, velocity and friction cells are
 * converted to the current display units. SetPanel detaches the previous panel and units, binds
 * the grid's rows and selection to the new panel, and rebuilds every column binding and header.
 * After that, panel changes to IsCircularProfile toggle which columns are visible, and unit
 * changes rewrite the headers. The cells update themselves, because each cell binding includes the
 * units object. SwapSortColumns and ScrollSelectedIntoView are called from outside to keep sorting
 * and scrolling in step when the table is rebuilt or reshaped.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

using Autodesk.Revit.Addin.MEPSizingCalculator;
using Autodesk.Revit.Addin.MEPSizingCalculator.Converters;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels
{
   /// <summary>
   /// The settings DataGrid view of AggregatedProfileTable.
   /// Headers and cells are bound to their expected display Unit.
   /// </summary>
   public sealed partial class SizeTableControl : UserControl, IDisposable
   {
      ActiveSizingPanel? _panel;
      UnitSettingsView? _units;

      public SizeTableControl()
      {
         InitializeComponent();
      }

      public void SetPanel(ActiveSizingPanel? panel, UnitSettingsView? units)
      {
         // Clears the TwoWay SelectedItem binding before nulling SelectedItem, so the null is not
         // pushed back into the old panel's Table.SelectedRow.
         if (_panel is not null)
         {
            _panel.PropertyChanged -= OnPanelPropertyChanged;
            BindingOperations.ClearBinding(_grid, DataGrid.ItemsSourceProperty);
            BindingOperations.ClearBinding(_grid, DataGrid.SelectedItemProperty);
            _grid.ItemsSource = null;
            _grid.SelectedItem = null;
         }

         if (_units is not null)
            _units.PropertyChanged -= OnUnitsChanged;

         _panel = panel;
         _units = units;

         if (_panel is not null)
         {
            _panel.PropertyChanged += OnPanelPropertyChanged;
            _grid.SetBinding(DataGrid.ItemsSourceProperty, new Binding("Table.FilteredRows") { Source = _panel });
            _grid.SetBinding(DataGrid.SelectedItemProperty, new Binding("Table.SelectedRow") { Source = _panel, Mode = BindingMode.TwoWay });
         }

         if (_units is not null)
            _units.PropertyChanged += OnUnitsChanged;

         // Runs even when both arguments are null. The visibility and header updates then return
         // early, and the columns keep their last bindings.
         SetupColumns();
      }

      /// <summary>
      /// Passing nulls detaches both PropertyChanged handlers and clears the grid bindings.
      /// </summary>
      public void Dispose() => SetPanel(null, null);

      void OnPanelPropertyChanged(object? sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == nameof(ActiveSizingPanel.IsCircularProfile))
            UpdateColumnVisibility();
      }

      void OnUnitsChanged(object? sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName != nameof(UnitSettingsView.Units))
            return;
         UpdateColumnHeaders();
      }

      void SetupColumns()
      {
         UpdateColumnVisibility();
         // Column visibility is updated even without units. Bindings and headers need both the
         // panel and the units.
         if (_units is null || _panel is null) return;

         // Every length column, including height and inner diameter, converts with the filter's
         // Width unit.
         var diameterUnit = _panel.Filter.Width.Unit;

         SetColumnBinding(_colNominalSize, $"{nameof(SizeRow.NominalDiameter)}.{nameof(Profile.Width)}", diameterUnit);
         SetColumnBinding(_colWidth, $"{nameof(SizeRow.Profile)}.{nameof(Profile.Width)}", diameterUnit);
         SetColumnBinding(_colHeight, $"{nameof(SizeRow.Profile)}.{nameof(Profile.Height)}", diameterUnit);
         SetColumnBinding(_colInnerDiameter, $"{nameof(SizeRow.Profile)}.{nameof(Profile.Width)}", diameterUnit);
         SetColumnBinding(_colEquivDiameter, $"{nameof(SizeRow.Profile)}.{nameof(Profile.EquivalentDiameter)}", diameterUnit);

         // The ratio column has no unit conversion, and SetColumnBinding is not called for it, so
         // its SortMemberPath is left unchanged.
         _colRatio.Binding = new Binding($"{nameof(SizeRow.Profile)}.{nameof(Profile.Ratio)}")
         {
            Converter = new AspectRatioConverter()
         };

         SetColumnBinding(_colVelocity, nameof(SizeRow.Velocity), _panel.Filter.Velocity.Unit);
         SetColumnBinding(_colFriction, nameof(SizeRow.Friction), _panel.Filter.Friction.Unit);

         _colWarning.CellTemplate = MakeWarningCellTemplate();

         UpdateColumnHeaders();
      }

      /// <summary>
      /// Moves the sort arrow between the width and height columns, keeping the direction, and
      /// re-sorts by the target's path. For example, if width is sorted Descending, width is
      /// cleared, height gets Descending, and the view is sorted by Profile.Height descending.
      /// Width is checked first. If neither column is sorted, nothing changes.
      /// </summary>
      public void SwapSortColumns()
      {
         var (source, target) = (_colWidth.SortDirection, _colHeight.SortDirection) switch
         {
            (var dir, _) when dir is not null           => (_colWidth, _colHeight),
            (_, var dir) when dir is not null           => (_colHeight, _colWidth),
            _                                           => (null, null)
         };

         if (source is null || target is null) return;

         var direction = source.SortDirection!.Value;
         var targetPath = target.SortMemberPath;

         source.SortDirection = null;
         target.SortDirection = direction;

         // When ItemsSource is not an ICollectionView, only the header arrows move.
         if (_grid.ItemsSource is not ICollectionView view) return;

         // Clearing removes any other sort keys, so a multi-column sort becomes a single-key sort
         // on the target path.
         view.SortDescriptions.Clear();
         view.SortDescriptions.Add(new SortDescription(targetPath, direction));
      }

      /// <summary>
      /// After a rebuild, scrolls the new instance of SelectedRow matching the table's selection into view
      /// </summary>
      public void ScrollSelectedIntoView()
      {
         if (_grid.SelectedItem is null)
            return;

         // Background priority lets pending binding and layout work finish first, so the grid has
         // rows for the rebuilt items before scrolling. SelectedItem is read again inside the
         // callback because it may change before the callback runs.
         Dispatcher.BeginInvoke(
            () =>
            {
               var item = _grid.SelectedItem;
               if (item is not null)
                  _grid.ScrollIntoView(item);
            },
            DispatcherPriority.Background);
      }

      void UpdateColumnVisibility()
      {
         if (_panel is null) return;

         var circular = _panel.IsCircularProfile;

         // Circular profiles show inner diameter, plus nominal size only when the panel allows it.
         // The other profiles show width, height, equivalent diameter and ratio instead. Velocity,
         // friction and warning columns are left untouched.
         SetVisible(_colNominalSize, circular && _panel.ShowNominalSizeColumn);
         SetVisible(_colWidth, !circular);
         SetVisible(_colHeight, !circular);
         SetVisible(_colInnerDiameter, circular);
         SetVisible(_colEquivDiameter, !circular);
         SetVisible(_colRatio, !circular);
      }

      void UpdateColumnHeaders()
      {
         if (_units is null || _panel is null) return;

         // Headers read as "Name (label)", for example "Velocity (m/s)". When the label is empty,
         // only the name is shown.
         _colNominalSize.Header = FormatHeader(Properties.Resource.Column_NominalSize, _units.GetLabel(_panel.Filter.Width.Unit));
         _colWidth.Header = FormatHeader(Properties.Resource.Column_Width, _units.GetLabel(_panel.Filter.Width.Unit));
         _colHeight.Header = FormatHeader(Properties.Resource.Column_Height, _units.GetLabel(_panel.Filter.Width.Unit));
         _colInnerDiameter.Header = FormatHeader(Properties.Resource.Column_InnerDiameter, _units.GetLabel(_panel.Filter.InnerDiameter.Unit));
         _colEquivDiameter.Header = FormatHeader(Properties.Resource.Column_EquivalentDiameter, _units.GetLabel(_panel.Filter.Width.Unit));
         _colRatio.Header = Properties.Resource.Column_Ratio;
         _colVelocity.Header = FormatHeader(Properties.Resource.Column_Velocity, _units.GetLabel(_panel.Filter.Velocity.Unit));
         _colFriction.Header = FormatHeader(Properties.Resource.Column_Friction, _units.GetLabel(_panel.Filter.Friction.Unit));
         // A new template is built on each call, because the template captures the current _panel
         // as its binding source.
         _colFriction.HeaderTemplate = MakeFrictionHeaderTemplate();
      }

      /// <summary>
      /// Returns a new factory on each call, so each template can add its own alignment or margin
      /// without affecting the other.
      /// </summary>
      static FrameworkElementFactory MakeWarningIconFactory()
      {
         var icon = new FrameworkElementFactory(typeof(Autodesk.Weave.Wpf.Controls.WeaveIcon));
         icon.SetValue(Autodesk.Weave.Wpf.Controls.WeaveIcon.IconNameProperty, Autodesk.Weave.Wpf.Enums.WeaveIconName.Alert);
         icon.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
         return icon;
      }

      DataTemplate MakeFrictionHeaderTemplate()
      {
         var icon = MakeWarningIconFactory();
         icon.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 0, 0));
         // The alert icon's tooltip shows the panel's FrictionWarnings text, and the icon is
         // visible only while that text is non-null.
         icon.SetBinding(FrameworkElement.ToolTipProperty, new Binding(nameof(ActiveSizingPanel.FrictionWarnings)) { Source = _panel });
         icon.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(ActiveSizingPanel.FrictionWarnings))
         {
            Source = _panel,
            Converter = new ConverterFromFunction<string?, Visibility>(s => s is not null ? Visibility.Visible : Visibility.Collapsed)
         });

         var text = new FrameworkElementFactory(typeof(TextBlock));
         // A path-less binding shows the header's own content, which is the formatted header
         // string set in UpdateColumnHeaders.
         text.SetBinding(TextBlock.TextProperty, new Binding());
         text.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

         var stack = new FrameworkElementFactory(typeof(StackPanel));
         stack.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
         stack.AppendChild(text);
         stack.AppendChild(icon);

         return new DataTemplate { VisualTree = stack };
      }

      static DataTemplate MakeWarningCellTemplate()
      {
         var icon = MakeWarningIconFactory();
         icon.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);

         var border = new FrameworkElementFactory(typeof(Border));
         // A transparent background, unlike none, makes the whole border hit-testable, so the
         // tooltip appears over the full area and not just the icon's pixels.
         border.SetValue(Border.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
         border.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
         border.SetBinding(FrameworkElement.ToolTipProperty, new Binding(nameof(SizeRow.WarningMessage)));
         // Binds to the row's WarningMessage. Any non-null value shows the icon, even an empty
         // string.
         border.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(SizeRow.WarningMessage))
            { Converter = new ConverterFromFunction<string?, Visibility>(s => s is not null ? Visibility.Visible : Visibility.Collapsed) });
         border.AppendChild(icon);

         return new DataTemplate { VisualTree = border };
      }

      void SetColumnBinding(DataGridTextColumn column, string path, Autodesk.Revit.DB.ForgeTypeId specTypeId)
      {
         if (_units is null) return;

         // Puts the raw row value, the spec id and the units object into one converter. Because
         // the Units property is one of the inputs, a PropertyChanged on it re-converts every cell
         // in the column.
         var multi = new MultiBinding
         {
            Converter = new UnitConverterLive(),
            Mode = BindingMode.OneWay
         };

         multi.Bindings.Add(new Binding(path) { Mode = BindingMode.OneWay });
         multi.Bindings.Add(new Binding { Source = specTypeId, Mode = BindingMode.OneWay });
         multi.Bindings.Add(new Binding(nameof(UnitSettingsView.Units)) { Source = _units, Mode = BindingMode.OneWay });

         // Sorting uses the raw row value at this path rather than the converted display text.
         column.SortMemberPath = path;
         column.Binding = multi;
      }

      static string FormatHeader(string name, string unit) => string.IsNullOrEmpty(unit) ? name : $"{name} ({unit})";

      static void SetVisible(DataGridTextColumn col, bool visible)
         => col.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
   }
}

/*
 * Provides a grid cell that picks a building type element for one element-id parameter. A combo
 * box takes the star column, and a button opening Revit's building types dialog takes the auto
 * column. The combo box lists the document's building type elements and binds its selected Id
 * two-way to the wrapper's ElementIdParam indexer. A new building type chosen through the button
 * reloads the list and writes the new id back to the parameter.
 */
namespace EnergyAnalysis.Dialogs.EnergySettings.Util;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = System.Windows.Controls.Grid;

public class BuildingTypeElementsBoundControl<T> : Grid where T : Element
{
  public readonly ComboBox ComboBox;

  public readonly Button Button;

  private readonly ElementWrapper<T> _ElemWrapper;

  public BuildingTypeElementsBoundControl(ElementWrapper<T> elemWrapper,
    BuiltInParameter builtIn, string buttonText)
  {
    _ElemWrapper = elemWrapper;
    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });

    // Items are shown by Name, while SelectedValue carries the element Id, which is what the
    // parameter stores.
    ComboBox = new ComboBox
    {
      Name = Enum.GetName(builtIn),
      ItemsSource = GetBuildingTypeElements(_ElemWrapper.Element.Document).ToList(),
      DisplayMemberPath = "Name",
      SelectedValuePath = "Id",
    };

    BindComboBox(builtIn);

    Grid.SetRow(ComboBox, 0);
    Grid.SetColumn(ComboBox, 0);
    Children.Add(ComboBox);

    Button = new Button
    {
      Name = "Button_" + Enum.GetName(builtIn),
      Content = buttonText,
    };

    Button.Click += (_, _) =>
    {
      // The batch is committed before Revit's dialog opens and restarted after, the same pattern
      // the settings dialog uses for its type buttons.
      _ElemWrapper.TransactionBatch.Commit();
      var newElementId = ElemAttribDialogUtil.ShowBuildingTypesDialog(elemWrapper.Element.Document, _ElemWrapper.ElementIdParam[builtIn]);
      _ElemWrapper.ReStartBatch();

      // An invalid id means the dialog returned no new choice, so the list and the binding stay as
      // they are.
      if (newElementId != ElementId.InvalidElementId)
      {
        // The binding is cleared before ItemsSource is replaced, so the selection reset caused by
        // the new list cannot be written back into the parameter. The new id is then set, and
        // rebinding shows it as the selection.
        BindingOperations.ClearBinding(ComboBox, Selector.SelectedValueProperty);
        ComboBox.ItemsSource = GetBuildingTypeElements(_ElemWrapper.Element.Document).ToList();

        _ElemWrapper.ElementIdParam[builtIn] = newElementId;
        BindComboBox(builtIn);
      }
    };

    Grid.SetRow(Button, 0);
    Grid.SetColumn(Button, 1);
    Children.Add(Button);
  }

  protected override void OnAccessKey(System.Windows.Input.AccessKeyEventArgs e)
  {
    base.OnAccessKey(e);
    // Sends access-key activation to the combo box rather than the container grid.
    ComboBox?.Focus();
  }

  public static IEnumerable<Element> GetBuildingTypeElements(Document document)
  {
    // Sorting by name ignoring case gives a stable, readable order each time the list is rebuilt.
    return new FilteredElementCollector(document)
      .OfCategory(BuiltInCategory.OST_GbBuildingType)
      .ToElements()
      .OrderBy(x => x.Name, System.StringComparer.OrdinalIgnoreCase);
  }

  private void BindComboBox(BuiltInParameter builtIn)
  {
    // The path indexes ElementIdParam by the parameter's enum name, for example
    // "[ENERGY_ANALYSIS_BUILDING_TYPE]".
    ComboBox.SetBinding(Selector.SelectedValueProperty, new Binding($"[{Enum.GetName(builtIn)}]")
    {
      Source = _ElemWrapper.ElementIdParam,
      Mode = BindingMode.TwoWay,
    });
  }
}

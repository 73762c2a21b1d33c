/*
 * Keeps the full list of size rows, the filtered WPF view over them and the selected row. Populate
 * replaces the rows and their default view. Recalculate fills velocity and friction for a flow.
 * RefreshFilter hands the view to SizeFilter.ApplyTo. Because ApplyTo takes a snapshot of the
 * passing rows, the filter must be refreshed after Populate or Recalculate for the view to reflect
 * new rows or values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections.ObjectModel;

using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public sealed class SizeTable : BaseViewModel
{
  private ObservableCollection<SizeRow> _allRows = [];
  private ICollectionView? _filteredRows;
  private SizeRow? _selectedRow;

  public ObservableCollection<SizeRow> AllRows
  {
    get => _allRows;
    private set => SetProperty(ref _allRows, value);
  }

  public ICollectionView? FilteredRows
  {
    get => _filteredRows;
    private set => SetProperty(ref _filteredRows, value);
  }

  public SizeRow? SelectedRow
  {
    get => _selectedRow;
    set => SetProperty(ref _selectedRow, value);
  }

  // -------------------------------------------------------------------------
  // Populate
  // -------------------------------------------------------------------------

  public void Populate(
    List<(Profile Profile, List<Warning> Warnings)> sizes,
    IReadOnlyDictionary<Profile, Profile>? nominalSizes = null)
  {
    // Rows are rebuilt from scratch and start with zero velocity and friction. The nominal profile
    // is looked up by Profile key, so it relies on Profile's equality.
    AllRows = new ObservableCollection<SizeRow>(
      sizes.Select(s => new SizeRow
      {
        Profile         = s.Profile,
        Warnings        = s.Warnings,
        NominalDiameter = nominalSizes is not null && nominalSizes.TryGetValue(s.Profile, out var n) ? n : null
      }));

    // A new collection has its own default view, so no earlier filter carries over.
    FilteredRows      = CollectionViewSource.GetDefaultView(AllRows);
    // The old selection pointed at a discarded row, so it is cleared.
    SelectedRow       = null;
  }


  // -------------------------------------------------------------------------
  // Recalculate — flow/velocity/friction changed, geometry unchanged
  // -------------------------------------------------------------------------

  public void Recalculate(SizingCalculatorWrapper calc, double flow)
  {
    // Only row values are updated here; the view's filter stays as it was until RefreshFilter
    // runs.
    foreach (var row in AllRows)
    {
      row.Velocity    = calc.Velocity(flow, row.Profile);
      row.Friction    = calc.Friction(flow, row.Profile);
    }
  }

  // -------------------------------------------------------------------------
  // RefreshFilter — filter changed, size data unchanged
  // -------------------------------------------------------------------------

  public void RefreshFilter(SizeFilter filter)
  {
    // Before Populate the view is null; ApplyTo then returns without doing anything.
    filter.ApplyTo(FilteredRows!, AllRows);
  }

  // -------------------------------------------------------------------------
  // SelectMatchingSwapped — after dimension swap, restore selection
  // -------------------------------------------------------------------------

  public void SelectMatchingSwapped(Profile previouslySelected)
  {
    // Looks for the row whose width equals the old height and whose height equals the old width,
    // within 1e-9, so a 0.5 by 0.25 selection finds 0.25 by 0.5. Selection becomes null if there
    // is no such row or the current filter hides it.
    SelectedRow = AllRows.FirstOrDefault(r =>
      Math.Abs(r.Profile.Width  - previouslySelected.Height) < 1e-9 &&
      Math.Abs(r.Profile.Height - previouslySelected.Width)  < 1e-9)
      is { } match && (FilteredRows?.Contains(match) ?? false)
        ? match
        : null;
  }

  // -------------------------------------------------------------------------
  // NotifyFilteredRowsChanged
  // -------------------------------------------------------------------------

  public void NotifyFilteredRowsChanged() => OnPropertyChanged(nameof(FilteredRows));
}

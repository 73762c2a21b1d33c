/*
 * Holds the user's sizing filter and applies it to a WPF view of SizeRow items. Each criterion
 * pairs a tolerance or range model with a Revit spec, and every child change is forwarded through
 * one Changed event, so listeners can reapply the filter. ApplyTo computes the passing rows once,
 * and optionally keeps only their Pareto frontier on width and height. It then installs a view
 * predicate that checks membership in those sets, so later edits to the filter or to row values
 * need another ApplyTo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.Addin.MEPSizingCalculator.Extensions;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public sealed class SizeFilter : BaseViewModel
{
  public SizeFilter(ForgeTypeId frictionSpec, ForgeTypeId velocitySpec, ForgeTypeId sizeSpec)
  {
    Friction = new(new ValueWithTolerance(1.0), frictionSpec);
    Velocity = new(new ValueWithTolerance(1.0), velocitySpec);
    // The constructor argument is replaced by 4.0; with the default multiplier of 100 the
    // effective aspect-ratio limit is 4.
    AspectRatio = new(1.0) { Value = 4.0 };
    Width = new(new RangeConstraint(1.0 / 12.0, 2.0), sizeSpec);
    Height = new(new RangeConstraint(1.0 / 12.0, 2.0), sizeSpec);
    InnerDiameter = new(new RangeConstraint(1.0 / 12.0, 2.0), sizeSpec);

    // Every child's Changed is routed to OnChildChanged, so a single subscription to Changed
    // covers all criteria.
    Friction.Model.Changed += OnChildChanged;
    Velocity.Model.Changed += OnChildChanged;
    AspectRatio.Changed += OnChildChanged;
    Width.Model.Changed += OnChildChanged;
    Height.Model.Changed += OnChildChanged;
    InnerDiameter.Model.Changed += OnChildChanged;
  }

  public WithUnit<ValueWithTolerance> Friction { get; }
  public WithUnit<ValueWithTolerance> Velocity { get; }
  public ValueWithTolerance AspectRatio { get; }
  public WithUnit<RangeConstraint> Width { get; }
  public WithUnit<RangeConstraint> Height { get; }
  public WithUnit<RangeConstraint> InnerDiameter { get; }

  private bool _isShowOnlyFrontier = false;

  public bool ShowOnlyFrontier
  {
    get => _isShowOnlyFrontier;
    // Changed fires only when the flag really flips.
    set { if (SetProperty(ref _isShowOnlyFrontier, value)) OnChildChanged(); }
  }

  /// <summary>
  /// Exchanges the enabled state, minimum and maximum of the width and height ranges, so that a
  /// width-by-height limit becomes height-by-width.
  /// </summary>
  public void SwapDimensions()
  {
    var tempWidth = Width.Model;
    var tempHeight = Height.Model;

    var tempEnabled = Width.Model.IsEnabled;
    tempWidth.IsEnabled = Height.Model.IsEnabled;
    tempHeight.IsEnabled = tempEnabled;

    var tempMin = Width.Model.Min;
    tempWidth.Min = Height.Model.Min;
    tempHeight.Min = tempMin;

    var tempMax = Width.Model.Max;
    tempWidth.Max = Height.Model.Max;
    tempHeight.Max = tempMax;
  }

  public event Action? Changed;

  private void OnChildChanged() => Changed?.Invoke();

  // -------------------------------------------------------------------------
  // Apply to ICollectionView
  // -------------------------------------------------------------------------

  private bool Filter(SizeRow row)
  {
    // Absorbs floating-point noise, so a value exactly at a limit still passes.
    const double epsilon = 1e-9;

    // Friction and velocity have only upper limits; a disabled limit passes every row.
    if (!Friction.Model.InRange(row.Friction, epsilon)) return false;
    if (!Velocity.Model.InRange(row.Velocity, epsilon)) return false;

    // Circular rows are checked only by diameter, read from Profile.Width. Oval and every other
    // profile are checked by width, height and ratio; for example, a ratio of 4.0000000005 against
    // a limit of 4 still passes.
    return row.Profile switch
    {
      CircularProfile => InnerDiameter.Model.InRange(row.Profile.Width, epsilon),
      OvalProfile _
        => Width.Model.InRange(row.Profile.Width, epsilon)
        && Height.Model.InRange(row.Profile.Height, epsilon)
        && AspectRatio.InRange(row.Profile.Ratio, epsilon),
      _
        => Width.Model.InRange(row.Profile.Width, epsilon)
        && Height.Model.InRange(row.Profile.Height, epsilon)
        && AspectRatio.InRange(row.Profile.Ratio, epsilon),
    };
  }

  /// <summary>
  /// A null view is ignored, which covers calls made before SizeTable.Populate has created its
  /// view.
  /// </summary>
  public void ApplyTo(ICollectionView view, ObservableCollection<SizeRow> allRows)
  {
    if (view is null) return;
    // A snapshot of the rows that pass, taken now; the predicate below does not re-run Filter.
    var passing = allRows.Where(Filter).ToHashSet();
    HashSet<SizeRow>? frontier = null;
    // The frontier is computed only among the passing rows, using each profile's width and height.
    if (_isShowOnlyFrontier)
      frontier = ParetoFrontier.ComputeFrontier(
        passing.ToList(),
        r => new ParetoFrontier.Point(r.Profile.Width, r.Profile.Height));

    // Assigning Filter makes the view re-filter at once, and the closure keeps the sets captured
    // above.
    view.Filter = item => item is SizeRow r
                          && passing.Contains(r)
                          && (frontier is null || frontier.Contains(r));
  }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews
{
  /// <summary>
  /// Observable view showing fluid density and viscosity for a piping system type.
  ///
  /// Watches both the PipingSystemType element and its FluidType definition,
  /// since changing piping system assignment OR editing the fluid both affect
  /// the displayed density and viscosity.
  /// </summary>
  public sealed class PipingSystemView : RevitElementView
  {
    /// <summary>
    /// Run again on every refresh. It may return null.
    /// </summary>
    private readonly Func<DB.Document, PipingSystemType> _resolve;

    private double? _density;
    private double? _viscosity;

    public double? Density { get => _density; private set => SetProperty(ref _density, value); }
    public double? Viscosity { get => _viscosity; private set => SetProperty(ref _viscosity, value); }

    /// <summary>
    /// The set of DB element Ids this view is currently watching for changes.
    /// Includes both the PipingSystemType element and its FluidType element.
    /// Updated on each Refresh to track the current resolved fluid type.
    /// </summary>
    private HashSet<DB.ElementId> _watched = new();

    public PipingSystemView(RevitDocumentContext context,
        Func<DB.Document, PipingSystemType> resolve) : base(context)
    {
      _resolve = resolve;
      Refresh();
    }

    internal override void OnDocumentChanged(ICollection<DB.ElementId> modifiedIds)
    {
      // Check before refresh -- the watched set still reflects the
      // previously resolved fluid type, so changes to either the
      // PipingSystemType or its current FluidType are caught here.
      // With nothing resolved yet, any change may make the type resolvable.
      if (_watched.Count == 0 && modifiedIds.Count > 0)
      {
        Refresh();
        return;
      }

      foreach (DB.ElementId id in modifiedIds)
      {
        // Returns after the first match, so a batch causes at most one refresh.
        if (_watched.Contains(id))
        {
          Refresh();
          return;
        }
      }
    }

    private void Refresh()
    {
      var newWatched = new HashSet<DB.ElementId>();
      double? density = null;
      double? viscosity = null;

      // When this is null, both values become null and the watched set ends up empty.
      PipingSystemType pst = _resolve(Context.Document);
      if (pst is not null)
      {
        // Always watch the PipingSystemType element itself
        // (fluid type assignment may change)
        newWatched.Add(pst.Id);

        // Always watch the FluidType element regardless of whether
        // it resolves successfully (it may be deleted/restored)
        newWatched.Add(pst.FluidType);

        // The fluid type id may be invalid or refer to a deleted element. In that case the values
        // stay null.
        if (Context.Document.GetElement(pst.FluidType) is FluidType fluidType)
        {
          var temperatures = fluidType.OfType<FluidTemperature>().ToList();
          if (temperatures.Count > 0)
          {
            // Same nearest-temperature rule as for fabrication parts. Example: entries at 10 and
            // 30 with a target of 18 give 10, because the distance is 8 against 12.
            double target = pst.FluidTemperature;

            // Take the entry whose temperature is nearest the
            // system's fluid temperature.
            var match = temperatures.OrderBy(ft => Math.Abs(ft.Temperature - target)).First();
            density = match.Density;
            viscosity = match.Viscosity;
          }
        }
      }

      // Update watched set before firing property changed events.
      _watched = newWatched;

      Density = density;
      Viscosity = viscosity;
    }
  }
}

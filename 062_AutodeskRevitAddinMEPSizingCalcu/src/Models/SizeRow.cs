/*
 * One candidate duct or pipe size in the results table: its profile, any warnings, an optional
 * nominal profile, and velocity and friction values that raise change notifications when set.
 */
using System.Linq;
using System.Collections.Generic;

using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Models;

public class SizeRow : BaseViewModel
{
  private double _velocity;
  private double _friction;

  public required Profile Profile { get; set; }
  public required List<Warning> Warnings { get; set; }
  public Profile? NominalDiameter { get; set; }

  /// <summary>
  /// Null when there are no warnings; otherwise the messages are joined one per line.
  /// </summary>
  public string? WarningMessage =>
    Warnings.Count > 0
      ? string.Join("\n", Warnings.Select(w => w.Message))
      : null;

  /// <summary>
  /// A text key per profile with four decimals, formatted in the current culture; a 0.5 by 0.25
  /// rectangle gives "Profile_Rect_0.5000x0.2500". Other profile types fall back to a name built
  /// from the type, with a debug warning.
  /// </summary>
  public string JournalingId => Profile switch
  {
    RectangularProfile r => $"Profile_Rect_{r.Width:F4}x{r.Height:F4}",
    CircularProfile c    => $"Profile_D{c.Diameter:F4}",
    OvalProfile o        => $"Profile_Oval_{o.Width:F4}x{o.Height:F4}",
    _                    => DbgWarn.AndReturn("Profile_" + Profile.GetType().Name, "unexpected profile " + Profile.GetType().Name)
  };

  public override string ToString() => JournalingId;

  /// <summary>
  /// Velocity and Friction start at zero until SizeTable.Recalculate fills them for a flow.
  /// </summary>
  public double Velocity
  {
    get => _velocity;
    set => SetProperty(ref _velocity, value);
  }

  public double Friction
  {
    get => _friction;
    set => SetProperty(ref _friction, value);
  }
}

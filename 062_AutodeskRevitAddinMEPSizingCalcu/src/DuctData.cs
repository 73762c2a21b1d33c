using System.ComponentModel;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// Business model class representing a duct with all its calculation parameters and properties.
/// </summary>
public class DuctData : INotifyPropertyChanged
{
  /// <summary>
  /// Gets or sets the rectangular profile of the duct.
  /// </summary>
  public RectangularProfile Profile { get; set; }

  /// <summary>
  /// Raises change notifications for all unit-dependent values so bindings refresh their display.
  /// </summary>
  public void RefreshUnits()
  {
    // Notifying Profile makes every grid column bound to a profile path re-evaluate, so
    // unit-formatted cells re-read their values without the underlying numbers changing.
    OnPropertyChanged(nameof(Profile));
    OnPropertyChanged("Profile.Height");
    OnPropertyChanged("Profile.EquivalentDiameter");
    OnPropertyChanged("Velocity");
    OnPropertyChanged("Friction");
  }

  private double _velocity;
  public double Velocity
  {
    get
    {
      return _velocity;
    }
    set => SetProperty(ref _velocity, value);
  }

  private double _friction;
  public double Friction
  {
    get
    {
      return _friction;
    }
    set => SetProperty(ref _friction, value);
  }

  public event PropertyChangedEventHandler PropertyChanged;
  protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
  {
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }

  /// <summary>
  /// The property name is filled in by the compiler from the calling setter, so callers pass only
  /// the backing field and the new value.
  /// </summary>
  protected virtual bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
  {
    // Equal values return false with no notification, so reassigning the same number never
    // triggers a redundant binding refresh.
    if (Equals(backingStore, value))
      return false;

    backingStore = value;
    OnPropertyChanged(propertyName);

    return true;
  }
}

/*
 * Adds four highlight flags to DuctData, one each for width, height, velocity and friction. Each
 * setter goes through the inherited SetProperty, so a change raises PropertyChanged, while
 * assigning an unchanged value raises nothing.
 */
namespace Autodesk.Revit.Addin.MEPSizingCalculator;

//alternative C business layer
public class DuctDataC : DuctData
{
  private bool _isWidthHighlighted;
  public bool IsWidthHighlighted
  {
    get => _isWidthHighlighted;
    set => SetProperty(ref _isWidthHighlighted, value);
  }

  private bool _isHeightHighlighted;
  public bool IsHeightHighlighted
  {
    get => _isHeightHighlighted;
    set => SetProperty(ref _isHeightHighlighted, value);
  }

  private bool _isVelocityHighlighted;
  public bool IsVelocityHighlighted
  {
    get => _isVelocityHighlighted;
    set => SetProperty(ref _isVelocityHighlighted, value);
  }

  private bool _isFrictionHighlighted;
  public bool IsFrictionHighlighted
  {
    get => _isFrictionHighlighted;
    set => SetProperty(ref _isFrictionHighlighted, value);
  }
}

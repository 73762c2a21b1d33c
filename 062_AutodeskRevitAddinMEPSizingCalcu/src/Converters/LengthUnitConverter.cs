using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>
/// WPF converter for length units using Revit's unit system.
/// Converts between internal Revit length values and formatted user-facing strings.
/// </summary>
public class LengthUnitConverter : UnitConverter
{
  /// <summary>
  /// Static and shared across instances; the parameterless constructor keeps its current value.
  /// </summary>
  public static Document Document { get; set; }

  /// <summary>
  /// Initializes a new instance of <see cref="LengthUnitConverter"/> with default document.
  /// </summary>
  public LengthUnitConverter() : this(Document)
  { }

  /// <summary>
  /// Initializes a new instance of <see cref="LengthUnitConverter"/> with specific document.
  /// </summary>
  /// <param name="document">Revit document for unit context</param>
  public LengthUnitConverter(Document document)
  {
    OverrideAccuracy = false;
    Document = document;
  }

  protected override ForgeTypeId GetSpecTypeId()
  {
    // Duct size units are used rather than plain length, so widths, heights and diameters follow
    // the model's duct size format.
    return SpecTypeId.DuctSize;
  }

  protected override Units GetUnits()
  {
    return Document?.GetUnits();
  }

  protected override ValueParsingOptions GetValueParsingOptions()
  {
    ValueParsingOptions options = base.GetValueParsingOptions();
    // Lengths must be positive; zero or negative sizes fail parsing.
    options.AllowedValues = AllowedValues.Positive;

    return options;
  }
}

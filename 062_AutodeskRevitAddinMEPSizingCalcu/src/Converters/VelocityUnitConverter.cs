using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>
/// WPF converter for velocity units using Revit's unit system.
/// Converts between internal Revit velocity values and formatted user-facing strings.
/// </summary>
public class VelocityUnitConverter : UnitConverter
{
  /// <summary>
  /// Static and shared: the last constructor call given a document sets it for every velocity converter.
  /// </summary>
  public static Document Document { get; set; }

  /// <summary>
  /// Initializes a new instance of <see cref="VelocityUnitConverter"/> with default document.
  /// </summary>
  public VelocityUnitConverter() : this(Document)
  { }

  /// <summary>
  /// Initializes a new instance of <see cref="VelocityUnitConverter"/> with specific document.
  /// </summary>
  /// <param name="document">Revit document for unit context</param>
  public VelocityUnitConverter(Document document)
  {
    OverrideAccuracy = false;
    Document = document;
  }

  protected override ForgeTypeId GetSpecTypeId()
  {
    return SpecTypeId.HvacVelocity;
  }

  protected override Units GetUnits()
  {
    return Document?.GetUnits();
  }

  protected override ValueParsingOptions GetValueParsingOptions()
  {
    ValueParsingOptions options = base.GetValueParsingOptions();
    // Only positive velocities are accepted on input.
    options.AllowedValues = AllowedValues.Positive;

    return options;
  }
}

using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>
/// WPF converter for volume units using Revit's unit system.
/// Converts between internal Revit volume values and formatted user-facing strings.
/// </summary>
public class VolumeUnitConverter : UnitConverter
{
  /// <summary>
  /// Static and shared across instances; the parameterless constructor keeps its current value.
  /// </summary>
  public static Document Document { get; set; }

  /// <summary>
  /// Initializes a new instance of <see cref="VolumeUnitConverter"/> with default document.
  /// </summary>
  public VolumeUnitConverter() : this(Document)
  { }

  /// <summary>
  /// Initializes a new instance of <see cref="VolumeUnitConverter"/> with specific document.
  /// </summary>
  /// <param name="document">Revit document for unit context</param>
  public VolumeUnitConverter(Document document)
  {
    OverrideAccuracy = false;
    Document = document;
  }

  protected override ForgeTypeId GetSpecTypeId()
  {
    return SpecTypeId.Volume;
  }

  protected override Units GetUnits()
  {
    return Document?.GetUnits();
  }

  protected override ValueParsingOptions GetValueParsingOptions()
  {
    ValueParsingOptions options = base.GetValueParsingOptions();
    // Volumes must be positive to parse.
    options.AllowedValues = AllowedValues.Positive;

    return options;
  }
}

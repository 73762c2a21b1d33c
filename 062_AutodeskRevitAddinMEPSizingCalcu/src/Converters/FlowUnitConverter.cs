using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>
/// WPF converter for flow rate units using Revit's unit system.
/// Converts between internal Revit flow rate values and formatted user-facing strings.
/// </summary>
public class FlowUnitConverter : UnitConverter
{
  /// <summary>
  /// Static and shared: the most recently constructed converter decides the units used by all flow
  /// converters.
  /// </summary>
  public static Document Document { get; set; }

  /// <summary>
  /// Initializes a new instance of <see cref="FlowUnitConverter"/> with default document.
  /// </summary>
  public FlowUnitConverter() : this(Document)
  { }

  /// <summary>
  /// Initializes a new instance of <see cref="FlowUnitConverter"/> with specific document.
  /// </summary>
  /// <param name="document">Revit document for unit context</param>
  public FlowUnitConverter(Document document)
  {
    OverrideAccuracy = false;
    Document = document;
  }

  protected override ForgeTypeId GetSpecTypeId()
  {
    return SpecTypeId.AirFlow;
  }

  protected override Units GetUnits()
  {
    // With no document set, this returns null and the base converter receives no unit settings.
    return Document?.GetUnits();
  }

  protected override ValueParsingOptions GetValueParsingOptions()
  {
    ValueParsingOptions options = base.GetValueParsingOptions();
    // Only positive air flow parses, so a zero flow never reaches the sizing calculation.
    options.AllowedValues = AllowedValues.Positive;

    return options;
  }
}

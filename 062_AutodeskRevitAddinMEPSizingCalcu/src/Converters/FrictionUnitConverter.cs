using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>
/// WPF converter for friction loss units using Revit's unit system.
/// Converts between internal Revit pressure-per-length values and formatted user-facing strings.
/// </summary>
public class FrictionUnitConverter : UnitConverter
{
  /// <summary>
  /// Static and shared: creating a converter for one grid changes the document that all friction
  /// converters format against.
  /// </summary>
  public static Document Document { get; set; }

  /// <summary>
  /// Initializes a new instance of <see cref="FrictionUnitConverter"/> with default document.
  /// </summary>
  public FrictionUnitConverter() : this(Document)
  { }

  /// <summary>
  /// Initializes a new instance of <see cref="FrictionUnitConverter"/> with specific document.
  /// </summary>
  /// <param name="document">Revit document for unit context</param>
  public FrictionUnitConverter(Document document)
  {
    OverrideAccuracy = false;
    Document = document;
  }

  protected override ForgeTypeId GetSpecTypeId()
  {
    return SpecTypeId.HvacFriction;
  }

  protected override Units GetUnits()
  {
    return Document?.GetUnits();
  }

  protected override ValueParsingOptions GetValueParsingOptions()
  {
    ValueParsingOptions options = base.GetValueParsingOptions();
    // Only positive friction values are accepted on input.
    options.AllowedValues = AllowedValues.Positive;

    return options;
  }
}

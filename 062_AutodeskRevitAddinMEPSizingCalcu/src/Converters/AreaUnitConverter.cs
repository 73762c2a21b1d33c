using Autodesk.Revit.DB;
using UserInterfaceUtility.Framework.Converters;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Converters;

/// <summary>
/// WPF converter for area units using Revit's unit system.
/// Converts between internal Revit area values and formatted user-facing strings.
/// </summary>
public class AreaUnitConverter : UnitConverter
{
  /// <summary>
  /// The document is static, so constructing any instance replaces the document seen by every area
  /// converter in the process.
  /// </summary>
  public static Document Document { get; set; }

  /// <summary>
  /// Initializes a new instance of <see cref="AreaUnitConverter"/> with default document.
  /// </summary>
  public AreaUnitConverter() : this(null)
  { }

  /// <summary>
  /// Initializes a new instance of <see cref="AreaUnitConverter"/> with specific document.
  /// </summary>
  /// <param name="document">Revit document for unit context</param>
  public AreaUnitConverter(Document document)
  {
    OverrideAccuracy = false;
    Document = document;
  }

  protected override ForgeTypeId GetSpecTypeId()
  {
    return SpecTypeId.Area;
  }

  protected override Units GetUnits()
  {
    return Document?.GetUnits();
  }

  protected override ValueParsingOptions GetValueParsingOptions()
  {
    ValueParsingOptions options = base.GetValueParsingOptions();
    // Parsing accepts only positive values, so a zero or negative area typed by the user is
    // rejected.
    options.AllowedValues = AllowedValues.Positive;

    return options;
  }
}

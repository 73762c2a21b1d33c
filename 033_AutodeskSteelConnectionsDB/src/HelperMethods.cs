using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Helpers that read the placement of structural family instances and the steel engine's texts.
  /// </summary>
  internal static class HelperMethods
  {
    /// <summary>The steel engine's translated text with the id in its UPS_PRP prompt table; empty when it has none.</summary>
    internal static string ReadUPS_PRP(int id)
    {
      string phrase = string.Empty;
      Advance.AdvTranslations.Translations.ReadPrompt("UPS_PRP", id.ToString(), ref phrase);
      return phrase;
    }

    /// <summary>The instance's cross-section rotation (radians); 0 when it has none.</summary>
    internal static double GetAngle(FamilyInstance fam)
    {
      Parameter rotation = fam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
      return rotation != null ? rotation.AsDouble() : 0.0;
    }

    /// <summary>
    /// The ends of the instance's axis: the ends of its location curve, or for an instance placed by a point
    /// (a vertical column) the point and the point one foot above it.
    /// </summary>
    internal static void GetEndPoints(FamilyInstance element, Document doc, out XYZ startPoint, out XYZ endPoint)
    {
      startPoint = XYZ.Zero;
      endPoint = XYZ.Zero;
      if (element?.Location is LocationCurve locationCurve && locationCurve.Curve != null)
      {
        startPoint = locationCurve.Curve.GetEndPoint(0);
        endPoint = locationCurve.Curve.GetEndPoint(1);
      }
      else if (element?.Location is LocationPoint locationPoint)
      {
        startPoint = locationPoint.Point;
        endPoint = locationPoint.Point.Add(XYZ.BasisZ);
      }
    }
  }
}

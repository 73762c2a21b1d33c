using System;
using System.Collections.Generic;
using System.Linq;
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
    /// (a vertical column) the point at its base level plus base offset and at its top level plus top offset.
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
        XYZ p = locationPoint.Point;
        startPoint = new XYZ(p.X, p.Y, GetLevelHeight(element, doc, BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM));
        endPoint = new XYZ(p.X, p.Y, GetLevelHeight(element, doc, BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM));
      }
    }

    /// <summary>The elevation of the level the instance's level parameter names, plus its offset parameter.</summary>
    private static double GetLevelHeight(FamilyInstance element, Document doc, BuiltInParameter level, BuiltInParameter offset) =>
      ((doc.GetElement(element.get_Parameter(level)?.AsElementId()) as Level)?.Elevation ?? 0.0) + (element.get_Parameter(offset)?.AsDouble() ?? 0.0);

    /// <summary>The unique ids of the linked steel objects the object is connected to (objects without a link are left out).</summary>
    internal static IEnumerable<Guid> GetConnectedObjects(RvtExtLink rel, Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj)
    {
      obj.GetConnectedObjects(out IEnumerable<Autodesk.AdvanceSteel.CADLink.Database.ObjectId> ids);
      return ids.Select(id => rel.GetExtUniqueId(id.Handle)).Where(uid => uid != Guid.Empty).ToList();
    }

    /// <summary>Lets the steel engine find the add-in's files: the folder this assembly is in (STEEL_CONNECTIONS_ADDIN).</summary>
    internal static void EnsureAddinEnvironmentSet()
    {
      if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STEEL_CONNECTIONS_ADDIN")))
        Environment.SetEnvironmentVariable("STEEL_CONNECTIONS_ADDIN", System.IO.Path.GetDirectoryName(typeof(HelperMethods).Assembly.Location));
    }

    /// <summary>The planar element's outline (mm) at the bottom of its box, and its thickness (mm).</summary>
    internal static void GetContourFromElement(Element element, out Autodesk.AdvanceSteel.Geometry.Polyline3d contour, out double thickness)
    {
      contour = new Autodesk.AdvanceSteel.Geometry.Polyline3d(true);
      thickness = 0;
      BoundingBoxXYZ box = element.get_BoundingBox(null);
      if (box == null)
        return;
      double mm = Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.MMPerFoot;
      foreach (var (x, y) in new[] { (box.Min.X, box.Min.Y), (box.Max.X, box.Min.Y), (box.Max.X, box.Max.Y), (box.Min.X, box.Max.Y) })
        contour.Append(new Autodesk.AdvanceSteel.Geometry.Point3d(x * mm, y * mm, box.Min.Z * mm));
      thickness = (box.Max.Z - box.Min.Z) * mm;
    }

    /// <summary>The solid's first planar face, or null.</summary>
    internal static PlanarFace GetPlanarFace(Solid solid) => solid.Faces.OfType<PlanarFace>().FirstOrDefault();

    internal static bool ISEQUAL(double a, double b) => Math.Abs(a - b) <= Autodesk.SteelConnections.ASRvtGeomConversions.GeomUtils.Eps9;

    /// <summary>The steel material key of the document's material: its registered key, else its name.</summary>
    internal static string GetMaterialForASElement(ElementId materialId, Document doc, bool bGrade = false) =>
      Autodesk.Revit.DB.Steel.SteelElementProperties.GetExternalMaterial(doc, materialId) ?? doc.GetElement(materialId)?.Name ?? "";

    /// <summary>Registers the document's material named like the steel material under that key (so steel objects find it); the key.</summary>
    internal static string RegisterMaterialForASElement(string material, Document doc)
    {
      Material m = new FilteredElementCollector(doc).OfClass(typeof(Material)).Cast<Material>().FirstOrDefault(x => x.Name == material);
      if (m != null)
        Autodesk.Revit.DB.Steel.SteelElementProperties.RegisterMaterial(doc, m.Id, material);
      return material;
    }
  }
}

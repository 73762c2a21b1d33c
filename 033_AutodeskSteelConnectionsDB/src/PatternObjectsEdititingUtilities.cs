/*
 * Builds a steel pattern from a host curve loop and ties it to its parent steel objects and, when
 * one is given, to its host element. Each public method takes the box spanned by the curves' start
 * points in millimetres and builds a rectangular screw bolt pattern or an anchor pattern over it.
 * It then passes the pattern to Place. Place connects the pattern to the parents found in the
 * document's steel model, writes it to the database, and then records its unique id on the
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASRvtGeomConversions;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Makes the steel patterns (holes, bolts, anchors, shear studs) the host draws as a rectangle of curves: each
  /// pattern covers the curves' box (millimetres) and connects the steel objects of its parents.
  /// </summary>
  internal static class PatternObjectsEdititingUtilities
  {
    private static (Point3d min, Point3d max) Box(CurveArray curves)
    {
      // Only each curve's start point counts; for a closed loop these are all its corners. The
      // curves must not be empty, because Min and Max throw on an empty sequence. Example: start
      // points (0,0,0), (200,0,0), (200,100,0) and (0,100,0) give min (0,0,0) and max (200,100,0).
      var pts = curves.Cast<Curve>().Select(c => GeometryConversion.ScaleToMM(GeometryConversion.ToPoint(c.GetEndPoint(0)))).ToList();
      return (new Point3d(pts.Min(p => p.x), pts.Min(p => p.y), pts.Min(p => p.z)), new Point3d(pts.Max(p => p.x), pts.Max(p => p.y), pts.Max(p => p.z)));
    }

    /// <summary>
    /// Unique ids with no object in the steel model are dropped, so the pattern connects only to
    /// the objects that are found.
    /// </summary>
    private static FilerObject[] Parents(Document doc, IEnumerable<Guid> uids) =>
      uids.Select(uid => SteelModelManager.Instance.GetASObject(doc, uid)).Where(o => o != null).ToArray();

    private static T Place<T>(Document doc, Element element, T pattern, IEnumerable<Guid> parents) where T : BoltPattern
    {
      pattern.Connect(Parents(doc, parents), AtomicElement.eAssemblyLocation.kInShop);
      pattern.WriteToDb();
      if (element != null)
        SteelElementProperties.AddToElement(element, pattern.GetUniqueId(), true);
      return pattern;
    }

    internal static FilerObject CreateHolePattern(Document doc, CurveArray curves, Guid primaryMember, XYZ normal, Element element)
    {
      var (min, max) = Box(curves);
      return Place(doc, element, new FinitRectScrewBoltPattern(min, max, Vector3d.kXAxis, Vector3d.kYAxis), new[] { primaryMember });
    }

    internal static FilerObject CreateBoltPattern(Document doc, CurveArray curves, Element element, IEnumerable<Guid> parents, XYZ normal)
    {
      var (min, max) = Box(curves);
      return Place(doc, element, new FinitRectScrewBoltPattern(min, max, Vector3d.kXAxis, Vector3d.kYAxis), parents);
    }

    internal static FilerObject CreateAchorPattern(Document doc, CurveArray curves, Element element, IEnumerable<Guid> parents, XYZ normal)
    {
      var (min, max) = Box(curves);
      return Place(doc, element, new AnchorPattern(min, max, Vector3d.kXAxis, Vector3d.kYAxis), parents);
    }

    internal static FilerObject CreateShearStudPattern(Document doc, CurveArray curves, Element element, Guid primaryMember, XYZ normal)
    {
      var (min, max) = Box(curves);
      return Place(doc, element, new AnchorPattern(min, max, Vector3d.kXAxis, Vector3d.kYAxis), new[] { primaryMember });
    }
  }
}

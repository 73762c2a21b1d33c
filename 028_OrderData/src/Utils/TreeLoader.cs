/*
 * Places planting family instances on an existing Toposolid at the point positions read from a
 * GeoJSON file. Only Point features are used: their longitude and latitude become X and Y, scaled
 * by CommonUtils.MetersToRevit, with Z set to 0. The first planting symbol found is activated if
 * needed, in its own transaction before placement starts. All trees are then shifted in XY so the
 * centre of their extent matches the centre of the Toposolid's bounding box, and they are created
 * in one transaction, hosted on the Toposolid at its level.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Newtonsoft.Json;
using GeoJSON.Net;
using GeoJSON.Net.Geometry;
using GeoJSON.Net.Feature;

namespace OrderData.Utils
{
  /// <summary>
  /// TreeLoader is reponsible for parse trees information and load them as 
  /// family instances.
  /// </summary>
  public static class TreeLoader
  {
    /// <summary>
    /// Load tree family instances onto the terrain given by topoId.
    /// </summary>
    public static Result Load(Document revitDoc, ElementId topoId, Transform tform, string geoJsonFilePath)
    {
      // Parse tree positions
      var topoElem = revitDoc.GetElement(topoId);
      // A missing element or an element that is not a Toposolid fails before the GeoJSON file is
      // read.
      Toposolid topo = topoElem as Toposolid;
      if (topo == null)
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("topo is null");
        return Result.Failed;
      }

      string jsonText = File.ReadAllText(geoJsonFilePath);
      // Parsed with Newtonsoft into GeoJSON.Net types.
      var featureCollection = JsonConvert.DeserializeObject<FeatureCollection>(jsonText);

      List<XYZ> treePositions = new List<XYZ>();

      double toRevit = CommonUtils.MetersToRevit();

      foreach (var feature in featureCollection.Features)
      {
        // Features of any other geometry type are ignored.
        if (feature.Geometry is GeoJSON.Net.Geometry.Point pointGeometry)
        {
          //hardcode to 0.
          XYZ coord = new XYZ(pointGeometry.Coordinates.Longitude, pointGeometry.Coordinates.Latitude, 0) ;
          // Longitude and latitude are used directly as metre values before scaling.
          coord *= toRevit;
          treePositions.Add(coord);
        }
      }

      // Get tree family
      var ffs = GetTreeFamilySymbol(revitDoc);
      if (ffs == null)
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Can't get tree famlily");
        return Result.Failed;
      }

      // For example, a topo centre of (500, 300) and a tree centre of (20, 10) give a translation
      // of (480, 290, 0).
      var trf = GetTmpFakeTransform(topo, treePositions);

      // creation of tree.
      var ownerLevel = revitDoc.GetElement(topo.LevelId) as Level;

      using (Transaction act = new Transaction(revitDoc, "Load Order Data, Trees"))
      {
        act.Start();
        foreach (var p in treePositions)
        {
          var pTransEd = trf.OfPoint(p);
          // Each tree is hosted on the Toposolid at its owning level; the returned instance is not
          // used.
          var fi = revitDoc.Create.NewFamilyInstance(pTransEd, ffs, topo, ownerLevel, StructuralType.NonStructural);
        }

        act.Commit();
      }

      return Result.Succeeded;
    }

    private static Transform GetTmpFakeTransform(Toposolid toposolid, List<XYZ> treePositions)
    {
      var topoBox = toposolid.get_BoundingBox(null);
      var topoOutline = new Outline(new XYZ(topoBox.Min.X, topoBox.Min.Y, 0.0), new XYZ(topoBox.Max.X, topoBox.Max.Y, 0.0));

      // The sentinel box starts inverted, so the first AddPoint sets both corners. With no trees
      // its centre stays at (0, 0), so the shift equals the topo centre.
      var treeOutline = new Outline(new XYZ(1e30, 1e30, 0), new XYZ(-1e30, -1e30, 0));
      foreach (var treeP in treePositions)
      {
        treeOutline.AddPoint(treeP);
      }

      // Both centres are flattened to Z 0, so only X and Y are shifted.
      var pTopo = (topoOutline.MinimumPoint + topoOutline.MaximumPoint) * 0.5;
      var pTree = (treeOutline.MinimumPoint + treeOutline.MaximumPoint) * 0.5;

      var trf = Transform.CreateTranslation(new XYZ(pTopo.X - pTree.X, pTopo.Y - pTree.Y, 0));
      return trf;
    }

    private static FamilySymbol GetTreeFamilySymbol(Autodesk.Revit.DB.Document doc)
    {

      FilteredElementCollector collector = new FilteredElementCollector(doc);
      // The symbol used is simply the first planting symbol in collector order.
      collector.OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_Planting);
      FamilySymbol fs = null;

      foreach (var elem in collector)
      {
        FamilySymbol fsymbol = (FamilySymbol)elem;
        if (fsymbol != null)
        {
          fs = fsymbol;
          break;
        }
      }

      // Activation needs its own transaction. Load calls this before opening its placement
      // transaction, so the two never nest.
      if (fs != null && !fs.IsActive)
      {
        using (Transaction act = new Transaction(doc, "Activate Tree Symbol."))
        {
          act.Start();
          fs.Activate();
          act.Commit();
        }
      }

      return fs;
    }
  }
}

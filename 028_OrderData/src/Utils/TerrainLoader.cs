/*
 * Turns one ordered terrain representation into a Revit Toposolid. ParseRepresentationString
 * deserializes the representation JSON, and CanConvert parses it on first use and then rejects
 * terrain with more than one tile. GetDownloadURLAndFileName and CreateModels then read
 * m_terrainRep without a null check, so they rely on a successful CanConvert or parse first.
 * CreateModels places the tile centre, combines that with the geolocation transform and hands off
 * to the static Load, which reads the points, checks their range and builds the Toposolid inside
 * one transaction. CreateToposolidsWithTransaction is a separate path that builds one Toposolid
 * per mesh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.UI;
using Autodesk.ScenarioClient;
using Autodesk.Weave.Wpf.Enums;
using Newtonsoft.Json;
using OrderData.UI;
using OrderData.Properties;
using Autodesk.Weave.Wpf;

namespace OrderData.Utils
{
  public class TerrainLoader : DataLoader
  {
    /// <summary>
    /// Used only as the extension of the download file name; Load also picks its parser by the
    /// ".glb" extension.
    /// </summary>
    private const string TerrainDataFileTypeStr = "glb";

    /// <summary>
    /// Stays null until ParseRepresentationString runs. The later methods index Tiles[0] from it.
    /// </summary>
    private Representation m_terrainRep {  get; set; }

    /// <summary>
    /// Identity until CalculateTileTransform replaces it with the translation to the tile centre.
    /// </summary>
    private Autodesk.Revit.DB.Transform m_tileTransform { get; set; } = Autodesk.Revit.DB.Transform.Identity;

    public TerrainLoader(string terrainRepresentationStr, string geolocationJSONString, string attributionJSONString) :
      base(terrainRepresentationStr, geolocationJSONString, attributionJSONString)
    {
    }

    /// <summary>
    /// Returns false when the text deserializes to null or has no tiles. Malformed JSON makes
    /// JsonConvert throw instead of returning false.
    /// </summary>
    public override bool ParseRepresentationString()
    {
      m_terrainRep = JsonConvert.DeserializeObject<Representation>(m_representationJSONStr);
      if( m_terrainRep == null )
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Failed to parse terrain surface data.");
        return false;
      }
      if (m_terrainRep.Tiles == null ||  m_terrainRep.Tiles.Count == 0)
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("No tiles inside terrain surface data.");
        return false;
      }
      return true;
    }

    public override bool CanConvert()
    {
      if (m_terrainRep == null)
      {
        if (!ParseRepresentationString())
          return false;
      }

      // Only one tile can be converted, so larger terrain shows a denial dialog and stops here.
      if ( m_terrainRep.Tiles.Count > 1)
      {
        var dlg = new AMessageDialog(Resources.ConversionDenyTitle, WeaveIconName.Update, Resources.OrderedTerrainTooLarge, false, true);
        dlg.ShowDialog();
        return false;
      }

      return true;
    }

    public override void GetDownloadURLAndFileName(out string url, out string fileName)
    {
      url = fileName = String.Empty;
      // Assumes parsing succeeded and that at least one tile exists.
      RepresentationTile repTile = m_terrainRep.Tiles[0];
      url = repTile.Location;
      // A fresh GUID keeps each download name unique, for example "Site_<guid>.glb".
      fileName = $"{m_terrainRep.Name}_{Guid.NewGuid().ToString()}" + "." + TerrainDataFileTypeStr;
    }

    void CalculateTileTransform(Representation terrainSurfaceRep)
    {
      var tile = terrainSurfaceRep.Tiles[0]; //only allow 1 file for now.

      // Moves the tile index to the middle of its grid cell. For example, dimension 100, index 2
      // and offset 10 give 100 * 2.5 + 10 = 260.
      double x = terrainSurfaceRep.GridDimensions.X * (tile.GridIndexX + 0.5) + terrainSurfaceRep.GridOffset.X;
      double y = terrainSurfaceRep.GridDimensions.Y * (0.5 + tile.GridIndexY) + terrainSurfaceRep.GridOffset.Y;
      // Height comes only from the tile's elevation offset plus the grid's Z offset, with no
      // half-cell term.
      double z = tile.ElevationOffset + terrainSurfaceRep.GridOffset.Z;

      // This is a pure translation, with no rotation or scale.
      m_tileTransform = Transform.CreateTranslation(new XYZ(x, y, z));
    }

    public override ConvertResult CreateModels(Autodesk.Revit.DB.Document revitDoc)
    {
      // The tile transform is recomputed on every call from the current m_terrainRep.
      CalculateTileTransform(m_terrainRep);

      ElementId terrainId = ElementId.InvalidElementId;
      // Multiply applies m_tileTransform first and then m_geoTransform, so the tile-centre offset
      // is in the representation's grid space. terrainId receives the new element id but is not
      // used afterward.
      return TerrainLoader.Load(revitDoc, m_localFilePath, m_geoTransform.Multiply(m_tileTransform), ref terrainId, (topo) => {
        // The callback runs inside Load's transaction before commit. It turns each attribution key
        // into an ElementId and stores the value as a string parameter on the new Toposolid.
        var topoData = Autodesk.Revit.WebUI.Oui.ScenarioMicroApps.Utilities.ConvertAttributionParameters(m_attributionJSONString);
        if (topoData != null)
        {
          foreach (var attri in topoData)
          {
            topo.AddParam(new ElementId(attri.Key), new StringParameterValue(attri.Value));
          }
        }
      });
    }

    /// <summary>
    /// Returns a ConvertResult for each stage: parse failure, out-of-range geometry or creation
    /// failure. topoId is set as soon as the Toposolid exists, which is before the commit result is
    /// known.
    /// </summary>
    public static ConvertResult Load(Document revitDoc, string terrainPath, Transform trf, ref ElementId topoId, Action<Toposolid> postCreateTopoEvent = null)
    {
      var pntsXYZList = new List<XYZ>();

      // The comparison is exact and case-sensitive. Any other extension goes to the CSV branch,
      // where trf is not applied to the points.
      if (Path.GetExtension(terrainPath) == ".glb")
      {
        pntsXYZList = ParseGLBFile(terrainPath);
        if (pntsXYZList.Count == 0)
        {
          return ConvertResult.ParseFileFailed;
        }
        // The points are transformed in place before the range check below, so the check sees
        // final coordinates.
        ApplyGeoLocationTransform(pntsXYZList, trf);

        // remove temporary GLB after parse completes to avoid read handles lingering.
        bool preserveOrderedContexualData = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("PreserveOrderedContexualData");
        if (!preserveOrderedContexualData)
        {
          // Deletion is reached only after a non-empty parse. An empty parse returns earlier and
          // leaves the file on disk.
          File.Delete(terrainPath);
        }
      }
      else
      {
        // A rate of 1.0 reads CSV values unscaled.
        if (ParseCSVFile(terrainPath, 1.0, ref pntsXYZList) != Result.Succeeded)
        {
          return ConvertResult.ParseFileFailed;
        }
      }

      // This catches a CSV file that parsed cleanly but had no lines.
      if (pntsXYZList.Count == 0)
      {
        return ConvertResult.ParseFileFailed;
      }

      // The box is seeded with the first point, so its extents come only from real points.
      var box = new Outline(pntsXYZList[0], pntsXYZList[0]);
      foreach (var point in pntsXYZList)
      {
        box.AddPoint(point);
      }

      // An out-of-range extent returns before any transaction is opened, so the document is
      // untouched.
      bool isInRange = CommonUtils.CheckBoundingBox(box);
      if (!isInRange)
      {
        return ConvertResult.ModelTooFarAway;
      }

      Result createTopoRes = Result.Failed;

      using (var trans = new Transaction(revitDoc, Resources.ConvertTerrainTransationName))
      {
        trans.Start(); //start a transaction.

        // create topo
        var topo = CreateToposolid(revitDoc, pntsXYZList);
        // CreateToposolid returns null for fewer than 3 points or a missing type or level; the
        // rollback discards the empty transaction.
        if (topo == null)
        {
          // miss important data
          trans.RollBack();
          createTopoRes = Result.Failed;
        }
        else
        {
          topoId = topo.Id;
          // The callback runs before commit, so any parameters it adds are part of the same
          // undoable transaction.
          postCreateTopoEvent?.Invoke(topo);

          // If the commit status is anything other than Committed, createTopoRes stays Failed and
          // the method reports CreateModelFailed.
          if (trans.Commit() == TransactionStatus.Committed)
          {
            createTopoRes = Result.Succeeded;
          }
        }
      }

      if (createTopoRes != Result.Succeeded)
      {
        return ConvertResult.CreateModelFailed;
      }

      return ConvertResult.Succeeded;
    }

    /// <summary>
    /// Returns an empty list when the reader fails or the file does not hold exactly one mesh. Any
    /// exception is caught and logged, and the method returns whatever points were collected by
    /// then.
    /// </summary>
    static List<XYZ> ParseGLBFile(string glbFilePath)
    {
      var points = new List<XYZ>();

      try
      {
        var reader = new Reader();
        bool tryFixGltfFile = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableTryFixGLBFile");
        if (!reader.ParseGLB(glbFilePath, tryFixGltfFile))
        {
          Console.WriteLine("Failed to parse the glb file.");
          return points;
        }

        // Get the meshes
        var meshes = reader.GetMeshes(false);

        // Ensure there is exactly one mesh
        if (meshes.Count != 1)
        {
          Console.WriteLine("The glb file should contain exactly one mesh.");
          return points;
        }

        // Mesh points are copied as-is, with no unit conversion or transform.
        var mesh = meshes[0];
        foreach (var point in mesh.Points)
        {
          points.Add(new XYZ(point.X, point.Y, point.Z));
        }

        bool preserveOrderedContexualData = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("PreserveOrderedContexualData");
        // In this debug mode the raw, untransformed points are also written as CSV, in the "x, y,
        // z" form that ParseCSVFile reads back.
        if (preserveOrderedContexualData)
        {
          var resFileName = Path.GetFileName(glbFilePath);
          // Replace changes every ".glb" in the file name, not only the extension.
          var csvFileName = resFileName.Replace(".glb", ".csv");
          var outputPath = CommonUtils.GetOutputPath(csvFileName);

          SavePointsToFile(points, outputPath);
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine("An error occurred: " + ex.Message);
      }

      return points;
    }

    /// <summary>
    /// Overwrites any existing file. The invariant culture keeps '.' as the decimal separator, so
    /// commas separate only the fields.
    /// </summary>
    static void SavePointsToFile(List<XYZ> points, string outputPath)
    {
      if (File.Exists(outputPath))
      {
        File.Delete(outputPath);
      }

      FileStream fs = new FileStream(outputPath, FileMode.CreateNew);
      StreamWriter writer = new StreamWriter(fs);
      foreach (var point in points)
      {
        string str = string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", point.X, point.Y, point.Z);
        writer.WriteLine(str);
      }

      writer.Close();
      fs.Close();
    }

    /// <summary>
    /// Replaces each element in place, so the caller's list itself holds the transformed points.
    /// </summary>
    static void ApplyGeoLocationTransform(List<XYZ> points, Transform trf)
    {
      for (int i = 0; i < points.Count; i++)
      {
        points[i] = trf.OfPoint(points[i]);
      }
    }

    /// <summary>
    /// Creates Revit Toposolids from parsed mesh data within a transaction.
    /// Uses a representative ToposolidType and Level from the document for creation
    /// (same type/level as the single-topo path); optional post-creation hook allows
    /// callers to add parameters (e.g. attribution) per Toposolid.
    /// </summary>
    /// <param name="revitDoc">The Revit document.</param>
    /// <param name="meshes">List of parsed mesh data (each produces one Toposolid if valid).</param>
    /// <param name="transform">Optional transform applied to mesh points before creation.</param>
    /// <param name="postCreateTopoEvent">Optional. Invoked once per successfully created Toposolid.</param>
    /// <returns>Succeeded if at least one Toposolid created; CreateModelFailed otherwise.</returns>
    public static ConvertResult CreateToposolidsWithTransaction(
      Document revitDoc,
      IList<MeshData> meshes,
      Transform transform,
      Action<Toposolid> postCreateTopoEvent = null)
    {
      // A failed start returns before any change. A core failure rolls back, and partial success
      // still commits whatever was created.
      using (var trans = new Transaction(revitDoc, Resources.ConvertTerrainTransationName))
      {
        if (trans.Start() != TransactionStatus.Started)
        {
          Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Start transaction failed.");
          return ConvertResult.CreateModelFailed;
        }

        var convRes = CreateToposolidsCore(revitDoc, meshes, transform, postCreateTopoEvent);
        if (convRes != ConvertResult.Succeeded)
        {
          trans.RollBack();
          return convRes;
        }

        if (trans.Commit() != TransactionStatus.Committed)
        {
          return ConvertResult.CreateModelFailed;
        }
      }

      return ConvertResult.Succeeded;
    }

    /// <summary>
    /// Core loop: creates one Toposolid per mesh that has at least 3 points.
    /// Uses transform points directly (no BoundingBox filter) so all meshes are passed through.
    /// </summary>
    private static ConvertResult CreateToposolidsCore(
      Document revitDoc,
      IList<MeshData> meshes,
      Transform transform,
      Action<Toposolid> postCreateTopoEvent)
    {
      // Every mesh uses the first ToposolidType and the first Level the collectors return.
      var toposolidType = new FilteredElementCollector(revitDoc)
        .OfClass(typeof(ToposolidType))
        .OfType<ToposolidType>()
        .FirstOrDefault();
      var level = new FilteredElementCollector(revitDoc)
        .OfClass(typeof(Level))
        .OfType<Level>()
        .FirstOrDefault();
      if (toposolidType == null || level == null)
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("No ToposolidType or Level available in the document.");
        return ConvertResult.CreateModelFailed;
      }

      // A null transform leaves the mesh points where they are.
      var trf = transform ?? Transform.Identity;
      int createdCount = 0;
      int skippedCount = 0;
      foreach (var mesh in meshes)
      {
        // Null meshes and meshes with fewer than 3 points are counted as skipped rather than
        // failing the whole batch.
        if (mesh?.Points == null || mesh.Points.Count < 3)
        {
          skippedCount++;
          continue;
        }

        var points = mesh.Points.Select(p =>
        {
          var pt = new XYZ(p.X, p.Y, p.Z);
          return trf.OfPoint(pt);
        }).ToList();

        // A null result is also counted as skipped, so later meshes are still tried.
        Toposolid topo = Toposolid.Create(revitDoc, points, toposolidType.Id, level.Id);
        if (topo == null)
        {
          skippedCount++;
          continue;
        }

        // Sets the structural layer function to Base only when the parameter exists.
        topo.get_Parameter(BuiltInParameter.STRUCTURAL_LAYER_FUNCTION)?.Set((int)MaterialFunctionAssignment.Base);

        postCreateTopoEvent?.Invoke(topo);
        createdCount++;
      }

      // The warning reports totals, for example "2 of 5 meshes skipped".
      if (skippedCount > 0)
      {
        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
          $"TerrainLoader::CreateToposolidsCore: {skippedCount} of {meshes.Count} meshes skipped (insufficient points or Toposolid.Create failed).");
      }

      // With 5 meshes and 2 skipped, 3 are created and the result is Succeeded. If every mesh is
      // skipped, the result is CreateModelFailed and the caller rolls back.
      return createdCount > 0 ? ConvertResult.Succeeded : ConvertResult.CreateModelFailed;
    }

    private static Toposolid CreateToposolid(Document revitDoc, List<XYZ> points)
    {
      // Unlike the batch path, this path shows a dialog to the user when there are too few points.
      if (points.Count < 3)
      {
        TaskDialog.Show("Error", "No points found in the file.");
        return null;
      }

      var toposolidTypes = new FilteredElementCollector(revitDoc).OfClass(typeof(ToposolidType)).OfType<ToposolidType>();
      var tpType = toposolidTypes.FirstOrDefault();

      var Levels = new FilteredElementCollector(revitDoc).OfClass(typeof(Level)).OfType<Level>();
      Level lv = Levels.FirstOrDefault();

      // Returns null without a dialog when the document has no Toposolid type or level.
      if (tpType == null || lv == null)
      {
        return null;
      }

      return Toposolid.Create(revitDoc, points, tpType.Id, lv.Id);
    }

    /// <summary>
    /// Appends to the caller's list; each line must be "x, y, z" and is multiplied by rate. Only
    /// IOException is caught, so a blank line, a missing field or a non-numeric field throws to the
    /// caller.
    /// </summary>
    static Result ParseCSVFile(string filename, double rate, ref List<XYZ> points)
    {
      try
      {
        using (StreamReader reader = new StreamReader(filename))
        {
          string line;
          while ((line = reader.ReadLine()) != null)
          {
            string[] values = line.Split(',');
            var pt = new XYZ(double.Parse(values[0].Trim(), CultureInfo.InvariantCulture) * rate, double.Parse(values[1].Trim(), CultureInfo.InvariantCulture) * rate, double.Parse(values[2].Trim(), CultureInfo.InvariantCulture) * rate);

            points.Add(pt);
          }
        }
      }
      catch (IOException ex)
      {
        Console.WriteLine("An error occurred: " + ex.Message);
        return Result.Failed;
      }

      return Result.Succeeded;
    }
  }
}

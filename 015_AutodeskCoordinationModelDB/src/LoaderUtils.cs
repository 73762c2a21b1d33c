using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaData;
using Autodesk.Revit.DB.SharpGLTFWrapper;

namespace Autodesk.CoordinationModelDB
{
internal static class LoaderUtils
{
   // Default Revit proxy color (gray).
   public static readonly Color DefaultObjectColor = new Color(128, 128, 128);

   // Parcel boundary colors.
   // Index 0 = LightBackgroundColor, Index 1 = DarkBackgroundColor.
   public static readonly Color ParcelColorDarkBackground = new Color(245, 245, 245);  // near-white on black background
   /// <summary>
   /// For parcels the two colours differ, so the theme index matters here.
   /// </summary>
   public static readonly Color ParcelColorLightBackground = new Color(0, 0, 0);       // black on white background

   // Highway/roadway centerline colors.
   public static readonly Color RoadCenterlineColorDarkBackground = new Color(0, 0, 0); // black centerlines on a dark shaded view
   public static readonly Color RoadCenterlineColorLightBackground = new Color(0, 0, 0); // black centerlines on a light shaded view
   /// <summary>
   /// Backgrounds with an average RGB value below 128 count as dark; for example 100, 100, 100 is
   /// dark and 128, 128, 128 is light.
   /// </summary>
   private const int BackgroundBrightnessThreshold = 128;

   // Constants for background-based color indices
   public const int LightBackgroundColorIndex = 0;
   public const int DarkBackgroundColorIndex = 1;

   // Color packing constants and methods
   private const float DefaultColorThreshold = 0.95f;
   /// <summary>
   /// Colours with an average above 0.95 * 255 = 242.25 are scaled by 0.8; for example 245 becomes
   /// 196.
   /// </summary>
   private const float DarkenFactor = 0.8f;
   private const float BrightenFactor = 0.15f;
   /// <summary>
   /// Colours with an average below 0.05 * 255 = 12.75 have each channel raised to at least
   /// (byte)38.25 = 38.
   /// </summary>
   private const float MinColorValue = 0.05f;

   public static float PackColorAsFloat(Color color)
   {
      byte r = color.Red;
      byte g = color.Green;
      byte b = color.Blue;

      // Check if color is too light or too dark
      float avgBrightness = (r + g + b) / 3.0f;

      if (avgBrightness > DefaultColorThreshold * 255.0f)
      {
         // Color too light - darken it
         r = (byte)(r * DarkenFactor);
         g = (byte)(g * DarkenFactor);
         b = (byte)(b * DarkenFactor);
      }
      else if (avgBrightness < MinColorValue * 255.0f)
      {
         // Color too dark - brighten it
         r = Math.Max(r, (byte)(MinColorValue * 255.0f * 3.0f));
         g = Math.Max(g, (byte)(MinColorValue * 255.0f * 3.0f));
         b = Math.Max(b, (byte)(MinColorValue * 255.0f * 3.0f));
      }

      // Pack as 32-bit ARGB integer, then reinterpret bits as float.
      // Do NOT use (float)packed — that converts the numeric integer to a float.
      UInt32 argb = (UInt32)(0xFF << 24 | r << 16 | g << 8 | b);
      // The bytes follow the machine's byte order, and the receiver has to read them back in the
      // same order.
      return BitConverter.ToSingle(BitConverter.GetBytes(argb), 0);
   }

   // A "themeColor" is Color[2] where:
   //   [0] = color for Revit light background views
   //   [1] = color for Revit dark background views
   /// <summary>
   /// Creates theme colors from the specified colors.
   /// </summary>
   /// <param name="lightBackgroundColor"> For light backgrounds, default is DefaultObjectColor</param>
   /// <param name="darkBackgroundColor"> For dark backgrounds, default is lightBackgroundColor. </param>
   /// <returns> Theme colors </returns>
   public static Color[] MakeThemeColors(Color lightBackgroundColor, Color darkBackgroundColor = null)
   {
      var themeColors = new Color[2];
      themeColors[LightBackgroundColorIndex] = lightBackgroundColor ?? DefaultObjectColor;
      // A null dark colour reuses the light one, so both entries are never null.
      themeColors[DarkBackgroundColorIndex] = darkBackgroundColor ?? themeColors[LightBackgroundColorIndex];
      return themeColors;
   }

   public static Color PickColorForBackground(Color[] themeColors)
   {
      // Arrays shorter than two entries fall back to grey rather than throwing on the dark index.
      if (themeColors == null || themeColors.Length < 2)
         return DefaultObjectColor;

      ColorOptions colorOptions = ColorOptions.GetColorOptions();
      if (colorOptions == null)
         return themeColors[LightBackgroundColorIndex];

      Color bg = colorOptions.BackgroundColor;
      // The sum is computed in int so that adding three bytes cannot overflow.
      bool darkBackground = ((int)bg.Red + (int)bg.Green + (int)bg.Blue) / 3 < BackgroundBrightnessThreshold;
      if (!darkBackground)
      {
         return themeColors[LightBackgroundColorIndex];
      }
      else
      {
         return themeColors[DarkBackgroundColorIndex];
      }
   }
   internal static double GetGeoScale(ExternalDataType data)
   {
      var props = data.GetPropertiesInformation();
      // A missing, empty, unparsable, zero or negative value gives 0.0, and callers must treat 0.0
      // as "no scale". The invariant culture makes "1.5" parse the same on every locale.
      if (props.TryGetValue("GeoScale", out var s) &&
          !string.IsNullOrEmpty(s) &&
          double.TryParse(s, NumberStyles.Float,
              CultureInfo.InvariantCulture, out var value) &&
          value > 0.0)
      {
         return value;
      }

      return 0.0;
   }

   internal static double GetGeoScaleZ(ExternalDataType data)
   {
      var props = data.GetPropertiesInformation();
      // Same rules as GetGeoScale, but for the "GeoScaleZ" property.
      if (props.TryGetValue("GeoScaleZ", out var s) &&
          !string.IsNullOrEmpty(s) &&
          double.TryParse(s, NumberStyles.Float,
              CultureInfo.InvariantCulture, out var value) &&
          value > 0.0)
      {
         return value;
      }
      return 0.0;
   }

   /// <summary>
   /// Creates an Outline with min > max, which Revit interprets as an invalid/empty outline.
   /// </summary>
   /// <returns>An invalid outline that Revit will leave completely blank</returns>
   internal static Autodesk.Revit.DB.Outline CreateInvalidOutline()
   {
      // Min is at +1e20 and max at -1e20, so every axis is inverted and the outline encloses
      // nothing.
      const double MAX_VALUE = 1e20;

      // Create min XYZ with maximum positive values
      var minPoint = new Autodesk.Revit.DB.XYZ(MAX_VALUE, MAX_VALUE, MAX_VALUE);

      // Create max XYZ with maximum negative values
      var maxPoint = new Autodesk.Revit.DB.XYZ(-MAX_VALUE, -MAX_VALUE, -MAX_VALUE);

      // Create outline with min > max - this is the invalid pattern Revit recognizes
      return new Autodesk.Revit.DB.Outline(minPoint, maxPoint);
   }

   /// <summary>
   /// Checks if a string is a valid URL (HTTP/HTTPS).
   /// </summary>
   /// <param name="dataSource">The string to check</param>
   /// <returns>True if it's a valid HTTP/HTTPS URL, false otherwise</returns>
   internal static bool IsNetworkUrl(string dataSource)
   {
      if (string.IsNullOrWhiteSpace(dataSource))
         return false;

      return Uri.TryCreate(dataSource, UriKind.Absolute, out Uri uri) &&
             (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
   }

   /// <summary>
   /// When a road scenario binds multiple terrain tiles, picks the mesh per terrain that best
   /// covers the road polylines. Uses GLB meshes.
   /// </summary>
   internal static List<FormaTriangleMesh> PickBestFormaTerrainsForPolylines(
      Document doc,
      IList<IList<UV>> polylines,
      IList<ScenarioRepresentation> terrainReps)
   {
      if (terrainReps == null || terrainReps.Count == 0 || polylines == null || polylines.Count == 0)
         return new List<FormaTriangleMesh>();

      var terrains = new List<List<FormaTriangleMesh>>();
      foreach (ScenarioRepresentation terrainRep in terrainReps)
      {
         if (terrainRep?.Tiles == null || terrainRep.Tiles.Count == 0)
            continue;
         // Only the first tile of each representation is read.
         string glbPath = terrainRep.Tiles[0].Location;
         // A stored snapshot is used as it is. Its points are already in model space, so no
         // transform is applied to them.
         IReadOnlyList<MeshData> snap = FormaModelSpaceCacheHelper.ReadSnapshot(doc, glbPath)?.Meshes;
         if (snap == null)
         {
            Transform xform = Transform.Identity;
            FormaModelSpaceCacheHelper.TryGetTransform(doc, glbPath, out Transform written);
            if (written != null)
               xform = written;
            var clampData = FormaGLBDataLoader.GetMeshDataForClamping(doc, terrainRep, 0, 0);
            if (clampData == null || clampData.Count == 0)
               continue;
            var transformedClampData = new List<MeshData>(clampData.Count);
            foreach (MeshData meshData in clampData)
            {
               for (int i = 0; i < meshData.Points.Count; i++)
                  meshData.Points[i] = xform.OfPoint(meshData.Points[i]);
               transformedClampData.Add(meshData);
            }
            FormaModelSpaceCacheHelper.WriteSnapshot(
               doc,
               glbPath,
               new FormaModelSpaceSnapshot(transformedClampData, Array.Empty<Parcel>()));
            snap = transformedClampData;
         }
         if (snap == null)
            continue;
         var meshes = new List<FormaTriangleMesh>();
         foreach (MeshData md in snap)
         {
            // Meshes with fewer than three indices cannot form a triangle and are skipped.
            if (md?.Points == null || md.Triangles == null || md.Triangles.Count < 3)
               continue;
            var idx = new List<int>(md.Triangles.Count);
            foreach (uint u in md.Triangles)
               idx.Add((int)u);
            meshes.Add(new FormaTriangleMesh(md.Points, idx));
         }
         if (meshes.Count > 0)
            terrains.Add(meshes);
      }

      if (terrains.Count == 0)
         return new List<FormaTriangleMesh>();
      // With a single terrain the picker is skipped, because there is nothing to choose between.
      if (terrains.Count == 1)
         return terrains[0];

      var meshArrays = new List<FormaTriangleMeshArr>();
      foreach (List<FormaTriangleMesh> one in terrains)
         meshArrays.Add(new FormaTriangleMeshArr(one));
      int index = FormaTriangleMesh.PickBestFormaTriangleMeshForPolylines(polylines, meshArrays);
      // An index out of range gives an empty list, the same result as having no terrain.
      if (index < 0 || index >= terrains.Count)
         return new List<FormaTriangleMesh>();
      return terrains[index];
   }

}
}

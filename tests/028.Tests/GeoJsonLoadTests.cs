/*
 * Loads GeoJSON files into a document opened from a small JSON model and checks the geometry
 * created. Each test writes its GeoJSON to a temp file and opens a site that holds one toposolid.
 * It then calls the building loader with that terrain, and the buildings with a numeric height
 * become solids gathered in a single site-category DirectShape. The content selector classifies a
 * file as buildings, trees or roads from its feature properties.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using OrderData.Commands;
using OrderData.Utils;
using Xunit;

namespace OrderData.Tests
{
    public class GeoJsonLoadTests
    {
        // Two 10 m x 6 m footprints in meters: one 12 m high on the ground, one 9 m high raised 3 m; a third has no height.
        private const string Buildings = @"{""type"":""FeatureCollection"",""features"":[
 {""type"":""Feature"",""id"":""b1"",""properties"":{""building"":""yes"",""height"":12,""elevation"":0},
  ""geometry"":{""type"":""Polygon"",""coordinates"":[[[0,0],[10,0],[10,6],[0,6],[0,0]]]}},
 {""type"":""Feature"",""id"":""b2"",""properties"":{""building"":""yes"",""HEIGHT"":9.0,""ELEVATION"":3},
  ""geometry"":{""type"":""Polygon"",""coordinates"":[[[20,0],[30,0],[30,6],[20,6]]]}},
 {""type"":""Feature"",""id"":""b3"",""properties"":{""building"":""yes""},
  ""geometry"":{""type"":""Polygon"",""coordinates"":[[[40,0],[50,0],[50,6],[40,6],[40,0]]]}}]}";

        private static string Write(string json)
        {
            // A random file name in the temp folder keeps tests from sharing files; the files are
            // not deleted afterwards.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(path, json);
            return path;
        }

        private static (Document, ElementId) SiteWithTerrain()
        {
            // A model with a title and no elements, used as the document the terrain is added to.
            string model = Write(@"{""title"":""Site"",""elements"":[]}");
            Document doc = new Application().OpenDocumentFile(model);
            using (var t = new Transaction(doc, "terrain"))
            {
                t.Start();
                // The three points span x 0 to 400 and y 0 to 200, so the centre of the terrain's
                // extent is (200, 100) in the model's units.
                var topo = Toposolid.Create(doc, new[] { new XYZ(0, 0, 0), new XYZ(400, 0, 0), new XYZ(400, 200, 5) }, ElementId.InvalidElementId, ElementId.InvalidElementId);
                // The commit makes the terrain exist before the loader starts its own changes.
                t.Commit();
                return (doc, topo.Id);
            }
        }

        [Fact]
        public void BuildingGeoJsonBecomesOneSiteDirectShape()
        {
            string path = Write(Buildings);
            Assert.Equal(JosnContentSelector.ContentType.Building, new JosnContentSelector(path).GetContentType());
            var (doc, topoId) = SiteWithTerrain();

            Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, GeoJSONBuildingLoader.Load(doc, topoId, null, path));

            DirectShape shape = new FilteredElementCollector(doc).OfClass(typeof(DirectShape)).OfType<DirectShape>().Single();
            Assert.Equal((long)BuiltInCategory.OST_Site, shape.Category.Id.Value);
            var solids = shape.GetShape().OfType<Solid>().ToList();
            // b1 and b2 each give one solid and b3, which has no height, gives none. b2 still
            // yields a solid even though its ring lacks the closing point and its keys are
            // uppercase.
            Assert.Equal(2, solids.Count);
            double m = CommonUtils.MetersToRevit();
            // b1's extrusion spans 12 m, converted to model units and compared to 6 decimals.
            Assert.Equal(12 * m, solids[0].GetBoundingBox().Max.Z - solids[0].GetBoundingBox().Min.Z, 6);
            Assert.Equal(3 * m, solids[1].GetBoundingBox().Min.Z, 6);
            // b2 starts at its 3 m elevation and ends at 3 + 9 = 12 m, so the height is added on
            // top of the elevation.
            Assert.Equal(12 * m, solids[1].GetBoundingBox().Max.Z, 6);
            // The footprints are centred on the terrain: (0..30 m) x (0..6 m) about (200, 100) ft.
            BoundingBoxXYZ box = shape.get_BoundingBox(null);
            // The solids span x 0 to 30 m, whose centre of 15 m lands on 200. If b3's 40 to 50 m
            // footprint were counted in the centring, the shape would be off-centre and this would
            // fail.
            Assert.Equal(200, (box.Min.X + box.Max.X) / 2, 6);
            Assert.Equal(100, (box.Min.Y + box.Max.Y) / 2, 6);
        }

        [Fact]
        public void BuildingsWithoutHeightCreateNothing()
        {
            // The height is the string "12", which is not taken as a number, so this building has
            // no usable height.
            string path = Write(@"{""type"":""FeatureCollection"",""features"":[
 {""type"":""Feature"",""id"":""b"",""properties"":{""building"":""yes"",""height"":""12""},
  ""geometry"":{""type"":""Polygon"",""coordinates"":[[[0,0],[10,0],[10,6],[0,6],[0,0]]]}}]}");
            var (doc, topoId) = SiteWithTerrain();

            // The loader reports Failed and leaves no DirectShape in the document.
            Assert.Equal(Autodesk.Revit.UI.Result.Failed, GeoJSONBuildingLoader.Load(doc, topoId, null, path));
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(DirectShape)));
        }

        [Fact]
        public void BuildingsWithoutFeatureIdsAreAllCreated()
        {
            // GeoJSON features need no "id"; each building still becomes a solid.
            string path = Write(@"{""type"":""FeatureCollection"",""features"":[
 {""type"":""Feature"",""properties"":{""building"":""yes"",""height"":12},
  ""geometry"":{""type"":""Polygon"",""coordinates"":[[[0,0],[10,0],[10,6],[0,6],[0,0]]]}},
 {""type"":""Feature"",""properties"":{""building"":""yes"",""height"":9},
  ""geometry"":{""type"":""Polygon"",""coordinates"":[[[20,0],[30,0],[30,6],[20,6],[20,0]]]}}]}");
            var (doc, topoId) = SiteWithTerrain();

            Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, GeoJSONBuildingLoader.Load(doc, topoId, null, path));

            DirectShape shape = new FilteredElementCollector(doc).OfClass(typeof(DirectShape)).OfType<DirectShape>().Single();
            // Two features without ids still give two separate solids.
            Assert.Equal(2, shape.GetShape().OfType<Solid>().Count());
        }

        [Fact]
        public void TreesAndRoadsAreToldApart()
        {
            // A Point feature with natural=tree, and a LineString feature with
            // highway=residential.
            string trees = Write(@"{""type"":""FeatureCollection"",""features"":[{""type"":""Feature"",""properties"":{""natural"":""tree""},""geometry"":{""type"":""Point"",""coordinates"":[1,2]}}]}");
            string roads = Write(@"{""type"":""FeatureCollection"",""features"":[{""type"":""Feature"",""properties"":{""highway"":""residential""},""geometry"":{""type"":""LineString"",""coordinates"":[[0,0],[5,5]]}}]}");

            Assert.Equal(JosnContentSelector.ContentType.Tree, new JosnContentSelector(trees).GetContentType());
            Assert.Equal(JosnContentSelector.ContentType.Road, new JosnContentSelector(roads).GetContentType());
        }
    }
}

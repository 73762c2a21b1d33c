/*
 * Tests the SPD scene exporter, which writes a view to a JSON file whose "blocks" array holds
 * views, meshes, materials, cameras and links, all referred to by name. One test exports a 3D view
 * of two direct shapes that share a red material. Another reaches the exporter's private scene
 * through reflection to check how repeated linkage names are made unique. The rest call
 * ExporterUtility on single assets and properties.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.SPD;
using Autodesk.Revit.DB.Visual;
using Xunit;

namespace Autodesk.Revit.DB.SPD.Tests
{
    public class SceneExportTests
    {
        /// <summary>A unit cube's top face as two triangles.</summary>
        private static Solid Square(ElementId materialId)
        {
            // Indices 0,1,2 and 0,2,3 split the square at z 1 into two triangles that share the
            // diagonal from vertex 0 to vertex 2.
            var mesh = new Mesh(new[] { new XYZ(0, 0, 1), new XYZ(1, 0, 1), new XYZ(1, 1, 1), new XYZ(0, 1, 1) }, new[] { 0, 1, 2, 0, 2, 3 });
            return new Solid(new[] { new Face(mesh) { MaterialElementId = materialId } }, new Edge[0]);
        }

        [Fact]
        public void Export_WritesTheViewItsGeometryAndMaterials()
        {
            var document = new Document();
            var red = new Material { Name = "Red", Color = new Color(255, 0, 0) };
            document.AddElement(red);
            var view = new View3D { Name = "Scene" };
            document.AddElement(view);
            // The shapes are created inside a committed transaction; the material and the view are
            // added before it.
            using (var t = new Transaction(document, "shapes"))
            {
                t.Start();
                DirectShape.CreateElement(document, new ElementId(BuiltInCategory.OST_GenericModel)).AppendShape(new GeometryObject[] { Square(red.Id) });
                DirectShape.CreateElement(document, new ElementId(BuiltInCategory.OST_GenericModel)).AppendShape(new GeometryObject[] { Square(red.Id) });
                t.Commit();
            }
            string file = Path.Combine(Path.GetTempPath(), "068-" + Guid.NewGuid().ToString("N") + ".json");
            try
            {
                Assert.True(SPDExporter.Export(view, file, out string missed));
                // missed lists textures that could not be found; this scene uses none.
                Assert.Equal(string.Empty, missed);

                JsonArray blocks = JsonNode.Parse(File.ReadAllText(file))["blocks"].AsArray();
                // Single throws when no block, or more than one, has the name.
                JsonNode Block(string name) => blocks.Single(b => (string)b["name"] == name);
                Assert.Equal("Root", (string)Block("Scene")["type"]);
                Assert.Equal(2, blocks.Count(b => (string)b["type"] == "Mesh"));
                // The material block is named by the material's element id text.
                JsonNode material = Block(red.Id.ToString());
                Assert.Equal("Generic", (string)material["type"]);
                // 255, 0, 0 becomes 1 0 0 1: each channel is divided by 255, and an alpha of 1 is
                // appended.
                Assert.Equal("1 0 0 1", (string)material["parameters"].AsArray().Single(p => (string)p["name"] == "generic_diffuse")["value"]);
                JsonNode mesh = blocks.First(b => (string)b["type"] == "Mesh");
                Assert.Equal("0 1 2 0 2 3", (string)mesh["parameters"].AsArray().Single(p => (string)p["name"] == "indices")["value"]);
                // The mesh's first link targets the material block by that same id text.
                Assert.Equal(red.Id.ToString(), (string)mesh["links"][0]["target"]);
                // The camera block takes the view's name plus "_camera".
                Assert.Equal("Camera", (string)Block("Scene_camera")["type"]);
                Assert.Equal(2, blocks.Count(b => ((string)b["name"]).EndsWith("_GRP_link")));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LinksSharingAName_ArePlacedOnceEach()
        {
            string file = Path.Combine(Path.GetTempPath(), "068-" + Guid.NewGuid().ToString("N") + ".json");
            try
            {
                var context = new SPDExportContext(new Document(), file);
                // GetField returns null when no such field exists, so renaming m_scene makes this
                // throw NullReferenceException.
                var scene = (SPDScene)typeof(SPDExportContext).GetField("m_scene", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(context);
                scene.addView("Scene");
                scene.getCurrentView().LinkedElements.Add(new LinkedElement { GeometryName = "A", LinkageName = "X_link" });
                scene.getCurrentView().LinkedElements.Add(new LinkedElement { GeometryName = "B", LinkageName = "X_link" });
                Assert.True(context.saveToSPD());

                JsonArray blocks = JsonNode.Parse(File.ReadAllText(file))["blocks"].AsArray();
                JsonNode group = blocks.Single(b => (string)b["name"] == "Scene_camera_ObjectGroup");
                // The second link named X_link gets a 0 appended, so both are placed and told
                // apart.
                Assert.Equal(new[] { "X_link", "X_link0" }, group["links"].AsArray().Select(l => (string)l["target"]));
                // The renamed block keeps the geometry of the element it was made for, B.
                Assert.Equal("B", (string)blocks.Single(b => (string)b["name"] == "X_link0")["links"][0]["target"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData("Mats/metal/MetalUI.xml", "Metal")]
        [InlineData("WoodUI.xml", "__DEFAULT__")]
        public void AssetCategory_ComesFromTheUIDefinitionFolder(string uiDefinition, string category)
        {
            var asset = new Asset("A", AssetType.Appearance);
            asset.Add(new AssetPropertyString("UIDefinition", uiDefinition));
            // The category comes from the folder above the UI definition file, "metal" giving
            // "Metal"; a bare file name with no folder gives "__DEFAULT__".
            Assert.Equal(category, ExporterUtility.GetAssetCategory(asset));
        }

        [Fact]
        public void SmallAppearance_IsALibraryPresetOnlyWhenItsNameHasADash()
        {
            var scene = new SPDScene();
            var preset = new SPDElement("p");
            ExporterUtility.translateAsset(new Asset("Prism-042", AssetType.Appearance), preset, scene);
            var plain = new SPDElement("q");
            ExporterUtility.translateAsset(new Asset("Plain", AssetType.Appearance), plain, scene);

            Assert.Equal(("Preset", "ProteinLibrary://Prism-042"), (preset.Type, preset.PresetName));
            Assert.Equal("Generic", plain.Type);
            // Without a dash, the asset is translated as Generic and gets a diffuse parameter.
            Assert.NotNull(plain.getParameter("generic_diffuse"));
        }

        [Fact]
        public void MissingTexture_IsReportedAndExportedEmpty()
        {
            var scene = new SPDScene();
            var element = new SPDElement("m") { Type = "UnifiedBitmap" };
            ExporterUtility.TranslateProperty(new AssetPropertyString("unifiedbitmap_Bitmap", "missing.png"), string.Empty, element, scene);

            // A texture that can't be found is written as "__EMPTY__", and its name is added to
            // the scene's missed textures.
            Assert.Equal("__EMPTY__", element.getParameter("unifiedbitmap_Bitmap").ToString());
            Assert.Equal(new[] { "missing.png" }, scene.MissedTextures);
        }

        [Fact]
        public void TilingAppearanceListOtherThanVertices_IsExportedAsText()
        {
            var scene = new SPDScene();
            var element = new SPDElement("t") { Type = "TilingAppearance" };
            var ids = new AssetPropertyList("tile_ids", new AssetProperty[] { new AssetPropertyInteger("0", 1), new AssetPropertyInteger("1", 2) });
            ExporterUtility.TranslateProperty(ids, string.Empty, element, scene);

            // The items' integer values are joined with spaces; "?." makes a missing parameter
            // fail the equality instead of throwing.
            Assert.Equal("1 2", element.getParameter("tile_ids")?.ToString());
        }
    }
}

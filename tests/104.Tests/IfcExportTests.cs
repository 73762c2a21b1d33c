/*
 * Exports a small frame loaded from JSON to IFC, writes the result to a temporary file and reads
 * it back, then queries the read-back instances. Each test goes through ExportAndReadBack, which
 * exports every object in s_model and leaves the parsed file in the static instance model that
 * GetDataByType and BooleanPropertyByGlobalId read. Tests that add welds, bolts or units undo them
 * in finally blocks, so the shared drawing and dictionary stay as loaded for the next test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;
using IFCPlugin;
using Xunit;

namespace IFCPlugin.Tests
{
    // The drawing and the IFC instance model are static: the tests run one after the other.
    [Collection("drawing")]
    public class IfcExportTests
    {
        /// <summary>
        /// Loaded once for the class; keys such as column-1, base-1 and anchor-1 name the objects,
        /// and some tests add and remove entries around an export.
        /// </summary>
        private static readonly Dictionary<string, FilerObject> s_model = SteelHost.ModelLoader.Load("ifc-frame.json", TextWriter.Null);

        /// <summary>
        /// Read at each call, so objects a test has just added to s_model are exported too.
        /// </summary>
        private static IEnumerable<ObjectId> Ids() => s_model.Values.Select(o => o.GetObjectId());

        /// <summary>Exports the objects as the command line does (no prompts, no file) and writes and reads back the model.</summary>
        private static Dictionary<FilerObject, P21Instance> ExportAndReadBack(ViewType view, out string path)
        {
            // Maps each exported model object to the IFC instance made for it; tests look objects
            // up here to find their instance.
            Dictionary<FilerObject, P21Instance> map = new IFC().RunIFCExport(view, "", ExportUnitType.Metric, Ids());
            path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ifc");
            // Writing and reading back makes the assertions see the model as parsed from the file,
            // not only what was built in memory.
            EarlyBindingInstanceModel.Write(path);
            EarlyBindingInstanceModel.Read(path);
            return map;
        }

        [Fact]
        public void CoordinationViewExportOfASmallFrameReadsBackWithItsParts()
        {
            Dictionary<FilerObject, P21Instance> map = ExportAndReadBack(ViewType.kCoordination, out string path);

            // One beam, two columns, two plates and one fastener make the six mapped objects; the
            // coordination view adds no assemblies.
            Assert.Equal(6, map.Count);
            Assert.Single(EarlyBindingInstanceModel.GetDataByType("IfcBeam"));
            Assert.Equal(2, EarlyBindingInstanceModel.GetDataByType("IfcColumn").Count);
            Assert.Equal(2, EarlyBindingInstanceModel.GetDataByType("IfcPlate").Count);
            Assert.Single(EarlyBindingInstanceModel.GetDataByType("IfcMechanicalFastener"));
            Assert.Empty(EarlyBindingInstanceModel.GetDataByType("IfcElementAssembly"));
            var beam = (IFC2X3.IfcBeam)EarlyBindingInstanceModel.GetDataByType("IfcBeam").Values.Single();
            Assert.Equal("IPE300", (string)beam.Description);
        }

        [Fact]
        public void ImperialExportWritesLengthsInInches()
        {
            // The units the user answers at the prompt; an export of given objects keeps the units chosen before.
            typeof(IFC).GetMethod("SetupExportUnits", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new IFC(), new object[] { "Imperial", "Metric", "Imperial" });
            // The reset in finally runs even if the export throws; the units manager is static and
            // would otherwise carry inches into later tests.
            try
            {
                ExportAndReadBack(ViewType.kCoordination, out string path);
            }
            finally
            {
                IFC2X3.UnitsManager.Instance = null;
            }

            // Takes the X coordinate of each column's placement and sorts it, so the check does
            // not depend on export order.
            var xs = EarlyBindingInstanceModel.GetDataByType("IfcColumn").Values.Cast<IFC2X3.IfcColumn>()
                .Select(c => ((IFC2X3.IfcLocalPlacement)c.ObjectPlacement).RelativePlacement.AIfcAxis2Placement3D.Location.Coordinates[0].Value).OrderBy(x => x);
            // A column at 5000 from the origin reads back as 5000 / 25.4, about 196.85 inches,
            // while the one at 0 stays 0.
            Assert.Equal(new[] { 0, 5000 / 25.4 }, xs);
        }

        [Fact]
        public void BeamBodiesRunFromTheirStartToTheirEnd()
        {
            Dictionary<FilerObject, P21Instance> map = ExportAndReadBack(ViewType.kCoordination, out string path);

            foreach (Beam beam in s_model.Values.OfType<Beam>())
            {
                var product = (IFC2X3.IfcProduct)map[beam];
                IFC2X3.IfcAxis2Placement3D placement = ((IFC2X3.IfcLocalPlacement)product.ObjectPlacement).RelativePlacement.AIfcAxis2Placement3D;
                // Only the first item of the first representation is checked; the test expects it
                // to be the extruded solid.
                var body = (IFC2X3.IfcExtrudedAreaSolid)product.Representation.Representations[0].Items[0];
                // The solid sits at the placement and is extruded along the placement's axis (Z).
                double along = body.ExtrudedDirection.DirectionRatios[2] * body.Depth;
                // The far end is the placement location plus the placement axis times along, per
                // coordinate; for example a start at (0, 0, 3000), axis (1, 0, 0), direction ratio
                // 1 and depth 5000 give (5000, 0, 3000).
                double[] far = Enumerable.Range(0, 3).Select(i => placement.Location.Coordinates[i] + placement.Axis.DirectionRatios[i] * along).ToArray();
                Point3d start = beam.GetPointAtStart(), end = beam.GetPointAtEnd();
                Assert.Equal(new[] { start.x, start.y, start.z }, placement.Location.Coordinates.Select(c => (double)c));
                // The end is rounded to six decimals because the multiplication can leave small
                // floating-point errors; the start is compared exactly since no arithmetic touches
                // it.
                Assert.Equal(new[] { end.x, end.y, end.z }, far.Select(v => System.Math.Round(v, 6)));
            }
        }

        [Fact]
        public void FabricationViewMakesOneAssemblyPerMainPartHoldingThePartsJoinedToItInTheShop()
        {
            // Joining column-1 to base-1 in the shop is what makes the base plate part of the
            // column's assembly checked below.
            var weld = new WeldPoint(new Point3d(0, 0, -10), Vector3d.kXAxis, Vector3d.kYAxis);
            weld.WriteToDb();
            weld.Connect(new[] { s_model["column-1"], s_model["base-1"] }, AtomicElement.eAssemblyLocation.kInShop);
            try
            {
                ExportAndReadBack(ViewType.kFabrication, out string path);
            }
            finally
            {
                weld.DelFromDb();
            }

            // Columns, rafter and the second base plate head their own; the welded base plate is an accessory of its column.
            var held = EarlyBindingInstanceModel.GetDataByType("IfcRelAggregates").Values.Cast<IFC2X3.IfcRelAggregates>()
                .Where(r => r.RelatingObject is IFC2X3.IfcElementAssembly).Select(r => r.RelatedObjects.Select(o => o.GetType().Name).OrderBy(n => n)).ToList();
            Assert.Equal(4, EarlyBindingInstanceModel.GetDataByType("IfcElementAssembly").Count);
            // Each assembly's parts become sorted type names joined by commas and both sides are
            // sorted, so only which parts go together is compared; the welded base plate appears
            // as an IfcDiscreteAccessory beside its column.
            Assert.Equal(new[] { "IfcColumn", "IfcColumn,IfcDiscreteAccessory", "IfcBeam", "IfcPlate" }.OrderBy(n => n), held.Select(h => string.Join(",", h)).OrderBy(n => n));
        }

        [Fact]
        public void FabricationViewWritesShopBoltGroupsAsNotFieldAssembledAndSiteOnesAsFieldAssembled()
        {
            // The anchor bolts join on site; a copy of them joins the second column's base plate in the shop.
            var site = (CountableScrewBoltPattern)s_model["anchor-1"];
            // The copy takes the site pattern's standard, bolt assembly, screw size and coordinate
            // system, on a 2 by 2 grid at 200 spacing.
            var shop = new CountableScrewBoltPattern { Nx = 2, Ny = 2, Dx = 200, Dy = 200, Standard = site.Standard, BoltAssembly = site.BoltAssembly,
                ScrewDiameter = site.ScrewDiameter, ScrewLength = site.ScrewLength, CS = site.CS, Material = "8.8" };
            shop.WriteToDb();
            shop.Connect(new[] { s_model["column-2"], s_model["base-2"] }, AtomicElement.eAssemblyLocation.kInShop);
            // Both patterns carry material 8.8 for this export; finally sets the site pattern's
            // material back.
            site.Material = "8.8";
            // Adding the copy to s_model puts it among the exported ids and in the returned map.
            s_model["shop-bolts"] = shop;
            Dictionary<FilerObject, P21Instance> map;
            try
            {
                map = ExportAndReadBack(ViewType.kFabrication, out string path);
            }
            finally
            {
                // The cleanup runs even if the export fails, leaving the dictionary and drawing as
                // loaded for other tests.
                s_model.Remove("shop-bolts");
                shop.DelFromDb();
                site.Material = "";
            }

            // The flag is keyed by GlobalId, so each pattern's own instance is found through the
            // map.
            var fieldAssembled = BooleanPropertyByGlobalId("AISC_EM11_Pset_Bolt", "BoltFieldAssembled");
            Assert.False(fieldAssembled[((IFC2X3.IfcRoot)map[shop]).GlobalId]);
            Assert.True(fieldAssembled[((IFC2X3.IfcRoot)map[site]).GlobalId]);
        }

        [Fact]
        public void FabricationViewWritesShopWeldsAsNotFieldWeldsAndSiteOnesAsFieldWelds()
        {
            // One weld joins the first column to its base plate in the shop, the other joins the
            // second column to its base plate on site.
            var shop = new WeldPoint(new Point3d(0, 0, -10), Vector3d.kXAxis, Vector3d.kYAxis);
            var site = new WeldPoint(new Point3d(5000, 0, -10), Vector3d.kXAxis, Vector3d.kYAxis);
            shop.WriteToDb();
            site.WriteToDb();
            shop.Connect(new[] { s_model["column-1"], s_model["base-1"] }, AtomicElement.eAssemblyLocation.kInShop);
            site.Connect(new[] { s_model["column-2"], s_model["base-2"] }, AtomicElement.eAssemblyLocation.kOnSite);
            // Both welds go into s_model so they are exported and mapped; finally removes them
            // from the dictionary and the drawing.
            s_model["shop-weld"] = shop;
            s_model["site-weld"] = site;
            Dictionary<FilerObject, P21Instance> map;
            try
            {
                map = ExportAndReadBack(ViewType.kFabrication, out string path);
            }
            finally
            {
                s_model.Remove("shop-weld");
                s_model.Remove("site-weld");
                shop.DelFromDb();
                site.DelFromDb();
            }

            var fieldWeld = BooleanPropertyByGlobalId("AISC_EM11_Pset_Weld", "FieldWeld");
            Assert.False(fieldWeld[((IFC2X3.IfcRoot)map[shop]).GlobalId]);
            Assert.True(fieldWeld[((IFC2X3.IfcRoot)map[site]).GlobalId]);
        }

        // The boolean property of a property set, by the global id of the object the set is attached to.
        private static Dictionary<string, bool> BooleanPropertyByGlobalId(string propertySet, string property) =>
            EarlyBindingInstanceModel.GetDataByType("IfcRelDefinesByProperties").Values.Cast<IFC2X3.IfcRelDefinesByProperties>()
                .Where(r => (string)r.RelatingPropertyDefinition.Name == propertySet)
                .ToDictionary(r => (string)r.RelatedObjects.Single().GlobalId, r => ((IFC2X3.IfcPropertySet)r.RelatingPropertyDefinition).HasProperties
                    .OfType<IFC2X3.IfcPropertySingleValue>().Single(p => (string)p.Name == property).NominalValue.AIfcBoolean.Value);
    }
}

/*
 * Exercises the early-bound IFC2X3 instance model, whose entities live in one static store. Each
 * test calls Reset before adding entities and then writes, reads or queries that store. Writing
 * produces an ISO 10303-21 file whose records are numbered from the added entity downward, and
 * nested entities become "#n" references. Reading the file back rebuilds typed objects that can be
 * looked up by type name, supertype names included. Other checks cover which records point at a
 * given entity and the 22-character compressed GUID form.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EbInstanceModel;
using IFC2X3;
using Xunit;

namespace IFC2X3.Tests
{
    // The instance model is one static model: these tests run one after the other.
    [Collection("instance model")]
    public class StepFileTests
    {
        /// <summary>
        /// A random name in the temp folder keeps the files of different tests apart; the files are
        /// not deleted.
        /// </summary>
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ifc");

        /// <summary>
        /// Each call builds new objects: a location at (x, 0, 0), Z as the axis and X as the
        /// reference direction. PlacementRelTo is left unset and is written as $.
        /// </summary>
        private static IfcLocalPlacement Placement(double x)
        {
            return new IfcLocalPlacement
            {
                RelativePlacement = new IfcAxis2Placement
                {
                    AIfcAxis2Placement3D = new IfcAxis2Placement3D(new IfcCartesianPoint(x, 0, 0), new IfcDirection(0, 0, 1), new IfcDirection(1, 0, 0))
                }
            };
        }

        [Fact]
        public void WritesHeaderAndNumberedRecordsWithReferences()
        {
            // Reset clears entities left by earlier tests; the header is set before Write so that
            // it appears in the file.
            EarlyBindingInstanceModel.Reset();
            // The 2 and 1 arguments come out as the '2;1' implementation level inside
            // FILE_DESCRIPTION.
            HeaderSection.SetHeader("ViewDefinition[CoordinationView_V2.0]", 2, 1, "frame.ifc", "", "P-1", "Host", "", SchemaModel.RegisteredSchema.IFC2X3.ToString());
            EarlyBindingInstanceModel.Add(Placement(2.5));
            string path = TempFile();
            EarlyBindingInstanceModel.Write(path);
            string[] lines = File.ReadAllLines(path);

            Assert.Equal("ISO-10303-21;", lines[0]);
            Assert.Contains("FILE_DESCRIPTION(('ViewDefinition[CoordinationView_V2.0]'),'2;1');", lines);
            Assert.Contains("FILE_SCHEMA(('IFC2X3'));", lines);
            // Only the placement was added, yet the axis placement, point and two directions are
            // numbered #2 to #5 after it. The select wrapper IfcAxis2Placement gets no record of
            // its own and only passes on its 3D member.
            Assert.Contains("#1= IFCLOCALPLACEMENT($,#2);", lines);
            Assert.Contains("#2= IFCAXIS2PLACEMENT3D(#3,#4,#5);", lines);
            // Reals are written in STEP form, so 2.5 stays 2.5 and zero becomes "0.".
            Assert.Contains("#3= IFCCARTESIANPOINT((2.5,0.,0.));", lines);
            Assert.Equal("END-ISO-10303-21;", lines.Last());
        }

        [Fact]
        public void ReadsBackReferencesSelectsEnumerationsAndQuotedText()
        {
            EarlyBindingInstanceModel.Reset();
            // The apostrophe in the name checks that quoted text is escaped on write and restored
            // on read.
            var slab = new IfcSlab
            {
                GlobalId = IfcGloballyUniqueId.NewGuid(),
                Name = "it's a slab",
                ObjectPlacement = Placement(1000),
                PredefinedType = IfcSlabTypeEnum.NOTDEFINED
            };
            var property = new IfcPropertySingleValue { Name = "Thickness", NominalValue = new IfcValue { Value = new IfcPositiveLengthMeasure(200) } };
            EarlyBindingInstanceModel.Add(slab);
            EarlyBindingInstanceModel.Add(property);
            string path = TempFile();
            EarlyBindingInstanceModel.Write(path);

            // After Read the store holds exactly one IfcSlab and one IfcPropertySingleValue, as
            // the Single calls below require.
            EarlyBindingInstanceModel.Read(path);
            var read = (IfcSlab)EarlyBindingInstanceModel.GetDataByType("IfcSlab").Values.Single();
            Assert.Equal("it's a slab", (string)read.Name);
            Assert.Equal(slab.GlobalId.Value, read.GlobalId.Value);
            // Same requires that reading returns the very enumeration instance, not an equal copy.
            Assert.Same(IfcSlabTypeEnum.NOTDEFINED, read.PredefinedType);
            var placement = (IfcLocalPlacement)read.ObjectPlacement;
            Assert.Equal(1000.0, (double)placement.RelativePlacement.AIfcAxis2Placement3D.Location.Coordinates[0]);
            var value = (IfcPropertySingleValue)EarlyBindingInstanceModel.GetDataByType("IfcPropertySingleValue").Values.Single();
            // The select IfcValue must come back holding the concrete measure type, not a generic
            // value.
            Assert.IsType<IfcPositiveLengthMeasure>(value.NominalValue.Value);
            Assert.Equal(200.0, ((IfcPositiveLengthMeasure)value.NominalValue.Value).Value);
            // A supertype name finds its subtypes' records too.
            Assert.Equal(2, EarlyBindingInstanceModel.GetDataByType("IfcRoot").Count + EarlyBindingInstanceModel.GetDataByType("IfcProperty").Count);
        }

        [Fact]
        public void ReferencedEntitiesAreTheRecordsThatPointAtOne()
        {
            EarlyBindingInstanceModel.Reset();
            IfcLocalPlacement shared = Placement(0);
            var first = new IfcLocalPlacement { PlacementRelTo = shared, RelativePlacement = shared.RelativePlacement };
            var second = new IfcLocalPlacement { PlacementRelTo = shared, RelativePlacement = shared.RelativePlacement };
            EarlyBindingInstanceModel.Add(first);
            EarlyBindingInstanceModel.Add(second);

            // The result is keyed by the EIN of each record that points at shared. Shared itself
            // was never added; it is reached through first and second.
            IDictionary<uint, P21Instance> referencing = EarlyBindingInstanceModel.GetReferencedEntities(shared.EIN);
            // The keys are sorted before comparing because dictionary order is not fixed.
            Assert.Equal(new[] { first.EIN, second.EIN }, referencing.Keys.OrderBy(k => k));
        }

        [Fact]
        public void GloballyUniqueIdRoundTripsThroughItsCompressedForm()
        {
            var guid = System.Guid.Parse("0f2a6a30-7a6e-4d1b-9c43-3b1f2b8a6d01");
            IfcGloballyUniqueId id = IfcGloballyUniqueId.ConvertToIfcGuid(guid);
            // The compressed form is 22 characters, and converting it back yields the original
            // Guid.
            Assert.Equal(22, id.Value.Length);
            Assert.Equal(guid, IfcGloballyUniqueId.ConvertToGuid(id.Value));
            Assert.Equal(System.Guid.Empty, IfcGloballyUniqueId.ConvertToGuid("0000000000000000000000"));
        }
    }
}

/*
 * Checks InventorToRFA.CreateRFA, which takes a part geometry file and an XML options file and
 * writes a family file that the tests read back as JSON. Each test gets its own temporary
 * directory holding a JSON template named Generic Model.rft and a one-line part.sat. Options
 * serializes DerivedSubstituteRFAExportSettings that point at that template. The tests cover a
 * full pipe-accessory family, a connector that is skipped and a missing template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ATFRevitGrpcInterface;
using Autodesk.Revit.ApplicationServices;
using Xunit;

namespace InventorToRFA.Tests
{
    public class FamilyBuilderTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own directory and no
        /// files are shared between tests.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "093-" + Guid.NewGuid().ToString("N"));

        public FamilyBuilderTests()
        {
            // The template holds one 3D view and one plan view; the options written later point at
            // this file.
            Directory.CreateDirectory(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "Generic Model.rft"),
                "{\"title\": \"Generic Model\", \"elements\": [{\"id\": 1, \"class\": \"View3D\", \"name\": \"View 1\"}, {\"id\": 2, \"class\": \"ViewPlan\", \"name\": \"Ref. Level\"}]}");
            File.WriteAllText(Path.Combine(m_dir, "part.sat"), "400 0 1 0\n");
        }

        /// <summary>
        /// Removes the directory and everything the test wrote into it.
        /// </summary>
        public void Dispose() => Directory.Delete(m_dir, true);

        /// <summary>
        /// Each call overwrites the same options.xml and returns its path for CreateRFA.
        /// </summary>
        private string Options(DerivedSubstituteData data)
        {
            string path = Path.Combine(m_dir, "options.xml");
            File.WriteAllText(path, XmlStringSerializer.ToXmlString(new DerivedSubstituteRFAExportSettings
            {
                CustomFamilyTemplateFileName = Path.Combine(m_dir, "Generic Model.rft"), Data = data
            }));
            return path;
        }

        /// <summary>
        /// The parameter counts as a formula only when formula is given; the formula text goes into
        /// Expression.
        /// </summary>
        private static global::Parameter Length(uint id, string name, double feet, string formula = null) => new global::Parameter
        {
            Id = id, Name = name, Units = global::Parameter.UnitsType.Length, NumericalValue = feet, IsFormulaExpression = formula != null, Expression = formula
        };

        [Fact]
        public void CreateRFA_BuildsTheFamilyFromAPartDescription()
        {
            string output = Path.Combine(m_dir, "valve.rfa");
            var data = new DerivedSubstituteData
            {
                SingleFamilyType = "DN50",
                Parameters = new List<global::Parameter> { Length(1, "Diameter", 0.164), Length(2, "Length", 0.5, "Diameter * 3") },
                Connectors = new List<BIMConnector>
                {
                    new BIMConnector
                    {
                        // Connector 10 takes its diameter from parameter 1 (Diameter) and sits at
                        // x -0.25, facing -X.
                        Id = 10, DefinitionType = BIMConnector.BIMConnectorDefinitionType.PipeConnector,
                        Definition = new BIMConnector.BIMPipeConnectorDefinition
                        {
                            ConnectorShape = BIMConnector.BIMConnectorShape.CircularShape, DiameterParameterId = 1, Description = "Inlet",
                            SystemType = BIMConnector.BIMPipeSystemType.DomesticColdWaterPiperSystem,
                            LossMethod = BIMConnector.BIMPipeLossMethodType.KCoefficientPipeLossMethod, LossCoefficient = 0.4,
                            ConnectorLocation = new AbsoluteConnectorLocation { Origin = new global::Point { X = -0.25 }, Direction = new global::Vector { X = -1 } }
                        }
                    }
                },
                BimComponentDescription = new BIMComponentDescription
                {
                    RevitCategory = "Pipe Accessories", Orientation = new global::Matrix(),
                    ModelProperties = new global::ModelPropertyCollection
                    {
                        new global::ModelPropertyItem { Name = "manufacturer", ModelProperty = new global::ModelPropertyString { Name = "Manufacturer", GroupName = "identity_data", Value = "ACME" } }
                    }
                }
            };

            global::InventorToRFA.InventorToRFA.CreateRFA(new Application(), output, Path.Combine(m_dir, "part.sat"), Options(data), true);

            JsonNode family = JsonNode.Parse(File.ReadAllText(output));
            JsonNode type = family["family"]["types"].AsArray().Single();
            Assert.Equal("DN50", (string)type["name"]);
            // Diameter keeps its value of 0.164 in the single type, and Length keeps its formula
            // text.
            Assert.Equal(0.164, (double)type["values"]["Diameter"], 9);
            Assert.Equal("ACME", (string)type["values"]["Manufacturer"]);
            Assert.Equal("Diameter * 3", (string)family["family"]["parameters"].AsArray().Single(p => (string)p["name"] == "Length")["formula"]);
            // The category given as "Pipe Accessories" appears in the output as OST_PipeAccessory.
            Assert.Equal("OST_PipeAccessory", (string)family["family"]["category"]);
            JsonArray elements = family["elements"].AsArray();
            JsonNode connector = elements.Single(e => (string)e["class"] == "ConnectorElement");
            Assert.Equal("Inlet", (string)connector["parameters"]["Description"]);
            // The loss coefficient 0.4 is written as the connector's
            // RBS_PIPE_FITTING_LOSS_COEFF_PARAM; its x location, -0.25, is the origin given in the
            // data.
            Assert.Equal(0.4, (double)connector["parameters"]["RBS_PIPE_FITTING_LOSS_COEFF_PARAM"], 9);
            Assert.Equal(-0.25, (double)connector["location"][0], 9);
            // The part geometry appears as exactly one ImportInstance element.
            Assert.Single(elements, e => (string)e["class"] == "ImportInstance");
        }

        [Fact]
        public void ReferencedConnectorLocation_IsNotCreatedButTheRestIs()
        {
            string output = Path.Combine(m_dir, "box.rfa");
            var data = new DerivedSubstituteData
            {
                SingleFamilyType = "Standard",
                Parameters = new List<global::Parameter> { Length(1, "Width", 1.0) },
                Connectors = new List<BIMConnector>
                {
                    new BIMConnector
                    {
                        // A conduit connector placed by reference gets no ConnectorElement, yet
                        // the Width parameter is still written to the type.
                        Id = 1, DefinitionType = BIMConnector.BIMConnectorDefinitionType.ConduitConnector,
                        Definition = new BIMConnector.BIMConduitConnectorDefinition { ConnectorLocation = new ReferencedConnectorLocation() }
                    }
                }
            };

            global::InventorToRFA.InventorToRFA.CreateRFA(new Application(), output, Path.Combine(m_dir, "part.sat"), Options(data), false);

            JsonNode family = JsonNode.Parse(File.ReadAllText(output));
            Assert.DoesNotContain(family["elements"].AsArray(), e => (string)e["class"] == "ConnectorElement");
            Assert.Equal(1.0, (double)family["family"]["types"][0]["values"]["Width"], 9);
        }

        [Fact]
        public void MissingTemplate_StopsTheBuild()
        {
            // Deleting the template that the constructor wrote makes the build throw, and the
            // later check shows that no output file is left behind.
            File.Delete(Path.Combine(m_dir, "Generic Model.rft"));
            string options = Options(new DerivedSubstituteData { SingleFamilyType = "T", Parameters = new List<global::Parameter>() });

            Assert.ThrowsAny<Exception>(() => global::InventorToRFA.InventorToRFA.CreateRFA(new Application(), Path.Combine(m_dir, "x.rfa"), Path.Combine(m_dir, "part.sat"), options, true));
            Assert.False(File.Exists(Path.Combine(m_dir, "x.rfa")));
        }
    }
}

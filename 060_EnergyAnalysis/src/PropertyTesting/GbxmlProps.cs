/*
 * Defines the invariants that an exported gbXML file must satisfy, as a static list of
 * GbxmlProperty entries. Each entry pairs a reason with a check that takes the Revit document, its
 * energy analysis model and the file path, and returns violation strings. Most checks come from
 * PropertyTestLibrary.AllXpathShould, which applies a node predicate to each node an XPath
 * selects. The others are schema validation, EAM comparison and the factories defined here. The
 * geometry helpers parse PolyLoop coordinates into XYZ points and test planarity, host coplanarity
 * and normal alignment, skipping loops with a point farther than CartesianRange from the origin.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using EnergyAnalysis.PropertyTests;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Xml;
using System.Xml.Schema;

namespace PropertyTesting
{
  /// <summary>
  /// Holds the invariant list together with the geometric and XPath helpers its checks call.
  /// </summary>
  public class GbxmlProps
  {
    //////////////////
    /// ▼▼▼ GBXML INVARIANTS ▼▼▼

    public static readonly List<GbxmlProperty> GbxmlProperties;

    /// <summary>
    /// Runs once, before the first use of GbxmlProperties, so every check function is built a
    /// single time and then shared by all runs.
    /// </summary>
    static GbxmlProps()
    {
      GbxmlProperties = [
        new()
          {
            // Validate only builds a closure here. The schema file is read each time the check
            // runs, from beside the running executable, so the schema file must ship next to it.
            Why = "Should validate against latest gbXML scheme",
            TODO_AIM = "out of support",
            TODO_ATF = "REVIT-224101",
            Check = Validate("http://www.gbxml.org/schema",
                            Path.Join(
                              Path.GetDirectoryName(Environment.ProcessPath),
                              "GreenBuildingXML.xsd"))
          },
        new()
          {
            Why = $"Should validate against our understanding of the gbXML schema, see GreenBuildingXML_strict.xsd",
            TODO_AIM = $"not supported",
            // [REVIT-233278] GBXMLExporter needs to fix gbxml where
            //     XmlSchemaValidationFlags.ReportValidationWarnings
            //     XmlSchemaValidationFlags.ProcessIdentityConstraints
            //     are all satisfied (enabled) under GreenBuildingXml_strict.xsd
            Check = Validate("http://www.gbxml.org/schema", 
                            Path.Join(
                              Path.GetDirectoryName(Environment.ProcessPath),
                              "GreenBuildingXML_strict.xsd"))
          },
        new()
          {
            Why = "EAM should match gbXML",
            TODO_AIM = "out of support",
            Check = new MatchEamAndGbxml{ Strict = false }.Check
          },
        new()
          {
            Why = "EAM should match gbXML exactly",
            TODO_AIM = "out of support:REVIT-220071,REVIT-219535,...",
            TODO_ATF = "REVIT-239789,string sanitization,REVIT-232458(re-open),ASC update(REVIT-239101),...",
            Check = new MatchEamAndGbxml{ Strict = true }.Check
          },
        new()
          {
            Why = "OpenStudio assumes 1 or more MaterialId per layer, see REVIT-219181",
            Check = PropertyTestLibrary.AllXpathShould(
                    xpath: "//gb:Layer", 
                    action: (XmlNode node, XmlNamespaceManager nsmgr) => 1 <= node.SelectNodes("gb:MaterialId", nsmgr).Count)
          },
        new()
          {
            Why = "CADModelAzimuth better be 0 if it exists or we invoke more complicated bits of the specification that we likely do not support",
            Check = PropertyTestLibrary.AllXpathShould(
                    xpath: "//gb:CADModelAzimuth ", 
                    action: (XmlNode node, XmlNamespaceManager nsmgr) => node.InnerText == "0")
          },
        new()
          {
            Why = "Construction: the specific combinations of partial information we intend to support",
            Check = PropertyTestLibrary.AllXpathShould(
                    xpath: "//gb:Construction", 
                    action: (XmlNode node, XmlNamespaceManager nsmgr) 
                                    => (node.SelectNodes("gb:U-value",     nsmgr).Count == 1 
                                    && node.SelectNodes("gb:Absorptance",  nsmgr).Count == 1
                                    && node.SelectNodes("gb:Roughness",    nsmgr).Count == 1)
                                    || (node.SelectNodes("gb:U-value",     nsmgr).Count == 1 
                                    && node.SelectNodes("gb:Absorptance",  nsmgr).Count == 0
                                    && node.SelectNodes("gb:Roughness",    nsmgr).Count == 0)
                                    || (node.SelectNodes("gb:U-value",     nsmgr).Count == 1 
                                    && node.SelectNodes("gb:Absorptance",  nsmgr).Count == 0
                                    && node.SelectNodes("gb:Roughness",    nsmgr).Count == 1))
          },
        new()
          {
            Why = "Material: the specific combinations of partial information we intend to support",
            Check = PropertyTestLibrary.AllXpathShould(
                    xpath: "//gb:Material",
                    action: (XmlNode node, XmlNamespaceManager nsmgr) 
                                    =>  (node.SelectNodes("gb:R-value",       nsmgr).Count == 1 
                                    &&   node.SelectNodes("gb:Thickness",     nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:Conductivity",  nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:Density",       nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:SpecificHeat",  nsmgr).Count == 1)
                                    //R-value would be enough
                                    ||  (node.SelectNodes("gb:R-value",       nsmgr).Count == 1 
                                    &&   node.SelectNodes("gb:Thickness",     nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:Conductivity",  nsmgr).Count == 0
                                    &&   node.SelectNodes("gb:Density",       nsmgr).Count == 0
                                    &&   node.SelectNodes("gb:SpecificHeat",  nsmgr).Count == 0)
                                    //Rebuilding from partial data
                                    ||  (node.SelectNodes("gb:R-value",       nsmgr).Count == 0 
                                    &&   node.SelectNodes("gb:Thickness",     nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:Conductivity",  nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:Density",       nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:SpecificHeat",  nsmgr).Count == 1)
                                    ||  (node.SelectNodes("gb:R-value",       nsmgr).Count == 1 
                                    &&   node.SelectNodes("gb:Thickness",     nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:Conductivity",  nsmgr).Count == 1
                                    &&   node.SelectNodes("gb:Density",       nsmgr).Count == 0
                                    &&   node.SelectNodes("gb:SpecificHeat",  nsmgr).Count == 1))
          },
        new()
          {
            Why = "'Azimuth ... should not be specified for opening', According to GreenBuildingXML_Ver7.03.xsd",
            TODO_AIM = "out of support:REVIT-13773",
            Check = PropertyTestLibrary.AllXpathShould(
                  xpath: "//gb:Opening/gb:RectangularGeometry",
                  action: (XmlNode node, XmlNamespaceManager nsmgr) => node.SelectNodes("gb:Azimuth", nsmgr).Count == 0)
          },
        new()
          {
            Why = "'Tilt should not be specified for opening', According to GreenBuildingXML_Ver7.03.xsd",
            TODO_AIM = "out of support:REVIT-13773",
            Check = PropertyTestLibrary.AllXpathShould(
                  xpath: "//gb:Opening/gb:RectangularGeometry",
                  action: (XmlNode node, XmlNamespaceManager nsmgr) => node.SelectNodes("gb:Tilt", nsmgr).Count == 0)
          },
        new()
          {
            Why = "YearSchedule BeginDate in 2023",
            Check = PropertyTestLibrary.AllXpathShould(
                xpath: "//gb:YearSchedule/gb:BeginDate", 
                action: (XmlNode node, XmlNamespaceManager nsmgr) 
                                => DateTime.ParseExact(node.InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture).Year == 2023)
          },
        new()
          {
            Why = "YearSchedule EndDate in 2023",
            Check = PropertyTestLibrary.AllXpathShould(
                  xpath: "//gb:YearSchedule/gb:EndDate",
                  action: (XmlNode node, XmlNamespaceManager nsmgr) 
                                => DateTime.ParseExact(node.InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture).Year == 2023)
          },
        new()
          {
            Why = "YearSchedule BeginDate <= EndDate",
            Check = PropertyTestLibrary.AllXpathShould(
                xpath: "//gb:YearSchedule", 
                action: (XmlNode node, XmlNamespaceManager nsmgr) => 
                                DateTime.ParseExact(node.SelectSingleNode("gb:BeginDate", nsmgr).InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture)
                                <= DateTime.ParseExact(node.SelectSingleNode("gb:EndDate", nsmgr).InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture))
          },
        new()
          {
            Why = "Constructions should say if they are Schematic",
            Check = PropertyTestLibrary.AllXpathShould(
                xpath: "//gb:Construction", 
                action: (XmlNode node, XmlNamespaceManager nsmgr) => node.Attributes["constructionIsSchematic"] != null)
          },
        new()
          {
            Why = "Every surface PlanarGeometry just have 1 'poly' loop, until open studio supports more",
            TODO_ATF = "REVIT-231346,REVIT-231347",
            Check = PropertyTestLibrary.AllXpathShould("//gb:PlanarGeometry",
                                           (XmlNode node, XmlNamespaceManager nsmgr) => node.SelectNodes("gb:PolyLoop", nsmgr).Count == 1)
          },
        new()
          {
            Why = "Every PolyLoop should be planar, According to GreenBuildingXML_Ver7.03.xsd",
            TODO_AIM = "out of support",
            TODO_ATF = "REVIT-224101",
            Check = PropertyTestLibrary.AllXpathShould("//gb:PolyLoop", CheckCoplanar)
          },
          new()
          {
            Why = "Every PlanarGeometry PolyLoop should be planar, According to GreenBuildingXML_Ver7.03.xsd",
            Check = PropertyTestLibrary.AllXpathShould("//gb:PlanarGeometry/gb:PolyLoop", CheckCoplanar)
          },
          new()
          {
            Why = "all PolyLoops in a PlanarGeometry should lie on the same plane",
            Check = PropertyTestLibrary.AllXpathShould("//gb:PlanarGeometry", CheckCoplanars)
          },
          new()
          {
            Why = "Every Opening must have a construction or OpenStudio fails",
            Check = PropertyTestLibrary.AllXpathShould("//gb:Opening", 
              (XmlNode node, XmlNamespaceManager nsmgr) => node.Attributes["openingType"] != null 
                                                        && node.Attributes["openingType"].Value == "Air"
                                                        || node.Attributes["constructionIdRef"] != null 
                                                        || node.Attributes["windowTypeIdRef"] != null)
          },
          new()
          {
              Why = "Openings should lie on the same plane as the host surface (1cm)",
              TODO_AIM = "out of support",
              TODO_ATF = "this tolerance might be ok",
              Check = CheckOpeningsCoplanarWithHost(.01)
          },
          new()
          {
              Why = "Openings should lie on the same plane as the host surface",
              TODO_AIM = "out of support",
              Check = CheckOpeningsCoplanarWithHost(.5)
          },
          new()
          {
              Why = "Every opening should have the same normal orientation as the surface that embeds it, otherwise System Analysis may fail, see REVIT-227978",
              Check = PropertyTestLibrary.AllXpathShould("//gb:Opening", CheckOpeningOrientation)
          },
          new()
          {
              Why = "Points should be within the recommended 16 km from the origin",
              TODO_AIM="data fix needed",
              TODO_ATF="data fix needed",
              Check = PropertyTestLibrary.AllXpathShould("//gb:CartesianPoint", CheckReasonablePoint)
          },
        ];
    }
    /// ▲▲▲ GBXML INVARIANTS ▲▲▲
    //////////////////

    public static XYZ Centroid(List<XYZ> polyloop)
    {
      // Averages the vertices: for the square (0,0,0),(2,0,0),(2,2,0),(0,2,0) the sum (4,4,0)
      // times 0.25 gives (1,1,0).
      var acc = new XYZ(0, 0, 0);
      foreach (var xyz in polyloop)
      {
        acc += xyz;
      }
      // The reciprocal is computed in single precision before scaling, so for counts like 3 the
      // mean carries float rounding; an empty list gives non-finite components rather than an
      // exception.
      return acc.Multiply((float)1 / polyloop.Count);
    }
    /// <summary>
    /// Sums the cross products of consecutive vertices taken relative to the centroid, wrapping the
    /// last vertex to the first, then normalizes, so the direction follows the winding order. For
    /// the square above, each of the four relative pairs gives (0,0,2), the sum is (0,0,8) and the
    /// normal is (0,0,1); reversing the vertex order gives (0,0,-1).
    /// </summary>
    public static XYZ GbxmlNormal(List<XYZ> polyloop)
    {
      XYZ centroid = Centroid(polyloop);
      XYZ acc = new(0, 0, 0);
      for (int i = 0; i < polyloop.Count; i++)
      {
        acc += (polyloop[i] - centroid).CrossProduct(polyloop[(i + 1) % polyloop.Count] - centroid);
      }
      return acc.Normalize();
    }
    /// <summary>
    /// Passes unless a simple, well-formed opening faces away from its host. It exits early with
    /// true when the host's loops are not coplanar or the opening is off the host plane by more
    /// than 0.5, because then the normals say nothing useful.
    /// </summary>
    public static bool CheckOpeningOrientation(XmlNode xmlOpening, XmlNamespaceManager nsmgr)
    {
      // ParentNode is taken as the host surface that carries the PlanarGeometry.
      if (!CheckCoplanars(xmlOpening.ParentNode.SelectSingleNode("gb:PlanarGeometry", nsmgr), nsmgr))
        return true;//only consider the simplest intended case
      if (CheckOpeningsCoplanarWithHost(xmlOpening, nsmgr, 0.5).Any())
        return true;//If the opening is wrongly coplanar, the norm can be arbitrary
      //host normal
      List<XYZ> polyloop = ExtractXYZs(xmlOpening.ParentNode.SelectSingleNode("gb:PlanarGeometry/gb:PolyLoop", nsmgr), nsmgr);
      // Only the first PolyLoop of the host and of the opening is used for each normal.
      var hostnormal = GbxmlNormal(polyloop);
      //opening normal
      List<XYZ> polyloopo = ExtractXYZs(xmlOpening.SelectSingleNode("gb:PlanarGeometry/gb:PolyLoop", nsmgr), nsmgr);
      // Both normals have unit length, so the dot product returned below is the cosine of the
      // angle between them. Above 0.9 means within about 26 degrees, and a reversed winding gives
      // about -1 and fails.
      var normalo = GbxmlNormal(polyloopo);
      //they better align
      return hostnormal.DotProduct(normalo) > 0.9;
    }

    /// <summary>
    /// Checks that every PolyLoop of one PlanarGeometry lies in the plane of the first loop's first
    /// three points. With fewer than two loops this passes, leaving single-loop planarity to
    /// CheckCoplanar.
    /// </summary>
    public static bool CheckCoplanars(XmlNode xmlPlanarGeometry, XmlNamespaceManager nsmgr)
    {
      var nodes = xmlPlanarGeometry.SelectNodes("gb:PolyLoop", nsmgr);
      // Covers a PlanarGeometry with zero or one PolyLoop.
      if (nodes.Count < 2)
        return true;
      List<XYZ> polyloop = ExtractXYZs(nodes[0], nsmgr);
      foreach (var xyz in polyloop)
      {
        // Loops far from the origin are skipped as passing; CheckReasonablePoint reports them
        // instead.
        if (xyz.GetLength() > CartesianRange)
          return true;
      }
      // The cross product is not normalized, so the 0.01 bound is scaled by its length. With edges
      // (2,0,0) and (2,2,0) the cross product is (0,0,4), and a point 0.01 off the plane gives
      // 0.04 and fails.
      XYZ x = (polyloop[1] - polyloop[0]).CrossProduct(polyloop[2] - polyloop[0]);
      // The first loop is included again, so its own points are tested against the plane too.
      foreach (XmlNode node in nodes)
      {
        var polyloop2 = ExtractXYZs(node, nsmgr);
        foreach (XYZ xyz in polyloop2)
        {
          if (double.Abs(x.DotProduct(xyz - polyloop[0])) > .01)
            return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Passes when the point's distance from the origin is strictly below CartesianRange.
    /// (10000,12000,0) has length about 15620 and passes; (13000,13000,0) has length about 18385
    /// and fails.
    /// </summary>
    public static bool CheckReasonablePoint(XmlNode xmlPoint, XmlNamespaceManager nsmgr)
    {
      var kids = xmlPoint.ChildNodes;
      // Assumes exactly three coordinate children in x, y, z order, parsed with the invariant
      // culture.
      Vector3 pt = new (float.Parse(kids[0].InnerText, CultureInfo.InvariantCulture), 
                        float.Parse(kids[1].InnerText, CultureInfo.InvariantCulture),
                        float.Parse(kids[2].InnerText, CultureInfo.InvariantCulture));
      // Length is computed in single precision from the parsed floats.
      return pt.Length() < CartesianRange;
    }
    /// <summary>
    /// Returns one message per opening vertex lying farther than tolerance from the host's
    /// first-loop plane. The plane normal is normalized, so the distance is a true perpendicular
    /// distance in file units. With host plane z=0 and tolerance 0.01, a vertex at z=0.02 produces
    /// a message.
    /// </summary>
    public static IEnumerable<string> CheckOpeningsCoplanarWithHost(XmlNode xmlOpening, XmlNamespaceManager nsmgr, double tolerance)
    {
      var acc = new List<string>();

      var xmlPolyLoop = xmlOpening.ParentNode.SelectNodes("gb:PlanarGeometry/gb:PolyLoop", nsmgr);
      // A host without any PlanarGeometry PolyLoop yields no violations.
      if (xmlPolyLoop.Count < 1)
        return acc;
      // Non-coplanar host or opening geometry is left to CheckCoplanars and produces no messages
      // here.
      if (!CheckCoplanars(xmlOpening.ParentNode.SelectSingleNode("gb:PlanarGeometry", nsmgr), nsmgr))
        return acc;
      if (!CheckCoplanars(xmlOpening.SelectSingleNode("gb:PlanarGeometry", nsmgr), nsmgr))
        return acc;
      List<XYZ> polyloop = ExtractXYZs(xmlPolyLoop[0], nsmgr);
      foreach (var xyz in polyloop)
      {
        // Far-away host geometry is skipped, matching the other planarity checks.
        if (xyz.GetLength() > CartesianRange)
          return acc;
      }
      XYZ cp = ((polyloop[1] - polyloop[0]).CrossProduct(polyloop[2] - polyloop[0])).Normalize();
      // Every PolyLoop of the opening is tested, not just the first.
      var xmlOpeningPl = xmlOpening.SelectNodes("gb:PlanarGeometry/gb:PolyLoop", nsmgr);
      foreach (XmlNode pl in xmlOpeningPl)
      {
        var polyloop2 = ExtractXYZs(pl, nsmgr);
        foreach (XYZ xyz in polyloop2)
        {
          double distance = double.Abs(cp.DotProduct(xyz - polyloop[0]));
          if (distance > tolerance)
            acc.Add($"distance from plane {distance} m for pt {(xyz.X, xyz.Y, xyz.Z)}: {PropertyTestLibrary.NodeInfo(xmlOpening as XmlElement)}");
        }
      }
      return acc;
    }
    /// <summary>
    /// Wraps the per-opening check as a property check. It loads the exported file on each run,
    /// binds the gb prefix to the gbXML namespace, and concatenates the messages for every Opening.
    /// The tolerance is captured in the closure, so each call builds an independent check.
    /// </summary>
    public static Func<Document, EnergyAnalysisDetailModel, string, IEnumerable<string>> CheckOpeningsCoplanarWithHost(double tolerance)
    {
      return (Document RevitDoc, EnergyAnalysisDetailModel energyModel, string fileName) =>
      {
        var violations = new List<string>();

        XmlDocument doc = new XmlDocument();
        doc.Load(fileName);
        XmlNode root = doc.DocumentElement;
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
        // XPath needs a prefix bound to the default namespace; without it "gb:Opening" would match
        // nothing.
        nsmgr.AddNamespace("gb", "http://www.gbxml.org/schema");

        var xmlOpenings = root.SelectNodes("//gb:Opening", nsmgr);
        foreach (XmlNode xmlOpening in xmlOpenings)
        {
          violations.AddRange(CheckOpeningsCoplanarWithHost(xmlOpening, nsmgr, tolerance));
        }
        return violations;
      };
    }
    /// <summary>
    /// Checks that vertices pt_i are all on the same plane oriented by 
    /// x = cross(pt1 - pt0, pt2 - pt0)
    /// </summary>
    /// <param name="xmlPolyLoop"></param>
    /// <param name="nsmgr"></param>
    /// <returns></returns>
    public static bool CheckCoplanar(XmlNode xmlPolyLoop, XmlNamespaceManager nsmgr)
    {
      // Fewer than three points cannot define a plane and pass as trivially planar.
      var polyloop = ExtractXYZs(xmlPolyLoop, nsmgr);
      if (polyloop.Count < 3)
        return true;
      //[REVIT-234731] Big Gbxml positions make the system analysis crash
      //RuntimeError: recursion is not supported
      //which seems to happen around 13 km: [-20, 13001, -13] -> 13.001.691m
      foreach (var xyz in polyloop)
      {
        // Loops with a point beyond CartesianRange pass here and are reported by
        // CheckReasonablePoint instead.
        if (xyz.GetLength() > CartesianRange)
          return true;
      }
      // Unlike CheckCoplanars, the normal is normalized here, so 0.01 is a direct distance bound
      // in file units.
      XYZ x = (polyloop[1] - polyloop[0]).CrossProduct(polyloop[2] - polyloop[0]).Normalize();
      foreach (var xyz in polyloop)
      {
        if (Math.Abs(x.DotProduct(xyz - polyloop[0])) > .01)                  
          return false;
      }
      return true;
    }
    /// <summary>
    /// Shared threshold in file coordinate units. The skip tests use "greater than" and
    /// CheckReasonablePoint uses "less than", so a point exactly at 16000 is not skipped yet still
    /// fails CheckReasonablePoint.
    /// </summary>
    const double CartesianRange = 16000;

    /// <summary>
    /// Reads the CartesianPoint children in document order and takes the first three Coordinate
    /// children of each as x, y, z. Values pass through float before becoming XYZ doubles, so they
    /// are rounded to single precision. A loop without points gives an empty list.
    /// </summary>
    private static List<XYZ> ExtractXYZs(XmlNode xmlPolyLoop, XmlNamespaceManager nsmgr)
    {//[REVIT-231347] Inner opening areanot exported as gbxml planarGeometry PolyLoop and cartesianPoint
      List<XYZ> polyloop = new List<XYZ>();
      foreach (XmlNode node in xmlPolyLoop.SelectNodes("gb:CartesianPoint", nsmgr))
      {
        XmlNodeList coords = node.SelectNodes("gb:Coordinate", nsmgr);
        var pt = new XYZ(
                       float.Parse(coords[0].InnerText, CultureInfo.InvariantCulture), float.Parse(coords[1].InnerText, CultureInfo.InvariantCulture), float.Parse(coords[2].InnerText, CultureInfo.InvariantCulture));
        polyloop.Add(pt);
      }
      return polyloop;
    }
    /// <summary>
    /// Builds a check that validates the whole file against the schema at path for targetNamespace.
    /// Warnings are reported as well as errors, and key and keyref identity constraints are
    /// enforced.
    /// </summary>
    public static Func<Document, EnergyAnalysisDetailModel, string, IEnumerable<string>> Validate(string targetNamespace, string path)
    {
      return (Document revitDoc, EnergyAnalysisDetailModel energyModel, string fileName) =>
      {
        var violations = new List<string>();

        XmlReaderSettings settings = new XmlReaderSettings();
        settings.Schemas.Add(targetNamespace, path);
        settings.ValidationType = ValidationType.Schema;
        settings.ValidationFlags
            = System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings
            | System.Xml.Schema.XmlSchemaValidationFlags.ProcessIdentityConstraints;
        // With a handler attached, the reader reports each problem as an event instead of
        // throwing, so validation continues and every issue is collected with its line and
        // position.
        settings.ValidationEventHandler +=
          (object sender, System.Xml.Schema.ValidationEventArgs e) 
            => violations.Add($" {e.Severity}: {e.Message}, Line:{e.Exception.LineNumber} Pos:{e.Exception.LinePosition}");
        XmlReader r = XmlReader.Create(fileName, settings);
        // Reading to the end is what drives validation; the content itself is discarded.
        while (r.Read()) { }
        r.Close();
        return violations;
      };
    }

    /// <summary>
    /// For each EnergyAnalysisConstruction in the Revit document, counts the gbXML Construction
    /// Name elements whose text equals its construction name. Any count other than exactly one,
    /// whether missing or duplicated, becomes a message.
    /// </summary>
    public static IEnumerable<string> NoDuplicateConstructions(Document revitDoc, EnergyAnalysisDetailModel energyModel, string fileName)
    {
      var acc = new List<string>();

      XmlDocument doc = new XmlDocument();
      doc.Load(fileName);
      XmlNode root = doc.DocumentElement;
      XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
      nsmgr.AddNamespace("gb", "http://www.gbxml.org/schema");

      var constructions = new FilteredElementCollector(revitDoc)
        .OfClass(typeof(EnergyAnalysisConstruction));
      foreach (var ppe in constructions)
      {
        if (ppe is EnergyAnalysisConstruction eac)
        {
          XmlNodeList xmlconstructions 
            = root.SelectNodes($"//gb:Construction/gb:Name[text() ={XPathLiteral(eac.ConstructionName)}]", nsmgr);
          if (xmlconstructions.Count != 1)
          {
            acc.Add($" construction appears wrong number of times ({xmlconstructions.Count}): {PropertyTestLibrary.ConstructionInfo(eac)}");
          }
        }
        else
          acc.Add($" construction incorrectly retrieved");
      }
      return acc;
    }

    /// <summary>
    /// XPath 1.0 string literals have no escape sequence, so the code picks whichever quote
    /// character is absent and splits on apostrophes when both appear. For the input It's "x" the
    /// result is concat('It',"'",'s "x"'); null is treated as empty and gives ''.
    /// </summary>
    internal static string XPathLiteral(string value)
    {
      value ??= "";
      if (!value.Contains('\''))
        return $"'{value}'";
      if (!value.Contains('"'))
        return $"\"{value}\"";
      return "concat('" + value.Replace("'", "',\"'\",'") + "')";
    }
  }
}

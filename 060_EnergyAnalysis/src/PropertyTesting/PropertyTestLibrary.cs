using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PropertyTesting
{
  using EAMPropChecker = Func<Document, EnergyAnalysisDetailModel, IEnumerable<string>>;
  using GbxmlPropChecker = Func<Document, EnergyAnalysisDetailModel, string, IEnumerable<string>>;

  /// <summary>
  /// The building blocks of the properties: checks over every zone, space, surface or opening of
  /// the energy model, or every node an XPath selects in its gbXML export, each naming the element
  /// that fails.
  /// </summary>
  public static class PropertyTestLibrary
  {
    /// <summary>The relative tolerance of aproxEq.</summary>
    public static readonly double RelativeTolerance = 1e-3;

    /// <summary>Equal within a thousandth of the larger magnitude (or of 1 near zero).</summary>
    public static bool aproxEq(double a, double b) => Math.Abs(a - b) <= RelativeTolerance * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));

    public static string NodeInfo(XmlNode node) =>
      node == null ? "<missing node>" : $"<{node.Name}{(node.Attributes?["id"] is XmlAttribute id ? $" id='{id.Value}'" : "")}>";

    public static string SpaceInfo(EnergyAnalysisSpace space) => space == null ? "<no space>" : $"space {space.SpaceName} ({space.Id})";

    public static string SurfaceInfo(EnergyAnalysisSurface surface) => surface == null ? "<no surface>" : $"surface {surface.SurfaceName} ({surface.Id})";

    public static string ConstructionInfo(EnergyAnalysisConstruction construction) =>
      construction == null ? "<no construction>" : $"construction {construction.ConstructionName} ({construction.Id})";

    /// <summary>How many spaces the surface bounds: its own and the one across it.</summary>
    public static int AdjacentSpaces(EnergyAnalysisSurface surface) =>
      (surface.GetAnalyticalSpace() != null ? 1 : 0) + (surface.GetAdjacentAnalyticalSpace() != null ? 1 : 0);

    /// <summary>A per-element check: one message for an element the predicate rejects.</summary>
    public static Func<T, IEnumerable<string>> Should<T>(Func<T, bool> predicate) where T : Element =>
      element => predicate(element) ? [] : [$"{typeof(T).Name} {element.Name} ({element.Id}) fails"];

    public static EAMPropChecker AllSpaces(Func<EnergyAnalysisSpace, IEnumerable<string>> check) =>
      (doc, model) => model.GetAnalyticalSpaces().SelectMany(check).ToList();

    public static EAMPropChecker AllSurfacesShould(Func<EnergyAnalysisSurface, bool> predicate) =>
      (doc, model) => model.GetAnalyticalSurfaces().Where(s => !predicate(s)).Select(s => $"fails: {SurfaceInfo(s)}").ToList();

    public static EAMPropChecker AllOpeningsShould(Func<EnergyAnalysisOpening, bool> predicate) =>
      (doc, model) => model.GetAnalyticalOpenings().Where(o => !predicate(o)).Select(o => $"fails: opening {o.OpeningName} ({o.Id})").ToList();

    public static EAMPropChecker AllZonesShould(Func<EnergyAnalysisZone, bool> predicate) =>
      (doc, model) => new FilteredElementCollector(doc).OfClass(typeof(EnergyAnalysisZone)).Cast<EnergyAnalysisZone>()
        .Where(z => !predicate(z)).Select(z => $"fails: zone {z.Name} ({z.Id})").ToList();

    /// <summary>Runs the check only when the document's energy settings match; otherwise it passes.</summary>
    public static EAMPropChecker WithSetting(Func<EnergyDataSettings, bool> condition, EAMPropChecker check) =>
      (doc, model) => EnergyDataSettings.GetEnergyDataSettings(doc) is EnergyDataSettings settings && condition(settings) ? check(doc, model) : [];

    /// <summary>Every node the XPath (gb: is the gbXML namespace) selects in the exported file must pass the action.</summary>
    public static GbxmlPropChecker AllXpathShould(string xpath, Func<XmlNode, XmlNamespaceManager, bool> action) =>
      (doc, model, path) =>
      {
        var xml = new XmlDocument();
        xml.Load(path);
        var nsmgr = new XmlNamespaceManager(xml.NameTable);
        nsmgr.AddNamespace("gb", "http://www.gbxml.org/schema");
        return xml.SelectNodes(xpath.Trim(), nsmgr).Cast<XmlNode>().Where(n => !action(n, nsmgr)).Select(n => $"fails {xpath.Trim()}: {NodeInfo(n)}").ToList();
      };
  }
}

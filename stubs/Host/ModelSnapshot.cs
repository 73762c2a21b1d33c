// Stand-in for the CAD host's undo record: the elements of a document as text, to tell what a command or event changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;

namespace Host
{
    internal sealed class ModelSnapshot
    {
        private readonly Dictionary<long, Dictionary<string, string>> m_elements;

        private ModelSnapshot(Dictionary<long, Dictionary<string, string>> elements) => m_elements = elements;

        internal static ModelSnapshot Take(Document document) => new ModelSnapshot(document == null || !document.IsValidObject
            ? new Dictionary<long, Dictionary<string, string>>()
            : new FilteredElementCollector(document).ToDictionary(e => e.Id.Value, Describe));

        /// <summary>Prints the elements added, deleted and changed (field by field) since this snapshot.</summary>
        internal void PrintChanges(Document document)
        {
            if (document == null)
                return;
            var lines = new List<string>();
            foreach ((long id, Dictionary<string, string> fields) in Take(document).m_elements)
            {
                if (!m_elements.TryGetValue(id, out Dictionary<string, string> old))
                {
                    lines.Add($"  added {id}: {string.Join(", ", fields.Where(f => f.Value != null).Select(f => $"{f.Key} {f.Value}"))}");
                    continue;
                }
                string[] changed = fields.Where(f => !old.TryGetValue(f.Key, out string was) || was != f.Value)
                    .Select(f => $"{f.Key} {(old.TryGetValue(f.Key, out string was) ? was ?? "-" : "-")} -> {f.Value ?? "-"}").ToArray();
                if (changed.Length > 0)
                    lines.Add($"  changed {id} \"{fields["name"]}\": {string.Join("; ", changed)}");
            }
            IEnumerable<long> deleted = m_elements.Keys.Where(id => document.GetElement(new ElementId(id)) == null);
            lines.AddRange(deleted.Select(id => $"  deleted {id} \"{m_elements[id]["name"]}\""));
            Console.WriteLine(lines.Count == 0 ? "Changes: none" : "Changes:");
            lines.ForEach(Console.WriteLine);
        }

        private static Dictionary<string, string> Describe(Element e)
        {
            var fields = new Dictionary<string, string>
            {
                ["class"] = e.GetType().Name, ["name"] = e.Name, ["category"] = e.Category?.Name,
                ["type"] = e.GetTypeId().Value < 0 ? null : e.GetTypeId().ToString(),
                ["location"] = e.Location switch
                {
                    LocationPoint p => Text(p.Point),
                    LocationCurve c => Text(c.Curve.GetEndPoint(0)) + "-" + Text(c.Curve.GetEndPoint(1)),
                    _ => null
                }
            };
            if (e is Autodesk.Revit.DB.Structure.AnalyticalPanel panel)
                (fields["contour"], fields["thickness"]) = (panel.GetOuterContour() is CurveLoop loop ? string.Join("-", loop.Select(c => Text(c.GetEndPoint(0)))) : null,
                    panel.Thickness.ToString("0.###", CultureInfo.InvariantCulture));
            for (int end = 0; e is Autodesk.Revit.DB.Structure.Rebar rebar && end < 2; end++)
                fields[$"splice {end}"] = rebar.GetRebarSplice(end) is { } splice
                    ? $"to {splice.ConnectedRebarId} end {splice.ConnectedRebarEnd} (type {splice.SpliceTypeId}, lap {rebar.GetLapLength(end).ToString("0.###", CultureInfo.InvariantCulture)})" : null;
            foreach (Parameter p in e.GetOrderedParameters())
            {
                fields[p.Definition.Name] = p.StorageType switch
                {
                    StorageType.Integer => p.AsInteger().ToString(CultureInfo.InvariantCulture),
                    StorageType.Double => p.AsDouble().ToString("0.###", CultureInfo.InvariantCulture),
                    StorageType.ElementId => p.AsElementId().ToString(),
                    _ => p.AsString()
                };
            }
            return fields;
        }

        private static string Text(XYZ p) => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", p.X, p.Y, p.Z);
    }
}

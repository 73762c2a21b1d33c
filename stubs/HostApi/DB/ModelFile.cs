// Stand-in for the CAD host's model file: a small JSON model read into and written from a Document.
// {"title": "...", "elements": [{"id": 1, "class": "Phase", "category": "OST_GenericModel", "name": "...", "typeId": 2,
//   "parameters": {"Mark": "A", "Count": 3, "Length": 2.5}, "location": [x, y, z] or [[x, y, z], [x, y, z]]}]}
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Autodesk.Revit.DB
{
    internal static class ModelFile
    {
        internal static Document Read(ApplicationServices.Application application, string path)
        {
            JsonNode model = JsonNode.Parse(File.ReadAllText(path));
            var document = new Document(application)
            {
                PathName = path,
                Title = (string)model["title"] ?? Path.GetFileNameWithoutExtension(path)
            };
            foreach (JsonNode node in model["elements"]?.AsArray() ?? new JsonArray())
            {
                string className = (string)node["class"] ?? nameof(Element);
                Type type = typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + className) ??
                    throw new InvalidDataException($"Unknown element class '{className}'.");
                var element = (Element)Activator.CreateInstance(type);
                element.Name = (string)node["name"] ?? "";
                element.TypeId = new ElementId((long?)node["typeId"] ?? -1);
                if ((string)node["category"] is string category)
                {
                    long id = Enum.TryParse(category, out BuiltInCategory builtIn) ? (long)builtIn : -1;
                    element.Category = new Category(new ElementId(id), category);
                }

                foreach (var (name, value) in node["parameters"]?.AsObject() ?? new JsonObject())
                {
                    JsonValue v = value.AsValue();
                    object stored = v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>()
                        : v.TryGetValue(out int i) ? i : v.GetValue<double>();
                    element.AddParameter(new Parameter(name, stored));
                }

                if (node["location"] is JsonArray location)
                {
                    XYZ Point(JsonNode p) => new XYZ((double)p[0], (double)p[1], (double)p[2]);
                    element.Location = location[0] is JsonArray
                        ? new LocationCurve(Line.CreateBound(Point(location[0]), Point(location[1])))
                        : new LocationPoint(Point(location));
                }

                document.AddElement(element, (long?)node["id"] ?? 0);
            }

            return document;
        }

        internal static void Write(Document document, string path)
        {
            var elements = new JsonArray();
            foreach (Element e in document.Elements)
            {
                var parameters = new JsonObject();
                foreach (Parameter p in e.GetOrderedParameters().Where(p => p.StorageType != StorageType.ElementId))
                {
                    parameters[p.Definition.Name] = p.StorageType switch
                    {
                        StorageType.Integer => p.AsInteger(),
                        StorageType.Double => p.AsDouble(),
                        _ => p.AsString()
                    };
                }

                JsonArray Point(XYZ p) => new JsonArray(p.X, p.Y, p.Z);
                elements.Add(new JsonObject
                {
                    ["id"] = e.Id.Value, ["class"] = e.GetType().Name, ["category"] = e.Category?.Name,
                    ["name"] = e.Name, ["typeId"] = e.GetTypeId().Value, ["parameters"] = parameters,
                    ["location"] = e.Location switch
                    {
                        LocationPoint point => Point(point.Point),
                        LocationCurve curve => new JsonArray(Point(curve.Curve.GetEndPoint(0)), Point(curve.Curve.GetEndPoint(1))),
                        _ => null
                    }
                });
            }

            File.WriteAllText(path, new JsonObject { ["title"] = document.Title, ["elements"] = elements }.ToJsonString());
        }
    }
}

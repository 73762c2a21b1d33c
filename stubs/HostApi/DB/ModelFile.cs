// Stand-in for the CAD host's model file: a small JSON model read into and written from a Document.
// {"title": "...", "elements": [{"id": 1, "class": "Phase", "category": "OST_GenericModel", "name": "...", "typeId": 2, "levelId": 3,
//   "parameters": {"Mark": "A", "Count": 3, "Length": 2.5, "ELEMENT_ID_PARAM": {"id": 5}}, "location": [x, y, z] or [[x, y, z], [x, y, z]],
//   "properties": {"BarModelDiameter": 0.1}}]}  (a built-in parameter is named by its BuiltInParameter name)
// A rebar set: {"class": "Structure.Rebar", "typeId": BAR_TYPE, "rebar": {"curves": [[[x, y, z], [x, y, z]], ...],
//   "direction": [x, y, z], "layout": "FixedNumber", "spacings": [1, 1], "shapeId": SHAPE}};
// a bar type's lap lengths by splice type: "lapLengths": {"SPLICE_TYPE_ID": 2.5}.
// A link type: {"class": "ExternalDataHandleType", "externalData": {"serverId": GUID, "dataSource": "…", "properties": {"ModelName": "…"}}}; its instances
//   are {"class": "DirectShape", "typeId": TYPE}.
// The project's place on earth: "siteLocation": {"latitude": 51.5, "longitude": -0.12} (degrees).
// A workshared cloud model: "cloud": {"region": "US", "projectGuid": GUID, "modelGuid": GUID, "hubId": "b.…", "projectId": "b.…", "urn": "…"}.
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
            if (model["cloud"] is JsonObject cloud)
            {
                // a workshared cloud model: {"region": "US", "projectGuid": "…", "modelGuid": "…", "hubId": "b.…", "projectId": "b.…", "urn": "…"}
                document.CloudModelPath = new ModelPath((string)cloud["region"], Guid.Parse((string)cloud["projectGuid"]), Guid.Parse((string)cloud["modelGuid"]));
                (document.HubId, document.ProjectId, document.CloudModelUrn, document.IsWorkshared) = ((string)cloud["hubId"], (string)cloud["projectId"], (string)cloud["urn"], true);
            }
            if (model["siteLocation"] is JsonObject site)
            {
                document.SiteLocation.Latitude = (double)site["latitude"] * Math.PI / 180;
                document.SiteLocation.Longitude = (double)site["longitude"] * Math.PI / 180;
            }

            foreach (JsonNode node in model["elements"]?.AsArray() ?? new JsonArray())
            {
                string className = (string)node["class"] ?? nameof(Element);
                Type type = typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + className) ??
                    throw new InvalidDataException($"Unknown element class '{className}'.");
                XYZ Point(JsonNode p) => new XYZ((double)p[0], (double)p[1], (double)p[2]);
                JsonNode bar = node["rebar"];
                var element = bar != null
                    ? new Structure.Rebar(new ElementId((long)node["typeId"]), bar["curves"].AsArray().Select(c => (Curve)Line.CreateBound(Point(c[0]), Point(c[1]))).ToList(),
                        Point(bar["direction"]), Enum.Parse<Structure.RebarLayoutRule>((string)bar["layout"] ?? "Single"),
                        bar["spacings"]?.AsArray().Select(s => (double)s).ToList() ?? new System.Collections.Generic.List<double>())
                    : (Element)Activator.CreateInstance(type);
                if (bar?["shapeId"] != null) ((Structure.Rebar)element).SetShapeId(new ElementId((long)bar["shapeId"]));
                foreach (var (name, value) in node["properties"]?.AsObject() ?? new JsonObject())
                {
                    System.Reflection.PropertyInfo property = type.GetProperty(name);
                    property.SetValue(element, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, (string)value) : value.Deserialize(property.PropertyType));
                }

                foreach (var (spliceType, length) in node["lapLengths"]?.AsObject() ?? new JsonObject())
                    ((Structure.RebarBarType)element).SetLapLength(new ElementId(long.Parse(spliceType)), (double)length);
                if (node["externalData"] is JsonObject data)
                    ((ExternalDataHandleType)element).Data = new ExternalDataType(Guid.NewGuid(), Guid.Parse((string)data["serverId"]),
                        data["properties"]?.AsObject().ToDictionary(p => p.Key, p => (string)p.Value) ?? new System.Collections.Generic.Dictionary<string, string>())
                        { DataSource = (string)data["dataSource"] ?? "" };
                element.Name = (string)node["name"] ?? "";
                element.TypeId = new ElementId((long?)node["typeId"] ?? -1);
                if (node["levelId"] != null) element.LevelId = new ElementId((long)node["levelId"]);
                if ((string)node["category"] is string category)
                {
                    long id = Enum.TryParse(category, out BuiltInCategory builtIn) ? (long)builtIn : -1;
                    element.Category = new Category(new ElementId(id), category);
                }

                foreach (var (name, value) in node["parameters"]?.AsObject() ?? new JsonObject())
                {
                    JsonValue v = value as JsonValue;
                    object stored = value is JsonObject reference ? new ElementId((long)reference["id"])
                        : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>()
                        : v.TryGetValue(out int i) ? i : v.GetValue<double>();
                    element.AddParameter(new Parameter(name, stored, Enum.TryParse(name, out BuiltInParameter builtIn) ? builtIn : BuiltInParameter.INVALID));
                }

                if (node["location"] is JsonArray location)
                {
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

            var model = new JsonObject { ["title"] = document.Title, ["elements"] = elements };
            if (document.IsFamilyDocument)
            {
                // a family document also keeps its category, parameters (with formulas) and the value of each per type
                model["family"] = new JsonObject
                {
                    ["category"] = document.OwnerFamily?.FamilyCategory?.Name,
                    ["parameters"] = new JsonArray(document.FamilyManager.GetParameters().Select(p => (JsonNode)new JsonObject
                    {
                        ["name"] = p.Definition.Name, ["spec"] = p.Definition.GetDataType().TypeId, ["formula"] = p.Formula
                    }).ToArray()),
                    ["types"] = new JsonArray(document.FamilyManager.Types.Select(t => (JsonNode)new JsonObject
                    {
                        ["name"] = t.Name, ["values"] = new JsonObject(t.Values.Select(v => new System.Collections.Generic.KeyValuePair<string, JsonNode>(v.Key, JsonValue.Create(v.Value))))
                    }).ToArray())
                };
            }

            File.WriteAllText(path, model.ToJsonString());
        }
    }
}

// Stand-in for the CAD host's model file: a small JSON model read into and written from a Document.
// {"title": "...", "elements": [{"id": 1, "class": "Phase", "category": "OST_GenericModel", "name": "...", "typeId": 2, "levelId": 3,
//   "parameters": {"Mark": "A", "Count": 3, "Length": 2.5, "ELEMENT_ID_PARAM": {"id": 5}}, "location": [x, y, z] or [[x, y, z], [x, y, z]],
//   "properties": {"BarModelDiameter": 0.1}}]}  (a built-in parameter is named by its BuiltInParameter name)
// An element's solid, extruded up from its outline: "solid": {"outline": [[x, y, z], ...], "height": h}.
// A rebar set: {"class": "Structure.Rebar", "typeId": BAR_TYPE, "rebar": {"curves": [[[x, y, z], [x, y, z]], ...],
//   "direction": [x, y, z], "layout": "FixedNumber", "spacings": [1, 1], "shapeId": SHAPE,
//   "splices": [null, {"connectedId": REBAR, "spliceTypeId": SPLICE_TYPE, "position": "Centered", "parallel": false}]} (one a bar end);
// a bar type's lap lengths by splice type: "lapLengths": {"SPLICE_TYPE_ID": 2.5}.
// A link type: {"class": "ExternalDataHandleType", "externalData": {"serverId": GUID, "dataSource": "…", "properties": {"ModelName": "…"}}}; its instances
//   are {"class": "DirectShape", "typeId": TYPE}.
// The project's place on earth: "siteLocation": {"latitude": 51.5, "longitude": -0.12} (degrees).
// Extensible storage as the host prints it: an element's entities "storage": {"SCHEMA_GUID": {"FIELD": value}} (ids as numbers, points as
//   [x, y, z], sub-entities as objects); their schemas "schemas": {"SCHEMA_GUID": {"name": …, "fields": {"FIELD": {"type": "System.Int32",
//   "container": "Array", …}}}} and the document's named repositories "storage": {"NAME": {"KEY": "VALUE"}} at the top.
// A workshared cloud model: "cloud": {"region": "US", "projectGuid": GUID, "modelGuid": GUID, "hubId": "b.…", "projectId": "b.…", "urn": "…",
//   "version": the central version it was last synchronized with (1 when not given)}.
// A save writes the model as it was read, with the document's and its elements' present state over it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Autodesk.Revit.DB
{
    internal static class ModelFile
    {
        /// <summary>The form a model file and the printed storage take: text as written, not escaped.</summary>
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions(JsonSerializerOptions.Default) { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>The model and element entries a document was read from, which a save writes back with what changed.</summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, JsonObject> Sources = new System.Runtime.CompilerServices.ConditionalWeakTable<object, JsonObject>();

        internal static Document Read(ApplicationServices.Application application, string path)
        {
            JsonNode model = JsonNode.Parse(File.ReadAllText(path));
            var document = new Document(application)
            {
                PathName = path,
                Title = (string)model["title"] ?? Path.GetFileNameWithoutExtension(path)
            };
            Sources.AddOrUpdate(document, model.AsObject());
            if (model["cloud"] is JsonObject cloud)
            {
                // a workshared cloud model: {"region": "US", "projectGuid": "…", "modelGuid": "…", "hubId": "b.…", "projectId": "b.…", "urn": "…"}
                document.CloudModelPath = new ModelPath((string)cloud["region"], Guid.Parse((string)cloud["projectGuid"]), Guid.Parse((string)cloud["modelGuid"]));
                (document.HubId, document.ProjectId, document.CloudModelUrn, document.IsWorkshared) = ((string)cloud["hubId"], (string)cloud["projectId"], (string)cloud["urn"], true);
                document.m_centralVersion = (int?)cloud["version"] ?? 1;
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
                for (int end = 0; bar?["splices"] is JsonArray splices && end < 2; end++)
                    if (splices[end] is JsonObject s) ((Structure.Rebar)element).m_state.Splices[end] = Structure.RebarSplice.CreateSpliceInfo(new ElementId((long)s["connectedId"]),
                        (bool)s["parallel"], new ElementId((long)s["spliceTypeId"]), Enum.Parse<Structure.RebarSplicePosition>((string)s["position"]));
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
                        : v.TryGetValue(out int i) ? (object)i : v.GetValue<double>();
                    if (element.LookupParameter(name) is Parameter own) own.m_value = stored; // one the element's class gives itself
                    else element.AddParameter(new Parameter(name, stored, Enum.TryParse(name, out BuiltInParameter builtIn) ? builtIn : BuiltInParameter.INVALID));
                }

                foreach (var (schema, fields) in node["storage"]?.AsObject() ?? new JsonObject())
                    element.Entities[Guid.Parse(schema)] = new ExtensibleStorage.Entity(Guid.Parse(schema), fields.AsObject());

                if (node["location"] is JsonArray location)
                {
                    element.Location = location[0] is JsonArray
                        ? new LocationCurve(Line.CreateBound(Point(location[0]), Point(location[1])))
                        : new LocationPoint(Point(location));
                }

                document.AddElement(element, (long?)node["id"] ?? 0);
                Sources.AddOrUpdate(element, node.AsObject());
                if (node["solid"] is JsonObject solid)
                {
                    var outline = solid["outline"].AsArray().Select(Point).ToList();
                    element.AddGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new System.Collections.Generic.List<CurveLoop> { CurveLoop.Create(
                        outline.Select((p, i) => (Curve)Line.CreateBound(p, outline[(i + 1) % outline.Count])).ToList()) }, XYZ.BasisZ, (double)solid["height"]));
                }
            }
            foreach (var (guid, schema) in model["schemas"]?.AsObject() ?? new JsonObject())
                ExtensibleStorage.Schema.Read(Guid.Parse(guid), schema.AsObject());
            foreach (var (name, repo) in model["storage"]?.AsObject() ?? new JsonObject())
                GenericRepoLocalStorage.GetGenericRepoLocalStorage(document).SetRepoData(name, repo.AsObject().ToDictionary(e => e.Key, e => (string)e.Value));

            return document;
        }

        internal static void Write(Document document, string path)
        {
            var elements = new JsonArray();
            foreach (Element e in document.Elements)
            {
                var parameters = new JsonObject();
                foreach (Parameter p in e.GetOrderedParameters())
                {
                    parameters[p.Definition.Name] = p.StorageType switch
                    {
                        StorageType.Integer => p.AsInteger(),
                        StorageType.Double => p.AsDouble(),
                        StorageType.ElementId => new JsonObject { ["id"] = p.AsElementId().Value },
                        _ => p.AsString()
                    };
                }

                JsonArray Point(XYZ p) => new JsonArray(p.X, p.Y, p.Z);
                JsonArray Ends(Curve c) => new JsonArray(Point(c.GetEndPoint(0)), Point(c.GetEndPoint(1)));
                JsonObject node = Sources.TryGetValue(e, out JsonObject source) ? (JsonObject)source.DeepClone() : new JsonObject();
                node["id"] = e.Id.Value;
                node["class"] = e.GetType().FullName.Substring("Autodesk.Revit.DB.".Length);
                node["category"] = e.Category?.Name;
                node["name"] = e.Name;
                node["typeId"] = e.GetTypeId().Value;
                node["levelId"] = e.LevelId == ElementId.InvalidElementId ? null : e.LevelId.Value;
                node["parameters"] = parameters;
                node["location"] = e.Location switch
                {
                    LocationPoint point => Point(point.Point),
                    LocationCurve curve => Ends(curve.Curve),
                    _ => null
                };
                node["storage"] = e.Entities.Count == 0 ? null : new JsonObject(e.Entities.Select(p => new KeyValuePair<string, JsonNode>(p.Key.ToString(), p.Value.ToJson())));
                if (node["properties"] is JsonObject properties)
                    node["properties"] = new JsonObject(properties.Select(p => e.GetType().GetProperty(p.Key)).Select(p => new KeyValuePair<string, JsonNode>(p.Name,
                        p.PropertyType.IsEnum ? JsonValue.Create(p.GetValue(e).ToString()) : JsonSerializer.SerializeToNode(p.GetValue(e), p.PropertyType))).ToList());
                if (e is Structure.Rebar rebar)
                    node["rebar"] = new JsonObject
                    {
                        ["curves"] = new JsonArray(rebar.m_state.Curves.Select(c => (JsonNode)Ends(c)).ToArray()),
                        ["direction"] = Point(rebar.m_state.Direction), ["layout"] = rebar.m_state.Layout.ToString(),
                        ["spacings"] = new JsonArray(rebar.m_state.Spacings.Select(d => (JsonNode)d).ToArray()), ["shapeId"] = rebar.GetShapeId() == ElementId.InvalidElementId ? null : rebar.GetShapeId().Value,
                        ["splices"] = rebar.m_state.Splices.All(s => s == null) ? null : new JsonArray(rebar.m_state.Splices.Select(s => s == null ? null : (JsonNode)new JsonObject
                        {
                            ["connectedId"] = s.ConnectedRebarId.Value, ["spliceTypeId"] = s.SpliceTypeId.Value, ["position"] = s.SplicePosition.ToString(), ["parallel"] = s.SpliceDirParallelToDistribPath
                        }).ToArray())
                    };
                if (e is ExternalDataHandleType { Data: ExternalDataType data })
                    node["externalData"] = new JsonObject
                    {
                        ["serverId"] = data.ServerId.ToString(), ["dataSource"] = data.DataSource,
                        ["properties"] = new JsonObject(data.GetPropertiesInformation().Select(p => new KeyValuePair<string, JsonNode>(p.Key, p.Value)))
                    };
                elements.Add(node);
            }

            JsonObject model = Sources.TryGetValue(document, out JsonObject read) ? (JsonObject)read.DeepClone() : new JsonObject();
            model["title"] = document.Title;
            model["elements"] = elements;
            model["siteLocation"] = new JsonObject { ["latitude"] = document.SiteLocation.Latitude * 180 / Math.PI, ["longitude"] = document.SiteLocation.Longitude * 180 / Math.PI };
            var schemas = new JsonObject();
            void AddSchema(Guid guid)
            {
                if (schemas.ContainsKey(guid.ToString()) || ExtensibleStorage.Schema.Lookup(guid) is not ExtensibleStorage.Schema schema) return;
                schemas[guid.ToString()] = schema.ToJson();
                foreach (ExtensibleStorage.Field field in schema.ListFields().Where(f => f.SubSchemaGUID != Guid.Empty)) AddSchema(field.SubSchemaGUID);
            }
            foreach (Guid guid in document.Elements.SelectMany(e => e.Entities.Keys)) AddSchema(guid);
            model["schemas"] = schemas.Count > 0 ? schemas : null;
            model["storage"] = GenericRepoLocalStorage.GetGenericRepoLocalStorage(document) is GenericRepoLocalStorage storage && storage.GetRepoNames().Count > 0
                ? new JsonObject(storage.GetRepoNames().Select(n => new KeyValuePair<string, JsonNode>(n,
                    new JsonObject(storage.GetRepoData(n).Select(e => new KeyValuePair<string, JsonNode>(e.Key, e.Value))))))
                : null;
            if (document.CloudModelPath is ModelPath cloud)
                model["cloud"] = new JsonObject
                {
                    ["region"] = cloud.Region, ["projectGuid"] = cloud.GetProjectGUID().ToString(), ["modelGuid"] = cloud.GetModelGUID().ToString(),
                    ["hubId"] = document.HubId, ["projectId"] = document.ProjectId, ["urn"] = document.CloudModelUrn, ["version"] = document.m_centralVersion
                };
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

            File.WriteAllText(path, model.ToJsonString(Options));
        }
    }
}

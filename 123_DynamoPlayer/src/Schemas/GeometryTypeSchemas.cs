/*
 * Maps Dynamo .NET type names and wire-format TypeId strings to Draft 2020-12 JSON Schemas built
 * with the Json.Schema builder API. A caller turns a type name into a TypeId with
 * GetTypeIdForDotNetType. GetJsonSchemaForTypeId then finds that TypeId's factory, runs it once
 * and keeps the result in a concurrent cache shared by all threads. Structured factories copy
 * shared sub-schemas from defRegistry into their own $defs through SharedDefs and point at them
 * with Ref, so every $ref resolves inside the same schema document. GetSchemaResource builds every
 * registered schema and bundles them with guidance text, examples and the name map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Json.Schema;
using static Json.Schema.JsonSchemaBuilderExtensions;

namespace DynamoPlayer.Schemas
{
    /// <summary>
    /// JSON Schema registry for Dynamo geometry and simple types, keyed by
    /// autodesk.* or dynamo.* TypeIds. The Dynamo runtime emits JSON with a
    /// "$typeid" discriminator field; LLMs and API consumers can look up
    /// the corresponding schema here to construct valid inputs.
    /// Schemas are built on demand the first time they are requested.
    /// </summary>
    public static class GeometryTypeSchemas
    {
        // --- .NET type name → typeid fallback (for DesignScript/OSDK paths) ---
        private static readonly Dictionary<string, string> dotNetTypeToTypeId =
            new(StringComparer.OrdinalIgnoreCase)
            {
                // Primitives
                ["Point"] = "autodesk.math:point3d-1.0.0",
                ["Vector"] = "autodesk.math:vector3d-1.0.0",
                ["CoordinateSystem"] = "autodesk.math:matrix44d-1.0.0",
                ["UV"] = "autodesk.math:uv-1.0.0",
                ["BoundingBox"] = "autodesk.geometry:boundingbox3d-1.0.0",
                ["Plane"] = "autodesk.geometry.surface:plane-1.0.0",
                ["Mesh"] = "dynamo.geometry:mesh-1.0.0",
                // Curves
                ["Curve"] = "dynamo.geometry:sab-1.0.0",
                ["Line"] = "autodesk.geometry.curve:line-1.0.0",
                ["Arc"] = "autodesk.geometry.curve:circle-1.0.0",
                ["Circle"] = "autodesk.geometry.curve:circle-1.0.0",
                ["Ellipse"] = "autodesk.geometry.curve:ellipse-1.0.0",
                ["EllipseArc"] = "autodesk.geometry.curve:ellipse-1.0.0",
                ["Helix"] = "dynamo.geometry:sab-1.0.0",
                ["NurbsCurve"] = "autodesk.geometry.curve:bcurve-1.0.0",
                ["PolyCurve"] = "autodesk.geometry.curve:compositecurve-1.0.0",
                ["Polygon"] = "autodesk.geometry.curve:polyline-1.0.0",
                ["Rectangle"] = "dynamo.geometry:rectangle-1.0.0",
                // Surfaces
                ["Surface"] = "dynamo.geometry:sab-1.0.0",
                ["NurbsSurface"] = "autodesk.geometry.curve:bsurface-1.0.0",
                ["PolySurface"] = "dynamo.geometry:sab-1.0.0",
                // Solids
                ["Solid"] = "dynamo.geometry:sab-1.0.0",
                ["Cuboid"] = "dynamo.geometry:cuboid-1.0.0",
                ["Cone"] = "dynamo.geometry:cone-1.0.0",
                ["Cylinder"] = "autodesk.geometry.surface:cylinder-2.0.0",
                ["Sphere"] = "autodesk.geometry.surface:sphere-1.0.0",
                // Other geometry
                ["Color"] = "dynamo.graphics:color-1.0.0",
                ["Image"] = "dynamo.graphics:png-1.0.0",
                ["Location"] = "dynamo.data:location-1.0.0",
                ["Boolean"] = "Bool",
                ["Number"] = "Float64",
                ["Integer"] = "Int64",
            };

        // --- Cache: TypeId → built schema ---
        private static readonly ConcurrentDictionary<string, JsonSchema> builtSchemas = new();

        // --- TypeId → factory that builds the schema on demand ---
        private static readonly Dictionary<string, Func<JsonSchema>> typeSchemas = new()
        {
            // Primitive scalars (Dynamo's literal node types and their core discriminators)
            ["String"] = () => new JsonSchemaBuilder().Type(SchemaValueType.String).Build(),
            ["Bool"] = () => new JsonSchemaBuilder().Type(SchemaValueType.Boolean).Build(),
            ["Float64"] = () => new JsonSchemaBuilder().Type(SchemaValueType.Number).Build(),
            ["Int32"] = () => new JsonSchemaBuilder().Type(SchemaValueType.Integer).Build(),
            ["Int64"] = () => new JsonSchemaBuilder().Type(SchemaValueType.Integer).Build(),
            ["DateTime"] = () => new JsonSchemaBuilder().Type(SchemaValueType.String)
                                    .Format("date-time").Build(),
            ["TimeSpan"] = () => new JsonSchemaBuilder().Type(SchemaValueType.String)
                                    .Pattern(@"^\d+:\d{2}:\d{2}$").Build(),

            // Math types
            ["autodesk.math:point3d-1.0.0"] = Point3dSchema,
            ["autodesk.math:vector3d-1.0.0"] = Vector3dSchema,
            ["autodesk.math:uv-1.0.0"] = UVSchema,

            // Graphics & data
            ["dynamo.graphics:color-1.0.0"] = ColorSchema,
            ["dynamo.data:location-1.0.0"] = LocationSchema,

            // Geometry types
            ["autodesk.geometry.curve:line-1.0.0"] = LineSchema,
            ["autodesk.geometry.curve:circle-1.0.0"] = CircleSchema,
            ["autodesk.geometry.curve:ellipse-1.0.0"] = EllipseSchema,
            ["dynamo.geometry:rectangle-1.0.0"] = RectangleSchema,
            ["autodesk.geometry.surface:plane-1.0.0"] = PlaneSchema,
            ["autodesk.geometry:boundingbox3d-1.0.0"] = BoundingBoxSchema,
            ["autodesk.math:matrix44d-1.0.0"] = CoordinateSystemSchema,
            ["dynamo.geometry:cuboid-1.0.0"] = CuboidSchema,
            ["autodesk.geometry.curve:bcurve-1.0.0"] = NurbsCurveSchema,
            ["autodesk.geometry.curve:compositecurve-1.0.0"] = PolyCurveSchema,
            ["autodesk.geometry.curve:polyline-1.0.0"] = PolygonSchema,
            ["dynamo.geometry:mesh-1.0.0"] = MeshSchema,
            ["autodesk.geometry.curve:bsurface-1.0.0"] = NurbsSurfaceSchema,
            ["dynamo.geometry:cone-1.0.0"] = ConeSchema,
            ["autodesk.geometry.surface:cylinder-2.0.0"] = CylinderSchema,
            ["autodesk.geometry.surface:sphere-1.0.0"] = SphereSchema,
            ["dynamo.geometry:solid-1.0.0"] = () => OpaqueGeometrySchema("dynamo.geometry:solid-1.0.0", "Solid", "A generic solid body (SAB-encoded). Concrete solids like Cone, Cylinder, Sphere use solid-1.0.0 as the outer wrapper with a typed 'surface' object inside."),

            // SAB-encoded types (types without a structured JSON representation)
            ["dynamo.geometry:sab-1.0.0"] = SabEncodedSchema,

            // TSM-encoded types
            ["dynamo.geometry:tsm-1.0.0"] = () => OpaqueGeometrySchema("dynamo.geometry:tsm-1.0.0", "TSM Geometry", "TSM-encoded tessellated surface model geometry blob."),

            // Graphics types
            ["dynamo.graphics:png-1.0.0"] = PngImageSchema,
        };

        // --- $schema dialect ---
        private const string schemaUri = "https://json-schema.org/draft/2020-12/schema";

        // --- Reusable definitions: $defs registry ---
        // Keyed by the name that appears in $defs and is referenced via
        // {"$ref":"#/$defs/<name>"}. Add new shared sub-schemas here to
        // avoid repeating identical property definitions across types.
        private static readonly Dictionary<string, Func<JsonSchemaBuilder>> defRegistry = new()
        {
            ["point3d"] = () => new JsonSchemaBuilder()
                .Type(SchemaValueType.Object)
                .Description("A 3D position (x, y, z)")
                .Required("x", "y", "z")
                .Properties(
                    ("x", Number()),
                    ("y", Number()),
                    ("z", Number())),

            ["vector3d"] = () => new JsonSchemaBuilder()
                .Type(SchemaValueType.Object)
                .Description("A 3D direction/magnitude vector (x, y, z)")
                .Required("x", "y", "z")
                .Properties(
                    ("x", Number()),
                    ("y", Number()),
                    ("z", Number())),

            ["range"] = () => new JsonSchemaBuilder()
                .Type(SchemaValueType.Object)
                .Description("A parameter range with low/high bounds and extent type (Finite or Infinite)")
                .Required("high", "low", "type")
                .Properties(
                    ("high", Number()),
                    ("low", Number()),
                    ("type", new JsonSchemaBuilder()
                        .Type(SchemaValueType.String)
                        .Enum(JsonNode.Parse("\"Finite\""),
                              JsonNode.Parse("\"Infinite\"")))),

            // Curve building blocks (composed by PolyCurveSchema's 'curves' enum)
            ["lineCurve"] = () => new JsonSchemaBuilder()
                .Type(SchemaValueType.Object)
                .Description("A line segment: position (start) + direction (whose magnitude = length)")
                .Required("range", "position", "direction", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:line-1.0.0")),
                    ("range", Ref("range")),
                    ("position", Ref("point3d")),
                    ("direction", Ref("vector3d"))),

            ["circleCurve"] = () => new JsonSchemaBuilder()
                .Type(SchemaValueType.Object)
                .Description("A circle or arc: center, normal, radius vector (magnitude = radius value)")
                .Required("range", "center", "normal", "radius", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:circle-1.0.0")),
                    ("range", Ref("range")),
                    ("center", Ref("point3d")),
                    ("normal", Ref("vector3d")),
                    ("radius", Ref("vector3d"))),

            ["ellipseCurve"] = () => new JsonSchemaBuilder()
                .Type(SchemaValueType.Object)
                .Description("An ellipse or ellipse arc: center, normal, majorRadius vector, radiusRatio")
                .Required("range", "center", "normal", "majorRadius", "radiusRatio", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:ellipse-1.0.0")),
                    ("range", Ref("range")),
                    ("center", Ref("point3d")),
                    ("normal", Ref("vector3d")),
                    ("majorRadius", Ref("vector3d")),
                    ("radiusRatio", Number("semiMinor / semiMajor (0 < ratio <= 1)"))),

            ["nurbsCurve"] = () => new JsonSchemaBuilder()
                .Type(SchemaValueType.Object)
                .Description("A NURBS curve: degree, knots, flat xyz controlPoints, weights")
                .Required("range", "degree", "knots", "controlPoints", "weights", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:bcurve-1.0.0")),
                    ("range", Ref("range")),
                    ("degree", IntegerType()),
                    ("knots", ArrayOf(SchemaValueType.Number, "Knot vector. Length = numControlPoints + degree + 1")),
                    ("controlPoints", ArrayOf(SchemaValueType.Number, "Flat array [x0,y0,z0, x1,y1,z1, ...]")),
                    ("weights", ArrayOf(SchemaValueType.Number, "Weight per control point. All 1.0 for non-rational."))),
        };

        // --- Scalar helpers ---

        /// <summary>
        /// Build options for the Draft 2020-12 dialect with a fresh schema
        /// registry per build.
        /// </summary>
        private static BuildOptions CreateSchemaBuildOptions() => new()
        {
            Dialect = Dialect.Draft202012,
            SchemaRegistry = new SchemaRegistry(),
        };

        /// <summary>
        /// Because a static constructor is declared, the runtime runs this body after the field
        /// initializers and before any static member is first used. The initializers only store
        /// lambdas and method groups and build no schema, so the default dialect is already in
        /// place when the first factory runs. Each factory also passes Draft 2020-12 explicitly
        /// through CreateSchemaBuildOptions. Dialect.Default is a library-level static, so the
        /// setting applies to every other schema use in the same process as well.
        /// </summary>
        static GeometryTypeSchemas()
        {
            // Make Draft 2020-12 the library-wide default dialect.
            Dialect.Default = Dialect.Draft202012;
        }

        /// <summary>
        /// Each helper below returns a new builder on every call, so no two properties or schemas
        /// hold the same builder instance. Adding a Description or bounds to one property therefore
        /// never alters another property that was built from the same helper.
        /// </summary>
        private static JsonSchemaBuilder Number() =>
            new JsonSchemaBuilder().Type(SchemaValueType.Number);

        /// <summary>
        /// Only a description is added and no minimum or maximum is set. Text such as the ellipse's
        /// '0 &lt; ratio &lt;= 1' is guidance for readers and is not checked during validation; any
        /// JSON number passes.
        /// </summary>
        private static JsonSchemaBuilder Number(string description) =>
            Number().Description(description);

        /// <summary>
        /// Produces {"type":"integer"}. Under Draft 2020-12 a number with a zero fractional part,
        /// such as 3.0, also counts as an integer, while 3.5 does not.
        /// </summary>
        private static JsonSchemaBuilder IntegerType() =>
            new JsonSchemaBuilder().Type(SchemaValueType.Integer);

        /// <summary>
        /// A plain string type with no format or pattern. It is used for Location's Name and,
        /// through the overload below, for the base64 payloads of SAB and PNG values, so their
        /// encoding is never checked by the schema.
        /// </summary>
        private static JsonSchemaBuilder StringType() =>
            new JsonSchemaBuilder().Type(SchemaValueType.String);

        /// <summary>
        /// Used where a reader needs to know what the string holds, as in the 'sab' and 'Png'
        /// properties. The description is informational only and adds no constraint.
        /// </summary>
        private static JsonSchemaBuilder StringType(string description) =>
            StringType().Description(description);

        /// <summary>
        /// Emits only a const keyword with no type, which is enough because const fixes both type
        /// and value. A $typeid declared this way accepts exactly that one string. As a result, a
        /// point object carrying the vector TypeId fails the point schema, even though the two
        /// share identical x, y and z properties.
        /// </summary>
        private static JsonSchemaBuilder ConstString(string value) =>
            new JsonSchemaBuilder().Const(value);

        /// <summary>
        /// Minimum and maximum are inclusive in JSON Schema. IntRange(0, 255) accepts 0 and 255 and
        /// rejects -1 and 256; because the type is integer, it also rejects 12.5.
        /// </summary>
        private static JsonSchemaBuilder IntRange(int min, int max) =>
            IntegerType().Minimum(min).Maximum(max);

        // For arrays of simple items, build {"type":"array","items":{"type":<item>}}.
        private static JsonSchemaBuilder ArrayOf(SchemaValueType item) =>
            new JsonSchemaBuilder()
                .Type(SchemaValueType.Array)
                .Items(new JsonSchemaBuilder().Type(item));

        /// <summary>
        /// Adds a description to the unbounded array from ArrayOf(item). No minItems, maxItems or
        /// length relation is applied, so length rules stated in descriptions, such as the NURBS
        /// knot count, are text only. The item type is still enforced:
        /// ArrayOf(SchemaValueType.Integer) rejects [0, 1, 2.5].
        /// </summary>
        private static JsonSchemaBuilder ArrayOf(SchemaValueType item, string description) =>
            ArrayOf(item).Description(description);

        /// <summary>
        /// Builds a sub-schema that delegates to a named $defs entry via JSON
        /// Pointer reference (#/$defs/&lt;name&gt;). Use inside a type's
        /// $defs block to avoid repeating the same property definitions.
        /// </summary>
        private static JsonSchemaBuilder Ref(string defName) =>
            new JsonSchemaBuilder().Ref("#/$defs/" + defName);

        /// <summary>
        /// Converts a list of registry keys into a ValueTuple[] suitable for
        /// the Defs(...) call on JsonSchemaBuilder.
        /// </summary>
        private static (string name, JsonSchemaBuilder builder)[] SharedDefs(
            params string[] names)
        {
            // The output has one slot per requested name, in the caller's order. Each slot
            // receives a sub-schema freshly built by its factory, so schemas never share a builder
            // instance. An empty call yields an empty array, and Defs then adds no entries.
            var result = new (string, JsonSchemaBuilder)[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Lookup uses the dictionary's default case-sensitive ordinal comparer, so
                // 'Point3d' does not match 'point3d'. An unknown name throws instead of leaving a
                // default tuple in the slot. The throw happens while the owning type's factory
                // runs, so it surfaces from GetJsonSchemaForTypeId or GetSchemaResource the first
                // time that type is requested, and nothing is cached for it.
                if (defRegistry.TryGetValue(names[i], out var factory))
                    result[i] = (names[i], factory());
                else
                    throw new InvalidOperationException(
                        $"Unknown shared def '{names[i]}'. Add it to defRegistry or fix the caller.");
            }
            // The names must cover every Ref target used in the calling schema, or a $ref would
            // point at a missing $defs entry. For example, LineSchema refs range, point3d and
            // vector3d and requests exactly those three.
            return result;
        }

        // --- Schema factories ---

        private static JsonSchema Point3dSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.math:point3d-1.0.0")
                .Title("Point")
                .Description("A 3D point in Cartesian space")
                .Type(SchemaValueType.Object)
                .Required("x", "y", "z", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.math:point3d-1.0.0")),
                    ("x", Number()),
                    ("y", Number()),
                    ("z", Number()))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Has the same wire shape as the point schema; only the const $typeid tells the two apart.
        /// Because additionalProperties is false, an object that adds a 'length' key fails
        /// validation.
        /// </summary>
        private static JsonSchema Vector3dSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.math:vector3d-1.0.0")
                .Title("Vector")
                .Description("A 3D vector (direction/magnitude). Wire format has x, y, z only — no length property.")
                .Type(SchemaValueType.Object)
                .Required("x", "y", "z", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.math:vector3d-1.0.0")),
                    ("x", Number()),
                    ("y", Number()),
                    ("z", Number()))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// The one structured type here with no $typeid in required or properties. Since
        /// additionalProperties is false and $typeid is not declared, an object such as
        /// {"U":0.5,"V":1,"$typeid":"..."} is rejected. Keys are case-sensitive, so lowercase u and
        /// v fail twice over: U and V are missing, and u and v count as extra keys.
        /// </summary>
        private static JsonSchema UVSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.math:uv-1.0.0")
                .Title("UV")
                .Description("A 2D parameter-space point. Wire format uses uppercase U/V keys and has NO $typeid field. Limitation: Data.ParseJSON cannot deserialize UV — use a UV.ByCoordinates node instead when UV inputs are needed.")
                .Type(SchemaValueType.Object)
                .Required("U", "V")
                .Properties(
                    ("U", Number()),
                    ("V", Number()))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Each channel is an inclusive 0-255 integer via IntRange, and all four channels plus
        /// $typeid are required. So {"Alpha":255,"Red":0,"Green":128,"Blue":64} with the color
        /// TypeId passes. A Red of 256 or 12.5 fails, as does an object missing Alpha.
        /// </summary>
        private static JsonSchema ColorSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.graphics:color-1.0.0")
                .Title("Color")
                .Description("An ARGB color. Alpha, Red, Green, Blue each 0-255.")
                .Type(SchemaValueType.Object)
                .Required("Alpha", "Red", "Green", "Blue", "$typeid")
                .Properties(
                    ("$typeid", ConstString("dynamo.graphics:color-1.0.0")),
                    ("Alpha", IntRange(0, 255)),
                    ("Red", IntRange(0, 255)),
                    ("Green", IntRange(0, 255)),
                    ("Blue", IntRange(0, 255)))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Latitude and Longitude are plain numbers without bounds, so a latitude of 95 still
        /// validates. Name must be present and be a string. The capitalised keys must match
        /// exactly, because lowercase variants would be extra properties.
        /// </summary>
        private static JsonSchema LocationSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.data:location-1.0.0")
                .Title("Location")
                .Description("A geographic location (latitude, longitude, name).")
                .Type(SchemaValueType.Object)
                .Required("Latitude", "Longitude", "Name", "$typeid")
                .Properties(
                    ("$typeid", ConstString("dynamo.data:location-1.0.0")),
                    ("Latitude", Number()),
                    ("Longitude", Number()),
                    ("Name", StringType()))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Ref targets resolve against the $defs that SharedDefs places in this same schema. The
        /// nested definitions neither set additionalProperties nor require $typeid, so position and
        /// direction are bare {x, y, z} objects that may hold extra keys; only the top level is
        /// closed. In the bundled example, position (3, 7, 2) plus direction (0, 3, 0) ends at (3,
        /// 10, 2), a segment of length 3.
        /// </summary>
        private static JsonSchema LineSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.curve:line-1.0.0")
                .Title("Line")
                .Description("A line segment: position (start) + direction (whose magnitude = length)")
                .Type(SchemaValueType.Object)
                .Required("range", "position", "direction", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:line-1.0.0")),
                    ("range", Ref("range")),
                    ("position", Ref("point3d")),
                    ("direction", Ref("vector3d")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Both Arc and Circle map to this TypeId, so they share one cached schema. The radius is a
        /// vector whose magnitude is the radius value: (0, 2, 0) encodes radius 2. The 0 to 2π
        /// full-circle range appears only in the text. The range definition checks just numeric
        /// high and low and a type of Finite or Infinite.
        /// </summary>
        private static JsonSchema CircleSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.curve:circle-1.0.0")
                .Title("Circle / Arc")
                .Description("A circle or arc: center, normal, radius vector (magnitude = radius value). For a full circle, range is [0, 2π]. For an arc, range is a subset.")
                .Type(SchemaValueType.Object)
                .Required("range", "center", "normal", "radius", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:circle-1.0.0")),
                    ("range", Ref("range")),
                    ("center", Ref("point3d")),
                    ("normal", Ref("vector3d")),
                    ("radius", Ref("vector3d")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Ellipse and EllipseArc both map to this TypeId. A majorRadius of (4, 0, 0) with a
        /// radiusRatio of 0.5 gives a semi-major axis of 4 and a semi-minor axis of 2. A ratio of
        /// 1.5 or 0 would still validate, because the bound lives only in the property description.
        /// </summary>
        private static JsonSchema EllipseSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.curve:ellipse-1.0.0")
                .Title("Ellipse / EllipseArc")
                .Description("An ellipse or ellipse arc: center, normal, majorRadius vector, radiusRatio. radiusRatio = semiMinor / semiMajor.")
                .Type(SchemaValueType.Object)
                .Required("range", "center", "normal", "majorRadius", "radiusRatio", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:ellipse-1.0.0")),
                    ("range", Ref("range")),
                    ("center", Ref("point3d")),
                    ("normal", Ref("vector3d")),
                    ("majorRadius", Ref("vector3d")),
                    ("radiusRatio", Number("semiMinor / semiMajor (0 < ratio <= 1)")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Worked sizes for a cubic curve with four control points: degree 3, controlPoints holds 4
        /// × 3 = 12 numbers, weights holds 4 entries and knots holds 4 + 3 + 1 = 8 entries. The
        /// schema checks only that each array holds numbers and that degree is an integer. These
        /// counts are stated in descriptions, not enforced.
        /// </summary>
        private static JsonSchema NurbsCurveSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.curve:bcurve-1.0.0")
                .Title("NurbsCurve")
                .Description("A NURBS (B-spline) curve defined by degree, knots, control points and weights.")
                .Type(SchemaValueType.Object)
                .Required("range", "degree", "knots", "controlPoints", "weights", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:bcurve-1.0.0")),
                    ("range", Ref("range")),
                    ("degree", IntegerType()),
                    ("knots", ArrayOf(SchemaValueType.Number, "Knot vector. Length = numControlPoints + degree + 1")),
                    ("controlPoints", ArrayOf(SchemaValueType.Number, "Flat array [x0,y0,z0, x1,y1,z1, ...]")),
                    ("weights", ArrayOf(SchemaValueType.Number, "Weight per control point. All 1.0 for non-rational.")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// minItems and maxItems of 4 pin 'points' to exactly four point3d objects, so three or
        /// five points fail. The counterclockwise order cannot be checked by the schema, and the
        /// nested points need no $typeid of their own.
        /// </summary>
        private static JsonSchema RectangleSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.geometry:rectangle-1.0.0")
                .Title("Rectangle")
                .Description("A rectangle defined by 4 corner points (counterclockwise). Wire format is an array of 4 points in the 'points' field.")
                .Type(SchemaValueType.Object)
                .Required("points", "$typeid")
                .Properties(
                    ("$typeid", ConstString("dynamo.geometry:rectangle-1.0.0")),
                    ("points", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Array)
                        .Items(Ref("point3d"))
                        .MinItems(4)
                        .MaxItems(4)))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// A plane has no parameter range, so only point3d and vector3d go into $defs. Nothing ties
        /// normal and xAxis together: perpendicularity and unit length are not checked.
        /// </summary>
        private static JsonSchema PlaneSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.surface:plane-1.0.0")
                .Title("Plane")
                .Description("An infinite plane defined by origin, normal, and xAxis.")
                .Type(SchemaValueType.Object)
                .Required("origin", "normal", "xAxis", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.surface:plane-1.0.0")),
                    ("origin", Ref("point3d")),
                    ("normal", Ref("vector3d")),
                    ("xAxis", Ref("vector3d")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Both corners reuse the point3d definition, and the schema never compares them. A box
        /// whose minPoint is larger than maxPoint on some axis therefore still validates.
        /// </summary>
        private static JsonSchema BoundingBoxSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry:boundingbox3d-1.0.0")
                .Title("BoundingBox")
                .Description("An axis-aligned bounding box defined by min and max corner points.")
                .Type(SchemaValueType.Object)
                .Required("minPoint", "maxPoint", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry:boundingbox3d-1.0.0")),
                    ("minPoint", Ref("point3d")),
                    ("maxPoint", Ref("point3d")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// No Ref is used, so no $defs block is attached. The array must hold exactly 16 numbers,
        /// so 15 or 17 fail. Going by the description, an identity frame moved to origin (5, 0, 0)
        /// is [1,0,0,0, 0,1,0,0, 0,0,1,0, 5,0,0,1], with 5, 0 and 0 at indices 12, 13 and 14.
        /// </summary>
        private static JsonSchema CoordinateSystemSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.math:matrix44d-1.0.0")
                .Title("CoordinateSystem")
                .Description("A 4x4 transformation matrix stored as a flat 16-element array (row-major). Elements [12,13,14] are translation (origin). Columns [0-2] are X, Y, Z axes.")
                .Type(SchemaValueType.Object)
                .Required("elements", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.math:matrix44d-1.0.0")),
                    ("elements", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Array)
                        .Items(Number())
                        .MinItems(16)
                        .MaxItems(16)
                        .Description("Row-major 4x4 matrix [m00..m03, m10..m13, m20..m23, m30..m33]")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Exactly eight point3d vertices are required. The schema does not check that they form a
        /// box. Unlike Cone, Cylinder and Sphere, Cuboid carries its own TypeId at the top level
        /// rather than inside a solid wrapper.
        /// </summary>
        private static JsonSchema CuboidSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.geometry:cuboid-1.0.0")
                .Title("Cuboid")
                .Description("A cuboid (box) defined by 8 corner vertices.")
                .Type(SchemaValueType.Object)
                .Required("vertices", "$typeid")
                .Properties(
                    ("$typeid", ConstString("dynamo.geometry:cuboid-1.0.0")),
                    ("vertices", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Array)
                        .Items(Ref("point3d"))
                        .MinItems(8)
                        .MaxItems(8)))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d"))
                .Build(CreateSchemaBuildOptions());

        // --- Curve/body schema factories ---

        private static JsonSchema PolygonSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.curve:polyline-1.0.0")
                .Title("Polygon")
                .Description("A closed polyline. 'points' is an array of vertices (first != last; closure is implicit).")
                .Type(SchemaValueType.Object)
                .Required("range", "points", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:polyline-1.0.0")),
                    ("range", Ref("range")),
                    ("points", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Array)
                        .Items(Ref("point3d"))
                        .MinItems(3)))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// vertices and faceIndices are required; normals is declared but optional. A single
        /// triangle is vertices [0,0,0, 1,0,0, 0,1,0], which is 3 vertices from 9 numbers, with
        /// faceIndices [0,1,2]. faceIndices must be integers, but neither index bounds nor lengths
        /// being multiples of three are checked. No Ref is used, so there is no $defs.
        /// </summary>
        private static JsonSchema MeshSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.geometry:mesh-1.0.0")
                .Title("Mesh")
                .Description("A triangle mesh. vertices is flat [x0,y0,z0, x1,y1,z1,...]. faceIndices is flat [v0,v1,v2, v0,v1,v2,...] (triangles only).")
                .Type(SchemaValueType.Object)
                .Required("vertices", "faceIndices", "$typeid")
                .Properties(
                    ("$typeid", ConstString("dynamo.geometry:mesh-1.0.0")),
                    ("vertices", ArrayOf(SchemaValueType.Number, "Flat array of vertex coordinates [x0,y0,z0, x1,y1,z1, ...]")),
                    ("normals", ArrayOf(SchemaValueType.Number, "Optional flat array of vertex normals")),
                    ("faceIndices", ArrayOf(SchemaValueType.Integer, "Flat array of triangle indices [vertexIndex0, vertexIndex1, vertexIndex2]")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// controlPoints is declared but left out of required, so a surface without it validates.
        /// uRange and vRange share the single range definition. As an example, a 4 by 3 control
        /// grid needs 12 weights, ordered with u varying fastest, and, when present, 36
        /// controlPoints numbers. The schema enforces neither count.
        /// </summary>
        private static JsonSchema NurbsSurfaceSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.curve:bsurface-1.0.0")
                .Title("NurbsSurface")
                .Description("A NURBS (B-spline) surface defined by degrees, knots, and weights in u and v directions. controlPoints, when present, is a flat xyz array like NurbsCurve.")
                .Type(SchemaValueType.Object)
                .Required("uRange", "vRange", "uDegree", "vDegree", "uKnots", "vKnots", "weights", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:bsurface-1.0.0")),
                    ("uRange", Ref("range")),
                    ("vRange", Ref("range")),
                    ("uDegree", IntegerType()),
                    ("vDegree", IntegerType()),
                    ("uKnots", ArrayOf(SchemaValueType.Number)),
                    ("vKnots", ArrayOf(SchemaValueType.Number)),
                    ("weights", ArrayOf(SchemaValueType.Number, "Row-major, u varies fastest. All 1.0 for non-rational.")),
                    ("controlPoints", ArrayOf(SchemaValueType.Number, "Flat array [x0,y0,z0, x1,y1,z1, ...]")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// PolyCurve sub-curves live at top level of the PolyCurve 'curves' array.
        /// Each element carries its own $typeid discriminator dispatching to one of
        /// line-1.0.0, circle-1.0.0, ellipse-1.0.0, or bcurve-1.0.0. We delegate to
        /// those shapes via sharedDef $refs to avoid duplicating the curve shape
        /// definitions.
        /// </summary>
        private static JsonSchema PolyCurveSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.curve:compositecurve-1.0.0")
                .Title("PolyCurve")
                .Description("A composite curve made of joined sub-curves. Each sub-curve in the 'curves' array has its own $typeid discriminator. Common sub-curve types: line, circle/arc, ellipse, NURBS.")
                .Type(SchemaValueType.Object)
                .Required("range", "curves", "$typeid")
                .Properties(
                    ("$typeid", ConstString("autodesk.geometry.curve:compositecurve-1.0.0")),
                    ("range", Ref("range")),
                    ("curves", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Array)
                        .Items(new JsonSchemaBuilder().OneOf(
                            Ref("lineCurve"),
                            Ref("circleCurve"),
                            Ref("ellipseCurve"),
                            Ref("nurbsCurve")))))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range",
                                 "lineCurve", "circleCurve", "ellipseCurve", "nurbsCurve"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Works on two levels. The outer object must carry the solid-1.0.0 TypeId and a 'surface'
        /// object, and the cone TypeId sits inside that surface. The schema returned for the cone
        /// TypeId therefore rejects an object whose top-level $typeid is the cone id. Both levels
        /// disallow extra keys, and the Refs inside surface still resolve to this schema's $defs.
        /// endRadius is a scalar, unlike the vector startRadius.
        /// </summary>
        private static JsonSchema ConeSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.geometry:cone-1.0.0")
                .Title("Cone")
                .Description("A cone wrapped in a solid envelope. startRadius is a directional vector (magnitude = radius). endRadius is a scalar (0 for a pointed cone).")
                .Type(SchemaValueType.Object)
                .Required("$typeid", "surface")
                .Properties(
                    ("$typeid", ConstString("dynamo.geometry:solid-1.0.0")),
                    ("surface", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Object)
                        .Required("$typeid", "center", "startRadius", "axis", "endRadius", "genCoordScale", "uRange", "vRange")
                        .Properties(
                            ("$typeid", ConstString("dynamo.geometry:cone-1.0.0")),
                            ("center", Ref("point3d")),
                            ("startRadius", Ref("vector3d")),
                            ("axis", Ref("vector3d")),
                            ("endRadius", Number("Scalar (0 for a pointed cone)")),
                            ("genCoordScale", Number()),
                            ("uRange", Ref("range")),
                            ("vRange", Ref("range")))
                        .AdditionalProperties(JsonSchemaBuilder.False)))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Uses the same solid wrapper as ConeSchema, with the cylinder-2.0.0 id inside and a
        /// single vector radius instead of start and end radii. A value shaped this way also passes
        /// the schema registered under the solid-1.0.0 TypeId. That schema only requires the outer
        /// $typeid and accepts any other keys.
        /// </summary>
        private static JsonSchema CylinderSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.surface:cylinder-2.0.0")
                .Title("Cylinder")
                .Description("A cylinder wrapped in a solid envelope. radius is a directional vector (magnitude = radius). genCoordScale controls the height.")
                .Type(SchemaValueType.Object)
                .Required("$typeid", "surface")
                .Properties(
                    ("$typeid", ConstString("dynamo.geometry:solid-1.0.0")),
                    ("surface", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Object)
                        .Required("$typeid", "center", "radius", "axis", "genCoordScale", "uRange", "vRange")
                        .Properties(
                            ("$typeid", ConstString("autodesk.geometry.surface:cylinder-2.0.0")),
                            ("center", Ref("point3d")),
                            ("radius", Ref("vector3d")),
                            ("axis", Ref("vector3d")),
                            ("genCoordScale", Number()),
                            ("uRange", Ref("range")),
                            ("vRange", Ref("range")))
                        .AdditionalProperties(JsonSchemaBuilder.False)))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range"))
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Uses the same wrapper again. The inner surface has no genCoordScale, and because
        /// additionalProperties is false, supplying one fails. Cone and Cylinder, by contrast,
        /// require it.
        /// </summary>
        private static JsonSchema SphereSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:autodesk.geometry.surface:sphere-1.0.0")
                .Title("Sphere")
                .Description("A sphere wrapped in a solid envelope. radius is a directional vector (magnitude = radius).")
                .Type(SchemaValueType.Object)
                .Required("$typeid", "surface")
                .Properties(
                    ("$typeid", ConstString("dynamo.geometry:solid-1.0.0")),
                    ("surface", new JsonSchemaBuilder()
                        .Type(SchemaValueType.Object)
                        .Required("$typeid", "center", "radius", "axis", "uRange", "vRange")
                        .Properties(
                            ("$typeid", ConstString("autodesk.geometry.surface:sphere-1.0.0")),
                            ("center", Ref("point3d")),
                            ("radius", Ref("vector3d")),
                            ("axis", Ref("vector3d")),
                            ("uRange", Ref("range")),
                            ("vRange", Ref("range")))
                        .AdditionalProperties(JsonSchemaBuilder.False)))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Defs(SharedDefs("point3d", "vector3d", "range"))
                .Build(CreateSchemaBuildOptions());

        // --- SAB-encoded and opaque types ---

        private static JsonSchema SabEncodedSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.geometry:sab-1.0.0")
                .Title("SAB Geometry")
                .Description("SAB-encoded (Spatial ACIS Binary) geometry blob. Used for types without a structured JSON representation: Helix, Curve, Solid, Surface, PolySurface. LLMs should pass these through as-is and not attempt to construct them.")
                .Type(SchemaValueType.Object)
                .Required("$typeid", "sab")
                .Properties(
                    ("$typeid", ConstString("dynamo.geometry:sab-1.0.0")),
                    ("sab", StringType("Base64-encoded ACIS binary geometry data")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// The id is built from "urn:dynamo:" plus the typeId, so every call with a distinct typeId
        /// yields a distinct $id. The title appears twice in the final description, once at the
        /// front of the fixed pass-through sentence. Only $typeid is required and constrained;
        /// payload fields such as a surface object or data blob are accepted as-is.
        /// </summary>
        private static JsonSchema OpaqueGeometrySchema(string typeId, string title, string description) =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:" + typeId)
                .Title(title)
                .Description($"{description} {title} is produced by Dynamo node operations and should be passed through as-is; do not attempt to hand-construct these objects.")
                .Type(SchemaValueType.Object)
                .Required("$typeid")
                .Properties(
                    ("$typeid", ConstString(typeId)))
                .AdditionalProperties(JsonSchemaBuilder.True)
                .Build(CreateSchemaBuildOptions());

        /// <summary>
        /// Reached from the .NET name Image. The 'Png' key is capitalised and must match exactly.
        /// Its content is only checked to be a string, so whether it is valid base64 is not tested.
        /// </summary>
        private static JsonSchema PngImageSchema() =>
            new JsonSchemaBuilder()
                .Schema(schemaUri)
                .Id("urn:dynamo:dynamo.graphics:png-1.0.0")
                .Title("PNG Image")
                .Description("A PNG image encoded as base64. Windows only. Produced by Dynamo image operations; LLMs should pass these through as-is.")
                .Type(SchemaValueType.Object)
                .Required("$typeid", "Png")
                .Properties(
                    ("$typeid", ConstString("dynamo.graphics:png-1.0.0")),
                    ("Png", StringType("Base64-encoded PNG image data")))
                .AdditionalProperties(JsonSchemaBuilder.False)
                .Build(CreateSchemaBuildOptions());

// --- Public API ---

        /// <summary>
        /// Returns the JSON Schema TypeId for a .NET Dynamo geometry type name, or null.
        /// </summary>
        public static string GetTypeIdForDotNetType(string dotNetTypeName)
        {
            // Null, empty and whitespace-only names return null before any lookup. Names are not
            // trimmed, so ' Point' with a leading space misses the map and also returns null.
            if (string.IsNullOrWhiteSpace(dotNetTypeName))
                return null;
            // The lookup ignores case (OrdinalIgnoreCase), so 'nurbscurve' yields the bcurve
            // TypeId. Several names share one TypeId: Arc and Circle both give the circle id, and
            // Curve, Helix, Surface, PolySurface and Solid all give the SAB id. The mapping
            // therefore cannot be reversed to a single name.
            if (!dotNetTypeToTypeId.TryGetValue(dotNetTypeName, out var typeId))
                return null;
            // Every value in the name map is a key of typeSchemas with the same casing, including
            // 'Bool', 'Float64' and 'Int64'. Any non-null result can therefore be passed to
            // GetJsonSchemaForTypeId and will find a factory.
            return typeId;
        }

        /// <summary>
        /// Look up a Dynamo geometry type schema by its TypeId.
        /// Builds and caches the schema on first access.
        /// </summary>
        public static JsonSchema GetJsonSchemaForTypeId(string typeId)
        {
            // A blank TypeId returns null, the same result as an unknown one, so callers cannot
            // tell the two cases apart from the return value.
            if (string.IsNullOrWhiteSpace(typeId))
                return null;
            // typeSchemas uses the default case-sensitive comparer, unlike the case-insensitive
            // name map. 'Bool' finds a factory, but 'bool' returns null.
            if (!typeSchemas.TryGetValue(typeId, out var factory))
                return null;
            // GetOrAdd builds and stores the schema on first request and returns the stored
            // instance afterwards, so Arc and Circle lookups share one object. If first calls
            // happen concurrently, the factory can run on more than one thread, but only one
            // result is kept and returned to every caller. If the factory throws, for instance
            // from SharedDefs, the exception propagates and nothing is cached, so the next call
            // tries again.
            return builtSchemas.GetOrAdd(typeId, _ => factory());
        }

        /// <summary>
        /// Bundle of all Dynamo geometry and simple type schemas as a SchemaResourceResult.
        /// Use $typeid field to identify type when constructing geometry or complex-type inputs.
        /// </summary>
        public static SchemaResourceResult GetSchemaResource()
        {
            // The dictionary is presized to the number of registered TypeIds. Each key goes
            // through GetJsonSchemaForTypeId, so this call also fills the cache and reuses any
            // schema that is already built.
            var schemas = new Dictionary<string, JsonSchema>(typeSchemas.Count);
            // Every key here is a non-blank string that has a factory, so none of these lookups
            // returns null. A factory that throws aborts the whole bundle.
            foreach (var id in typeSchemas.Keys)
                schemas[id] = GetJsonSchemaForTypeId(id);
            // Passes a summary string, a guidance string, example values, the built schemas and
            // the .NET name map. The example line starts at (3, 7, 2) with direction (0, 3, 0) and
            // range 0 to 3, so it ends at (3, 10, 2) with length 3. Its nested position and
            // direction omit $typeid, as the shared defs allow, while the top-level point example
            // includes one.
            return new SchemaResourceResult(
                "Dynamo type schemas for API consumers. Use the $typeid discriminator field to identify the type when constructing geometry or complex-type inputs. Primitive types (String, Bool, Float64, Int64, DateTime, TimeSpan) use simple JSON Schema types.",
                "Each geometry/complex value is a JSON object with a '$typeid' field that identifies the type, plus type-specific properties. Exception: UV has no $typeid and uses uppercase 'U'/'V' keys. Nested sub-objects (e.g. a point inside a line) use {x, y, z} without their own $typeid. Schemas use $ref/$defs for shared sub-schemas (point3d, vector3d, range) — point3d = position {x,y,z}, vector3d = direction/magnitude {x,y,z}, range = parameter bounds {high, low, type: Finite|Infinite}. Resolve $ref pointers against the $defs block within the same schema.",
                new Dictionary<string, object?>
                {
                    ["point"] = new Dictionary<string, object?>
                    {
                        ["x"] = 1.0, ["y"] = 2.0, ["z"] = 3.0,
                        ["$typeid"] = "autodesk.math:point3d-1.0.0",
                    },
                    ["line"] = new Dictionary<string, object?>
                    {
                        ["range"] = new Dictionary<string, object?>
                        {
                            ["high"] = 3.0, ["low"] = 0.0, ["type"] = "Finite",
                        },
                        ["position"] = new Dictionary<string, object?> { ["x"] = 3.0, ["y"] = 7.0, ["z"] = 2.0 },
                        ["direction"] = new Dictionary<string, object?> { ["x"] = 0.0, ["y"] = 3.0, ["z"] = 0.0 },
                        ["$typeid"] = "autodesk.geometry.curve:line-1.0.0",
                    },
                },
                schemas,
                dotNetTypeToTypeId);
        }

        /// <summary>
        /// Clears the schema cache, forcing schemas to be rebuilt on next access.
        /// Useful for testing or when registry changes must take effect.
        /// </summary>
        internal static void ResetCacheForTesting()
        {
            // Only the built schemas are dropped; the factory map and name map stay as they are.
            // The next lookup runs the factory again and returns a new instance, so schemas
            // obtained earlier are no longer the cached ones and will not be reference-equal to
            // later results.
            builtSchemas.Clear();
        }
    }
}

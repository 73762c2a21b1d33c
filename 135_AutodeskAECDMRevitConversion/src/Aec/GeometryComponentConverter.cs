/*
 * Turns Revit element geometry into subordinate geometry entities in batches, not one element at a
 * time. WriteToBatch passes the elements that pass CanConvert to a GeometrySerializer, which is
 * given a ResultsCache owned by this converter. For each serialized GeometryComponent, it adds a
 * subordinate entity, plus a BodyRepresentationComponent on the element that references that
 * entity. Finish reads the same cache to report undispatched symbols and how many entries the
 * cache holds.
 */
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.RevitConversion.Aec.Geometry;
using Autodesk.AECDM.RevitConversion.GeometryObject;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Revit.DB;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.DataTypes;
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.DataTypes.Aec.Geometry;
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Parameter;
using static Autodesk.AECDM.DataTypes.Unit.Length;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Document = Autodesk.Revit.DB.Document;
using Element = Autodesk.Revit.DB.Element;
using ElementId = Autodesk.Revit.DB.ElementId;
using IConverter = Autodesk.AECDM.RevitConversion.Interface.Converter;
using View = Autodesk.Revit.DB.View;
using GeometryObject = Autodesk.Revit.DB.GeometryObject;
using Parameter = Autodesk.AECDM.DataTypes.Parameter.Parameter;
using Reference = Autodesk.AECDM.DataTypes.Data.Reference;

namespace Autodesk.AECDM.RevitConversion.Aec;

/// <summary>
/// Handles the conversion of a Revit element's geometric data into AECDM BodyRepresentationComponent data.
/// Runs in three phases: (1) Revit API geometry extraction, (2) binary serialization via GeometrySerializer,
/// and (3) metadata assembly into a GeometryComponent referencing the serialized files.
/// </summary>
internal class GeometryComponentConverter : IConverter
{
    static public string TypeId { get; } = "autodesk.aec:component.geometry-2.0.0";

    /// <summary>
    /// This one cache instance is handed to every GeometrySerializer this converter creates, and
    /// Finish reads it again.
    /// </summary>
    private readonly ResultsCache _resultsCache;

    public GeometryComponentConverter(AECDM.RevitConversion.AECDMContext context) : base(TypeId, context)
    {
        Context.SetLengthConverter(new UnitConverter(AECDM.DataTypes.Unit.Length.Unit.Meters));
        _resultsCache = new ResultsCache(context);
    }

    public override void Finish()
    {
        // Undispatched symbols are logged as an error rather than thrown, so Finish still goes on
        // to report the cache count.
        var undispatchedSymbols = _resultsCache.GetUndispatchedSymbols();
        if (undispatchedSymbols.Any())
            Context.LogError("GeometryComponentConverter - undispatcehd symbols: [" + string.Join(",", undispatchedSymbols) + "]");
            
        Context.LogInfo($"SerializationResult cache has {_resultsCache.Count} entries.");
    }

    /// <summary>
    /// Returns true at the first geometry object that yields usable output: a solid with at least
    /// one face, a mesh with at least one triangle, or any instance, curve, point or polyline. Null
    /// entries, faceless solids, triangle-free meshes and unsupported types are skipped; the null
    /// and unsupported ones log a warning. The result is false when nothing qualifies or the
    /// element has no geometry.
    /// </summary>
    internal override bool CanConvertImpl(Autodesk.Revit.DB.Element element)
    {
        var geometry = Utility.GetGeometry(element);

        if (geometry is null)
            return false;

        //Solid, Mesh, GeometryInstance, Curve, Point, PolyLine

        foreach (var geometryObj in geometry)
        {
            if (geometryObj is null)
            {
                Context.LogWarning($"Element {element.Id} has a null GeometryObject.");
                continue;
            }

            if (geometryObj is Autodesk.Revit.DB.Solid solid)
            {
                if (solid.Faces.IsEmpty)
                    continue;

                return true;
            }
            else if (geometryObj is Autodesk.Revit.DB.GeometryInstance instance)
                return true;
            else if (geometryObj is Autodesk.Revit.DB.Mesh mesh)
            {
                if (mesh.NumTriangles == 0)
                    continue;

                return true;
            }
            else if (geometryObj is Autodesk.Revit.DB.Curve curve)
                return true;
            else if (geometryObj is Autodesk.Revit.DB.Point point)
                return true;
            else if (geometryObj is Autodesk.Revit.DB.PolyLine polyline)
                return true;
            else
                Context.LogWarning($"Element {element.Id} has a GeometryObject of unsupported type: {geometryObj.GetType().Name}.");
        }

        return false;
    }

    public override void WriteToBatch(IEnumerable<IElementProxy> sourceElements, IEntityBatchBuilder<IElementProxy> builder)
    {
        var serializer = new GeometrySerializer(sourceElements.Where(CanConvert), _resultsCache);
        foreach (var result in serializer.Serialize())
        {
            var proxy = result.Datum?.element;

            // Results whose extracted component is not a GeometryComponent produce no entity and
            // no log entry here.
            if (result.ExtractComponentForDispatch() is GeometryComponent component)
            {
                if (proxy is null)
                {
                    Context.LogError("GeometryComponentConverter.WriteToBatch: Serialized GeometryComponent has no associated element.");
                    continue;
                }

                // For an element whose id is 1234, both the alternate identifier and the entity
                // name become "1234-BodyGeometry".
                Dictionary<string, Parameter> altIdsParam = new()
                {
                    { "revitElementId", new AECDM.DataTypes.Revit.Parameter.RevitElementId(Context.IdentifierScope, $"{proxy.GetId()}-BodyGeometry") }
                };

                // The subordinate entity holds the geometry under this converter's TypeId. Its
                // identifier comes from GetUniqueGeometryElementIDFor with the Mixed format, the
                // same call used for the reference below.
                IEntity entity = new AECDM.DataTypes.Entities.SubOrdinateEntity(new Dictionary<string, ComplexSingleBase>
                {
                    { TypeId, component },
                    { "autodesk.aec:component.alternateIdentifiers-1.0.0", new AECDM.DataTypes.Aec.AlternateIdentifiersComponent(altIdsParam) }
                }, Context.GetUniqueGeometryElementIDFor(proxy.GetId(), Autodesk.AECDM.Revit.Conversion.Tools.Constants.Formats.Identifiers.Mixed), $"{proxy.GetId()}-BodyGeometry");
                builder.AddEntity(proxy, entity);

                // The "mixed" reference repeats the identifier given to the subordinate entity.
                // This is how the element's BodyRepresentationComponent points at the geometry
                // entity just added.
                Dictionary<string, Reference> geometryPiecesMap = new()
                {
                    { "mixed", new Reference(Context.GetUniqueGeometryElementIDFor(proxy.GetId(), Autodesk.AECDM.Revit.Conversion.Tools.Constants.Formats.Identifiers.Mixed)) }
                };
                builder.AddComponent(proxy, new BodyRepresentationComponent(geometryPiecesMap));
            }
        }
    }

    /// <summary>
    /// Per-element conversion is not supported; geometry leaves this converter only through
    /// WriteToBatch.
    /// </summary>
    internal override ComplexSingleBase ConvertImpl(Autodesk.Revit.DB.Element element)
    {
        throw new NotImplementedException("Use GeometryComponentConverter.WriteToBatch() instead.");
    }
}

/*
 * Collects geometry for a set of element proxies and serializes their solids and meshes in one
 * batch, attaching the binary results as pieces. Serialize makes a first pass with
 * PrepareToSerialize on each element. ResultsCache (TryPush/Pop) tracks results, and
 * GeometryInstances recurse into their symbol elements. Primitives are converted right away, while
 * solids and meshes are recorded in PieceRegistry and queued in _geometries. A second pass hands
 * the queue to GeometrySerializerImpl. ProcessBlobs then reads each blob's id and bytes through
 * non-public Blob members found by reflection in the static constructor, and each id is looked up
 * in PieceRegistry to find where its Piece belongs.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.RevitConversion.Utilities;

namespace Autodesk.AECDM.RevitConversion.GeometryObject;

internal sealed class GeometrySerializer : HasAECDMContext
{
    /// <summary>
    /// The geometries of the current batch being translated
    /// </summary>
    private readonly List<Autodesk.Revit.DB.GeometryObject> _geometries = new();

    #region Serialization Implementation
    /// <summary>
    /// Blob Accessor references so we can abstract away .NET 10 reflection barriers.
    /// </summary>
    private static GeometrySerializerImpl _impl;
    /// <summary>
    /// Handles used by ProcessBlobs to read a Blob's size, data pointer and id.
    /// </summary>
    private static MethodInfo _blobGetDataSize;
    private static MethodInfo _blobGetData;
    private static PropertyInfo _idProperty;

    private readonly ResultsCache _resultsCache;

    private IEnumerable<IElementProxy> Elements { get; }

    private PieceRegistry PieceRegistry { get; }

    /// <summary>
    /// If the Blob type or any of its members is missing, these throws make the type initializer
    /// fail, and no GeometrySerializer can be used.
    /// </summary>
    static GeometrySerializer()
    {
        var assembly    = typeof(Autodesk.Revit.DB.Element).Assembly;
        var blobType    = assembly?.GetType("Autodesk.Revit.DB.Blob");
        if (null == blobType)
            throw new ArgumentException("The assembly does not contain the expected type Autodesk.Revit.DB.Blob.");
        _blobGetDataSize    = blobType.GetMethod("GetBinaryDataSize", BindingFlags.Instance | BindingFlags.NonPublic)
                            ?? throw new ArgumentException("Blob type does not contain expected method(s).");
        _blobGetData        = blobType.GetMethod("GetBinaryData",     BindingFlags.Instance | BindingFlags.NonPublic)
                            ?? throw new ArgumentException("Blob type does not contain expected method(s).");
        _idProperty         = blobType.GetProperty("Id",              BindingFlags.Instance | BindingFlags.NonPublic)
                            ?? throw new ArgumentException("Blob type does not contain expected property.");

        _impl               = new GeometrySerializerImpl(assembly);
    }


    /// <summary>
    /// Stamped into each binary reference and used by ResolveUnit to pick units.
    /// </summary>
    private static int SerializerVersion => _impl.Version;

    /// <summary>
    /// Serializes geometry from elements potentially including multiple symbols.
    /// </summary>
    public GeometrySerializer(IEnumerable<IElementProxy> elements, ResultsCache resultsCache) : base (resultsCache.Context)
    {
        Elements                = elements;
        _resultsCache           = resultsCache;
        // The registry shares the serializer's context and maps blob ids back to the data and
        // piece name registered in the first pass.
        PieceRegistry           = new PieceRegistry(Context);
    }

    public IList<SerializationResult> Serialize()
    {
        IList<SerializationResult> results = new List<SerializationResult>();

        // Primary serialization pass
        foreach (IElementProxy elementProxy in Elements)
        {
            _resultsCache.BeforeFirstInstance();
            SerializationResult result = PrepareToSerialize(elementProxy);
            // Invalid elements are dropped without a message here, while a Dispatched status is
            // logged as an error. Both are left out of the results.
            if (SerializationStatus.Invalid == result.Status)
                continue; // Traversal should have log something appropriate
            else if (SerializationStatus.Dispatched == result.Status)
            {
                Context.LogError("GeometrySerializer - SymbolAlreadyDispatched " + Utility.DescribeElement(elementProxy));
                continue;
            }

            result.Datum?.UpdateProxy(elementProxy);
            results.Add(result);
        }
        // With no results there is nothing queued, so the batch pass is skipped.
        if (!results.Any())
            return results;

        // Secondary pass serializes blobs in a batch
        var element     = results.First().Datum!.GetRevitElement();
        var pieces      = SerializeImpl(element);

        // Assigning resulting blob pulls out into collector
        foreach (var pair in pieces)
        {
            var pieceInfo   = PieceRegistry.GetPieceInfo(pair.Key);
            SerializationData data = pieceInfo.dataSource;
            string pieceName    = pieceInfo.pieceName;
            var format      = pieceInfo.format;
            // The bytes are paired with a tag made of the element's VersionGuid and the serializer
            // version, separated by " | ".
            var binaryRef   = new DataTypes.Aec.Geometry.BinaryData(new(pair.Value, data.GetRevitElement().VersionGuid.ToString() + " | " + SerializerVersion.ToString()), format);
            var piece       = new DataTypes.Aec.Geometry.Piece(binaryRef, ResolveUnit(format), DataTypes.Geometry.Transform.Identity);

            data.Add(pieceName, piece);
        }

        return results;
    }

    private DataTypes.Unit.Length.Unit ResolveUnit(DataTypes.Data.BinaryFormat.Format format)
    {
        // Foot is the default. Version 1 uses millimeters for meshes and centimeters for
        // Parasolid. Each call also counts one success for its format.
        var resultUnit  = DataTypes.Unit.Length.Unit.Foot;
        if (DataTypes.Data.BinaryFormat.Format.Mesh == format)
        {
            if (1 == SerializerVersion)
                resultUnit = DataTypes.Unit.Length.Unit.Millimeter;

            Context.IncrementComponentSuccess("BodyRepresentation-GeometryMeshes");
        }
        else if (DataTypes.Data.BinaryFormat.Format.Parasolid == format)
        {
            if (1 == SerializerVersion)
                resultUnit = DataTypes.Unit.Length.Unit.Centimeter;

            Context.IncrementComponentSuccess("BodyRepresentation-GeometrySolids");
        }

        return resultUnit;
    }
    #endregion

    #region Serialization Internals
    private SerializationResult PrepareToSerialize(IElementProxy elementProxy)
    {
        // Any status other than Pending is returned as is, so the element is not walked again.
        if (_resultsCache.TryPush(elementProxy) is var preresult && preresult.Status != SerializationStatus.Pending)
            return preresult;

        // Recursively serialize the element, GeometryInstances may recurse
        PrepareToSerializeImpl(elementProxy, preresult);
        // Pop runs only after the walk, so recursive symbol calls made during it find this element
        // still pushed.
        _resultsCache.Pop(elementProxy, preresult);

        return preresult;
    }

    private SerializationResult PrepareToSerializeImpl(IElementProxy elementProxy, SerializationResult inProgress)
    {
        // Serialize the element itself
        var data            = new SerializationData(_resultsCache.Context, elementProxy);
        var revitElement    = data.GetRevitElement();
        inProgress.Invalidate(); //Say no until geoms add themselves
        // Elements in the category with value -2008122 return at once with the invalidated result
        // and no geometry.
        if (revitElement.Category is not null && -2_008_122 == (long)revitElement.Category.BuiltInCategory)
            return inProgress;
        var geom            = Utility.GetGeometry(revitElement);
        foreach (var obj in geom)
        {
            if (null == obj)
                continue;

            // 1. Geometry Instances
            if (obj is Autodesk.Revit.DB.GeometryInstance instance)
            {
                // A failure in one instance is logged, and the loop moves on to the element's
                // other geometry objects.
                try
                {
                    Context.IncrementComponentEncounter("BodyRepresentation-GeometryInstances");
                    var child = TryProcessSymbol(elementProxy, instance);
                    if (child.Status == SerializationStatus.Invalid)
                    {
                        Context.LogDebug($"Element {Utility.DescribeElement(revitElement)} has a GeometryInstance with an empty or invalid symbol: {instance.GetSymbolGeometryId()?.SymbolId}");
                        continue;
                    }
                    // The instance is stored together with its symbol's result, linking the two.
                    data.Add(obj.Id, instance, child);
                }
                catch (Exception ex)
                {
                    Context.LogError($"Failed to process GeometryInstance for element {Utility.DescribeElement(revitElement)}: {ex.Message}");
                }
            }
            // 2. Solids
            else if (obj is Autodesk.Revit.DB.Solid solid)
            {
                // Solids without faces are skipped and not counted.
                if (!solid.Faces.IsEmpty)
                {
                    Context.IncrementComponentEncounter("BodyRepresentation-GeometrySolids");
                    // The piece is registered before it is queued, so the blob id returned later
                    // can be resolved in Serialize.
                    PieceRegistry.RegisterPiece(data, obj);
                    Dispatch(obj);
                }
            }
            // 3. Meshes
            else if (obj is Autodesk.Revit.DB.Mesh mesh)
            {
                if (mesh.NumTriangles != 0)
                {
                    Context.IncrementComponentEncounter("BodyRepresentation-GeometryMeshes");
                    PieceRegistry.RegisterPiece(data, obj);
                    Dispatch(obj);
                }
            }
            // 4. Primitives
            else if (obj is Autodesk.Revit.DB.PolyLine || obj is Autodesk.Revit.DB.Curve || obj is Autodesk.Revit.DB.Point)
            {
                Context.IncrementComponentEncounter("BodyRepresentation-GeometryPrimitives");
                DataTypes.Geometry.Geometry? geometry;
                try
                {
                    // Primitives are converted now and stored directly; they take no part in the
                    // batch pass.
                    RevitConversion.Aec.Geometry.Conversion.To(Context.Convert(obj), out geometry);
                }
                catch (Exception ex)
                {
                    Context.LogError($"Failed to convert geometry primitive for element {Utility.DescribeElement(revitElement)}: {ex.Message}");
                    continue;
                }
                if (null == geometry)
                    Context.LogWarning($"Element {Utility.DescribeElement(revitElement)} has invalid or unsupported geometry primitive: {obj.GetType().Name}.");
                else
                    data.Add(obj.Id, new DataTypes.Aec.Geometry.Primitive(geometry));
            }
            else
            {
                Context.LogWarning($"Element {Utility.DescribeElement(revitElement)} has a GeometryObject of unsupported type: {obj.GetType().Name}.");
            }
        }

        return inProgress.SetData(data);
    }

    /// <summary>
    /// Resolved symbols must be attached to the appropriate element/instance for serialization.
    /// Must explicitly serialize each symbol.
    /// </summary>
    private SerializationResult TryProcessSymbol(IElementProxy instanceElement, Autodesk.Revit.DB.GeometryInstance instance)
    {
        // Without a symbol geometry id the lookup uses InvalidElementId, and an element that is
        // not found gives an Invalid result.
        var symbolId        = instance.GetSymbolGeometryId()?.SymbolId ?? Autodesk.Revit.DB.ElementId.InvalidElementId;
        var symbolProxy     = instanceElement.GetOtherElement(symbolId.Value);
        if (null == symbolProxy)
        {
            Context.LogError($"Element {Utility.DescribeElement(instanceElement)} has a GeometryInstance with a missing symbolProxy: {symbolId}");
            return SerializationResult.Invalid;
        }

        // Parse/Print the symbol geometry - A recursive call
        var result      = PrepareToSerialize(symbolProxy);
        // An invisible symbol is made visible again and a warning is logged, because the instance
        // shows it.
        if (result.Datum?.Invisible ?? false)
        {
            Context.LogWarning($"Element {Utility.DescribeElement(instanceElement)} has a GeometryInstance with an invisible symbol.");
            result.Datum.Invisible = false;
        }

        return result;
    }

    /// <summary>
    /// Checks again for empty solids and meshes, and returns true only when the object was added to
    /// the batch queue. Other types are never queued.
    /// </summary>
    private bool Dispatch(Autodesk.Revit.DB.GeometryObject obj)
    {
        if (obj is Autodesk.Revit.DB.Solid solid)
        {
            if (solid.Faces?.IsEmpty ?? true)
                return false;

            _geometries.Add(obj);
            return true;
        }
        else if (obj is Autodesk.Revit.DB.Mesh mesh)
        {
            if (mesh.NumTriangles < 1)
                return false;

            _geometries.Add(obj);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Second wave serialization
    /// </summary>
    private IDictionary<string, byte[]> SerializeImpl(Autodesk.Revit.DB.Element element)
    {
        try
        {
            // Any exception, including one from ProcessBlobs, is logged and gives an empty
            // dictionary. Serialize then returns its results with no pieces attached.
            return ProcessBlobs(_impl.Serialize(this, element, _geometries));
        }
        catch (Exception ex)
        {
            Context.LogError("Failed to serialize geometry for element batch: " + ex.Message);
            return new Dictionary<string, byte[]>();
        }
    }

    private static IDictionary<string, byte[]> ProcessBlobs(System.Collections.IEnumerable blobs)
    {
        if (null == blobs)
            throw new ArgumentNullException(nameof(blobs));

        Dictionary<string, byte[]> idAndBytes = new();
        foreach (var blob in blobs)
        {
            if (null == blob)
                continue;
            // Blobs that are null or have no string id are skipped.
            if (_idProperty.GetValue(blob) is not string id)
                continue;
            // A null size counts as 0. Blobs with a zero size or a null pointer are skipped, and
            // the rest are copied from unmanaged memory into a new managed array. A duplicate id
            // makes Add throw, which fails the whole batch in SerializeImpl.
            int          size       = ((int?)_blobGetDataSize.Invoke(blob, null)).GetValueOrDefault();
            nint         ptr        = (nint?)_blobGetData.Invoke(blob, null) ?? nint.Zero;
            if (nint.Zero != ptr && 0 != size)
            {
                byte[]   bytes      = new byte[size];
                Marshal.Copy(ptr, bytes, 0, size);
                idAndBytes.Add(id, bytes);
            }
        }

        return idAndBytes;
    }
    #endregion
}

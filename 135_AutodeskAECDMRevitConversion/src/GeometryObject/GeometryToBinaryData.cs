using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.DataTypes.Aec.Geometry;
using Autodesk.AECDM.DataTypes.Aec;
using static Autodesk.AECDM.DataTypes.Data.BinaryFormat;
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Revit.Parameter;
using static Autodesk.AECDM.DataTypes.Unit.Length;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.DataTypes;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Revit.Conversion.Tools;
using Autodesk.AECDM.RevitConversion.Aec.Geometry;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Revit.DB;
using System.Collections;
using System.Collections.ObjectModel;
using Element = Autodesk.Revit.DB.Element;

namespace Autodesk.AECDM.RevitConversion.GeometryObject;

/// <summary>
/// Represents a piece for Piece Collection.
/// </summary>
/// <remarks>
/// This exists solely to allow storing both primitive <see cref="Piece"/> objects and
/// <see cref="InstanceEntry"/> objects under a single dictionary type parameterised by <see cref="PieceEntry"/>.
/// </remarks>
internal abstract class PieceEntry
{
    internal Piece Piece { get; }

    protected PieceEntry(Piece piece) => Piece = piece;

    /// <summary>
    /// Invalid entries stay stored but are skipped by Count, enumeration and serialization.
    /// </summary>
    internal abstract bool IsInvalid();
}

internal sealed class PrimitiveEntry : PieceEntry
{
    internal PrimitiveEntry(Piece piece) : base(piece) { }

    internal override bool IsInvalid() => false;
}

internal sealed class InstanceEntry : PieceEntry
{
    internal SerializationResult Symbol { get; }

    internal InstanceEntry(Piece piece, SerializationResult symbol) : base(piece)
    {
        Symbol = symbol;
    }

    /// <summary>
    /// An instance piece is only as valid as the symbol it refers to, so its validity can change
    /// after it is added.
    /// </summary>
    internal override bool IsInvalid() => Symbol.IsInvalid();
}

/// <summary>
/// Represents a collection of <see cref="Piece"/> objects, used to
/// bundle the output of a binary serializer into a defined PieceCollection.
/// </summary>
/// <remarks>This class also provides estimates of the serialisation size of the contained pieces,
/// which is used to ensure the output of the serialisation stays below a defined limit.</remarks>
internal sealed class PieceCollection : HasAECDMContext, IEnumerable<KeyValuePair<string, Piece>>
{
    private readonly Dictionary<string, PieceEntry> _pieces = new();

    public PieceCollection(AECDMContext context, string label) : base(context)
    {
        Label = label;
    }

    public string Label { get; }
    public int ByteEstimate { get; private set; } = 0;

    /// <summary>
    /// Counts only valid entries, so it can be smaller than the number of stored keys.
    /// </summary>
    public int Count => _pieces.Count(kvp => !kvp.Value.IsInvalid());

    public void Add(string key, PieceEntry entry)
    {
        if (string.IsNullOrWhiteSpace(key))
            throw new ArgumentException("Key cannot be null or whitespace.", nameof(key));

        // Duplicate keys are rejected; NamingHelper suffixes normally keep names distinct.
        if (_pieces.ContainsKey(key))
            throw new ArgumentException($"A piece with the key '{key}' already exists in the collection.", nameof(key));

        _pieces[key] = entry;
        // Rough size per entry: 31 fixed bytes plus type id, key and piece size; e.g. type id 10,
        // key 12, piece 100 gives 153.
        ByteEstimate += 31 + entry.Piece.GetTypeid().Length + key.Length + entry.Piece.EstimateSize();
    }

    /// <summary>
    /// Returns the JSON form of the valid pieces as an ASCII byte array and empties
    /// the collection if it exceeds the specified limit; otherwise updates the
    /// byte estimate and returns <see langword="null"/>.
    /// </summary>
    /// <param name="bytesAvailable">The number of bytes the pieces may take up.</param>
    /// <returns>The JSON bytes, or <see langword="null"/> when the pieces fit.</returns>
    public byte[] AsBytesIfNeeded(int bytesAvailable)
    {
        // Invalid entries are filtered out before building the component, so the JSON reflects
        // only what would be emitted.
        var jsonString = ComponentSerializer.Serialize(new GeometryComponent(new ReadOnlyDictionary<string, Piece>(
                _pieces.Where(kvp => !kvp.Value.IsInvalid()).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Piece))), null)
            .ToString(Newtonsoft.Json.Formatting.None);

        // When the JSON fits, the rough estimate is replaced by the exact JSON length so later
        // budget checks use the real size.
        if (jsonString.Length <= bytesAvailable)
        {
            ByteEstimate = jsonString.Length;
            return null;
        }
        else
        {
            // Emptying the collection here prevents its pieces from also being emitted
            // individually alongside the bundle.
            _pieces.Clear();
            ByteEstimate = 0;
            // ASCII encoding assumes the JSON holds only ASCII characters; any others are replaced
            // during encoding.
            return System.Text.Encoding.ASCII.GetBytes(jsonString);
        }
    }

    public IEnumerator<KeyValuePair<string, Piece>> GetEnumerator()
    {
        foreach (var p in _pieces)
        {
            if (!p.Value.IsInvalid())
                yield return new KeyValuePair<string, Piece>(p.Key, p.Value.Piece);
        }
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// Tracks Revit GeometryObject pieces and their serialized binary data.
/// </summary>
internal sealed class PieceRegistry : HasAECDMContext
{
    /// <summary>
    /// Piece info registered under a GeometryObject hash key.
    /// </summary>
    public struct PieceInfo
    {
        /// <summary>Reference to the owning <see cref="SerializationData"/> instance.</summary>
        public SerializationData datum;

        /// <summary>The unique piece name.</summary>
        public string name;

        /// <summary>Binary format of the serialized geometry (solid, primitive, or mesh).</summary>
        public Format format;
    }

    private readonly Dictionary<string, PieceInfo> _pieceInfos = new();

    public PieceRegistry(AECDMContext context) : base(context) { }

    public void RegisterPiece(SerializationData datum, Autodesk.Revit.DB.GeometryObject obj)
    {
        Format format;

        switch (obj)
        {
            case Autodesk.Revit.DB.Mesh:
                format = Format.Mesh;
                break;
            case Autodesk.Revit.DB.Solid:
                format = Format.Solid;
                break;
            default:
                // Only meshes and solids are registered; other geometry types are ignored
                // silently.
                return;
        }

        var name = datum.NamingHelper.GetUniquePieceName(ToPrefix(format), obj.Id);

        // Keys use the object's hash code as a string, so two objects with equal hash codes make
        // Add throw.
        _pieceInfos.Add(obj.GetHashCode().ToString(), new PieceInfo { datum = datum, name = name, format = format });
    }

    /// <summary>
    /// Retrieves piece info for a given hash value key.
    /// </summary>
    /// <param name="hashValue">The GeometryObject hash key (as string).</param>
    /// <returns>Tuple of owning datum, piece name, and binary format.</returns>
    /// <exception cref="ArgumentException">Thrown when no entry exists for the given key.</exception>
    public (SerializationData dataSource, string pieceName, Format format) GetPieceInfo(string hashValue)
    {
        if (_pieceInfos.TryGetValue(hashValue, out var info))
            return (info.datum, info.name, info.format);

        throw new ArgumentException("No piece info found for the given hash value.", nameof(hashValue));
    }

    /// <summary>
    /// Primitive is mapped even though RegisterPiece only ever produces Mesh or Solid.
    /// </summary>
    private static string ToPrefix(Format format) => format switch
    {
        Format.Solid => "solid",
        Format.Primitive => "primitive",
        Format.Mesh => "mesh",
        _ => throw new ArgumentException("Invalid format type", nameof(format))
    };
}

/// <summary>
/// Generates unique piece names for Revit geometry within a <see cref="SerializationData"/> instance.
/// </summary>
internal sealed class NamingHelper
{
    private readonly Dictionary<string, int> _nameCount = new();

    /// <summary>
    /// Returns a name unique within this element's pieces, e.g. "solid", "solid.1", "solid.2".
    /// </summary>
    public string GetUniquePieceName(string prefix, int id)
    {
        // An id of -1 gives the bare prefix, otherwise "prefix_id", e.g. "solid_7".
        var pieceKey = ToPieceKey(prefix, id);

        if (!_nameCount.TryGetValue(pieceKey, out var count))
        {
            _nameCount[pieceKey] = 0;
            return pieceKey;
        }

        // The first use keeps the bare key; later uses become ".1", ".2" and so on.
        _nameCount[pieceKey] = ++count;

        return $"{pieceKey}.{count}";
    }

    public bool IsEmpty() => _nameCount.Count == 0;

    private static string ToPieceKey(string prefix, int id)
    {
        var suffix = id == -1 ? "" : $"_{id}";
        return prefix + suffix;
    }
}

/// <summary>
/// An accumulator of (name, Piece) pairs for an element's geometry, bundled into a <see cref="GeometryComponent"/>.
/// Despite the name, this class does not serialise Revit geometry into binary data.
/// </summary>
internal sealed class SerializationData : HasAECDMContext
{
    /// <summary>
    /// Byte budget for one element's geometry component; contents beyond it are bundled or dropped.
    /// </summary>
    private const int s_maxPrimitiveGeomBytes = 400_000;
    private Dictionary<string, Piece> _pieces;

    public NamingHelper NamingHelper { get; }
    public PieceCollection PrimitivePieces { get; }
    public PieceCollection InstancePieces { get; }
    public IElementProxy element { get; private set; }

    internal void UpdateProxy(IElementProxy proxy)
    {
        if (proxy == null)
            throw new ArgumentNullException(nameof(proxy));

        // Only a proxy for the same element may replace the current one, so stored pieces stay
        // tied to the right element.
        if (proxy.GetId() != this.element.GetId())
            throw new ArgumentException($"Cannot update element proxy: ID mismatch (expected {this.element.GetId()}, got {proxy.GetId()}).");

        this.element = proxy;
    }

    public SerializationData(AECDMContext context, IElementProxy elementProxy) : base(context)
    {
        NamingHelper = new NamingHelper();
        _pieces = new();

        var revitElement = elementProxy.GetElement() as Element;
        if (revitElement is null)
            throw new ArgumentException("elementProxy must wrap a Revit Element");

        this.element = elementProxy;

        PrimitivePieces = new PieceCollection(Context, "primitive");
        InstancePieces = new PieceCollection(Context, "instance");

        // Non-family-instance elements are treated as visible.
        Invisible = (GetRevitElement() as FamilyInstance)?.Invisible ?? false;
    }

    public void Add(int id, Autodesk.AECDM.DataTypes.Aec.Geometry.Primitive primitive)
    {
        Piece piece = new Piece(primitive, Context.LengthConverter.LengthUnit, Autodesk.AECDM.DataTypes.Geometry.Transform.Identity);
        PrimitivePieces.Add(NamingHelper.GetUniquePieceName("primitive", id), new PrimitiveEntry(piece));
    }

    public void Add(int id, Autodesk.Revit.DB.GeometryInstance instance, SerializationResult symbol)
    {
        var transform = Context.Convert<Autodesk.Revit.DB.GeometryInstance>(instance);
        Aec.Geometry.Conversion.To(transform, out Piece piece);

        InstancePieces.Add(NamingHelper.GetUniquePieceName("instance", id), new InstanceEntry(piece, symbol));

        Context.IncrementComponentSuccess("BodyRepresentation-GeometryInstances");
    }

    public void Add(string name, Piece piece) => _pieces.Add(name, piece);

    public bool Valid => (_pieces.Count > 0) || (PrimitivePieces.Count > 0) || (InstancePieces.Count > 0);
    public bool Invisible { get; set; }
    public Element GetRevitElement() => this.element.GetElement() as Element;
    public GeometryComponent ToComponent()
    {
        if (_pieces.Count + PrimitivePieces.Count + InstancePieces.Count == 0)
            return null;

        // Each binary piece is costed at a flat 450 bytes; e.g. 1000 pieces give 450000, above the
        // 400000 limit, so the element yields no component.
        int totalEstimateSize = 450 * _pieces.Count;

        if (totalEstimateSize > s_maxPrimitiveGeomBytes)
        {
            Context.LogWarning($"Element {Utility.DescribeElement(element)} has too many binary geometry _pieces ({totalEstimateSize} bytes).");
            return null;
        }

        // At most two passes, each bundling the larger collection into binary data
        var bytesToAdd = s_maxPrimitiveGeomBytes - totalEstimateSize - PrimitivePieces.ByteEstimate -
            InstancePieces.ByteEstimate;

        // At most two passes are needed because each pass clears one of the two collections
        // entirely.
        for (var i = 0; (i < 2) && (bytesToAdd < 0); i++)
        {
            var oversizer = PrimitivePieces.ByteEstimate > InstancePieces.ByteEstimate ? PrimitivePieces : InstancePieces;
            // The collection's own estimate is added back, so bytesToAdd becomes the space this
            // collection alone may use.
            bytesToAdd += oversizer.ByteEstimate;

            var bytes = oversizer.AsBytesIfNeeded(bytesToAdd);
            // Null means the collection fits once measured exactly, so nothing further needs
            // bundling.
            if (bytes is null)
                break;

            Context.LogWarning($"Element {Utility.DescribeElement(element)} has too much {oversizer.Label} geometry data ({bytes.Length} bytes).");

            var binRef = new BinaryReference(bytes);
            // The key is the label plus "Bundle", e.g. "primitiveBundle"; one per collection,
            // since each collection is bundled at most once.
            _pieces.Add(oversizer.Label + "Bundle",
                new Piece(new BinaryData(binRef, Format.Primitive), Context.LengthConverter.LengthUnit, Autodesk.AECDM.DataTypes.Geometry.Transform.Identity));
        }

        // Whatever was not bundled is merged in; any key clash with existing pieces makes Add
        // throw.
        foreach (var collection in new PieceCollection[] { InstancePieces, PrimitivePieces })
        {
            foreach (var kvp in collection)
                _pieces.Add(kvp.Key, kvp.Value);
        }

        return new GeometryComponent(_pieces);
    }
}

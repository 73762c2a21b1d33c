using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.DirectContext3D;
using Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Helpers;
using View = Autodesk.Revit.DB.View;
using BuiltInCategory = Autodesk.Revit.API.Wrappers.DB.BuiltInCategory;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     A generic Revit related adapter factory. This factory manages more than one group of related classes, as well as
///     classes
///     that encompass more than one group of related classes.
/// </summary>
/// <remarks>
///     If this class becomes too large, it needs to be split up into separate, smaller factory classes.
///     All creating methods should have unit tests confirm expected behavior for null argument exceptions.
/// </remarks>
[ExcludeFromCodeCoverage]
public class AdapterFactory : IAdapterFactory
{
    private readonly IDirectShapeStatic _directShapeStatic;
    private readonly IDrawContextStatic _drawContextStatic;
    private readonly IIndexTriangleStatic _indexTriangleStatic;
    private readonly IVertexPositionColoredStatic _vertexPositionColoredStatic;
    private readonly IVertexPositionNormalColoredStatic _vertexPositionNormalColoredStatic;
    private readonly IVertexPositionStatic _vertexPositionStatic;
    private readonly IViewFactory _viewFactory;

    /// <summary>
    /// Left null until TemporaryGraphics is first read; it is not injected.
    /// </summary>
    private ITemporaryGraphicsFactory? _temporaryGraphics;

    /// <summary>
    ///     A constructor that accepts dependencies.
    /// </summary>
    /// <param name="directShapeStatic">The DirectShape static class wrapper.</param>
    /// <param name="drawContextStatic">The DrawContext static class wrapper.</param>
    /// <param name="indexTriangleStatic">The IndexTriangle static class wrapper.</param>
    /// <param name="vertexPositionColoredStatic">The VertexPositionColored static class wrapper.</param>
    /// <param name="vertexPositionNormalColoredStatic">The VertexPositionNormalColored static class wrapper.</param>
    /// <param name="vertexPositionStatic">The VertexPosition static class wrapper.</param>
    /// <param name="viewFactory">The view factory creates concrete view class instances.</param>
    public AdapterFactory(
        IDirectShapeStatic directShapeStatic,
        IDrawContextStatic drawContextStatic,
        IIndexTriangleStatic indexTriangleStatic,
        IVertexPositionColoredStatic vertexPositionColoredStatic,
        IVertexPositionNormalColoredStatic vertexPositionNormalColoredStatic,
        IVertexPositionStatic vertexPositionStatic,
        IViewFactory viewFactory)
    {
        _directShapeStatic = directShapeStatic;
        _drawContextStatic = drawContextStatic;
        _indexTriangleStatic = indexTriangleStatic;
        _vertexPositionColoredStatic = vertexPositionColoredStatic;
        _vertexPositionNormalColoredStatic = vertexPositionNormalColoredStatic;
        _vertexPositionStatic = vertexPositionStatic;
        _viewFactory = viewFactory;
    }

    /// <summary>
    /// The ??= is not synchronised. Concurrent first reads may each build a factory, but one
    /// instance remains stored afterwards.
    /// </summary>
    public ITemporaryGraphicsFactory TemporaryGraphics => _temporaryGraphics ??= new TemporaryGraphicsFactory();


    /// <summary>
    ///     Creates a new ColorWithTransparency instance.
    /// </summary>
    /// <param name="red">The red color channel value.</param>
    /// <param name="green">The green color channel value.</param>
    /// <param name="blue">The blue color channel value.</param>
    /// <param name="transparency">The transparency value.</param>
    /// <returns>The new instance.</returns>
    public IColorWithTransparency CreateColorWithTransparency(uint red, uint green, uint blue, uint transparency)
    {
        // No channel range is checked here; the values go straight to the Revit constructor.
        return new ColorWithTransparencyAdapter(new global::Autodesk.Revit.DB.ColorWithTransparency(
            red, green, blue, transparency));
    }

    /// <summary>
    ///     Creates a new DirectShape instance.
    /// </summary>
    /// <param name="document">The owning document.</param>
    /// <param name="elementId">The element categoryId.</param>
    public IDirectShape CreateDirectShape(IDocument document, IElementId elementId)
    {
        // Goes through the static wrapper so tests can replace element creation.
        return _directShapeStatic.CreateElement(document, elementId);
    }

    /// <summary>
    ///     Creates a new EffectInstance instance.
    /// </summary>
    /// <param name="vertexFormatBits">The vertex format bits.</param>
    /// <returns>The new instance.</returns>
    public IEffectInstance CreateEffectInstance(VertexFormatBits vertexFormatBits)
    {
        // The wrapper enum and the Revit enum are matched by member name.
        global::Autodesk.Revit.DB.DirectContext3D.VertexFormatBits internalVertexFormatBits =
            EnumConverter.Convert<
                Wrappers.DB.DirectContext3D.VertexFormatBits,
                global::Autodesk.Revit.DB.DirectContext3D.VertexFormatBits>(vertexFormatBits);

        global::Autodesk.Revit.DB.DirectContext3D.EffectInstance effectInstance =
            new global::Autodesk.Revit.DB.DirectContext3D.EffectInstance(internalVertexFormatBits);

        return new EffectInstanceAdapter(effectInstance);
    }

    /// <summary>
    ///     Creates a new ElementId instance.
    /// </summary>
    /// <param name="id">The element identifier value.</param>
    /// <returns>The new instance.</returns>
    public IElementId CreateElementId(long id)
    {
        return new ElementIdAdapter(new global::Autodesk.Revit.DB.ElementId(id));
    }

    /// <summary>
    /// Returns a new list in argument order with duplicates kept. An empty array gives an empty
    /// list.
    /// </summary>
    public IList<IElementId> CreateElementIds(params long[] ids)
    {
        return ids.Select(CreateElementId).ToList();
    }

    /// <summary>
    ///     Creates a new ElementId instance for a built in category.
    /// </summary>
    /// <param name="categoryId">The built in category value for which to create an ElementId.</param>
    public IElementId CreateElementId(BuiltInCategory categoryId)
    {
        // Converts by member name to the Revit enum, so the wrapper's numbering does not matter.
        string concreteCategoryId = Enum<BuiltInCategory>.ToString(categoryId, true);
        global::Autodesk.Revit.DB.BuiltInCategory oldCategoryId = Enum<global::Autodesk.Revit.DB.BuiltInCategory>.Parse(concreteCategoryId);
        global::Autodesk.Revit.DB.ElementId elementId = new(oldCategoryId);
        return new ElementIdAdapter(elementId);
    }

    /// <summary>
    ///     Creates a new IndexTriangle instance.
    /// </summary>
    /// <param name="index0">The index into the vertex buffer containing valid vertex data.</param>
    /// <param name="index1">The index into the vertex buffer containing valid vertex data.</param>
    /// <param name="index2">The index into the vertex buffer containing valid vertex data.</param>
    /// <returns>The new instance.</returns>
    public IIndexTriangle CreateIndexTriangle(long index0, long index1, long index2)
    {
        // Each index is cast to int because the Revit constructor takes int indices.
        global::Autodesk.Revit.DB.DirectContext3D.IndexTriangle indexTriangle =
            new global::Autodesk.Revit.DB.DirectContext3D.IndexTriangle((int)index0, (int)index1, (int)index2);

        return new IndexTriangleAdapter(indexTriangle);
    }

    /// <summary>
    ///     Creates a new invalid ElementId instance.
    /// </summary>
    /// <returns>The new instance.</returns>
    public IElementId CreateInvalidElementId()
    {
        // Wraps the Revit invalid-id value, for use where no element is meant.
        return new ElementIdAdapter(global::Autodesk.Revit.DB.ElementId.InvalidElementId);
    }

    /// <summary>
    ///     CreateIndexBuffer instantiates an IndexBuffer object in order to build up a valid index buffer.
    /// </summary>
    /// <param name="sizeInShortInts">The size in short integers. See remarks below.</param>
    /// <remarks>
    ///     Indices must be provided as sets of 3, packed two indices to a single 32-bit uint.
    ///     The indices must refer to valid vertices in the vertex buffer.  For example, if a vertex buffer (described
    ///     below) contains
    ///     7 triangles, the maximum vertex index must be 5(6) .
    ///     Always provide a count that is a multiple of 6 to avoid gaps between uints.
    /// </remarks>
    /// <returns>The new instance.</returns>
    public IIndexBuffer CreateIndexBuffer(int sizeInShortInts)
    {
        // The size counts 16-bit indices, not triangles. For example, two triangles need 2 * 3 =
        // 6.
        return new IndexBufferAdapter(new global::Autodesk.Revit.DB.DirectContext3D.IndexBuffer(sizeInShortInts));
    }

    /// <summary>
    ///     Creates a new IndexLine instance.
    /// </summary>
    /// <param name="index0">The index at of the first point.</param>
    /// <param name="index1">The index at of the second point.</param>
    /// <returns>The new instance.</returns>
    public IIndexLine CreateIndexLine(int index0, int index1)
    {
        return new IndexLineAdapter(new global::Autodesk.Revit.DB.DirectContext3D.IndexLine(index0, index1));
    }

    /// <summary>
    ///     Creates a new Outline instance.
    /// </summary>
    /// <param name="minimumPoint">The minimum point.</param>
    /// <param name="maximumPoint">The maximum point.</param>
    /// <returns>The new instance.</returns>
    public IOutline CreateOutline(IXYZ minimumPoint, IXYZ maximumPoint)
    {
        Check.IsNotNull(minimumPoint, "minimumPoint");
        Check.IsNotNull(maximumPoint, "maximumPoint");
        // ToRevit assumes each IXYZ is an adapter from this library that wraps a Revit XYZ.
        global::Autodesk.Revit.DB.XYZ convertedMinimumPoint = minimumPoint.ToRevit<global::Autodesk.Revit.DB.XYZ>();
        global::Autodesk.Revit.DB.XYZ convertedMaximumPoint = maximumPoint.ToRevit<global::Autodesk.Revit.DB.XYZ>();

        // The order of minimum and maximum is not checked before the Revit constructor is called.
        return new OutlineAdapter(new global::Autodesk.Revit.DB.Outline(
            convertedMinimumPoint, convertedMaximumPoint));
    }

    /// <summary>
    ///     Creates a new Transaction instance.
    /// </summary>
    public ITransaction CreateTransaction(IDocument document)
    {
        // Only wraps the document; no transaction is started here.
        return new TransactionAdapter(document);
    }

    /// <summary>
    ///     CreateVertexBuffer instantiates an VertexBuffer object in order to build up a valid vertex buffer.
    /// </summary>
    /// <param name="sizeInFloats">The size in floats. See remarks below.</param>
    /// <remarks>
    ///     Vertex members must be aligned to word boundaries.
    ///     An entire vertex is defined as a POD structure consisting of multiple floats in a fixed and
    ///     well-known order.
    ///     A set of vertices is called a vertex buffer and is notionally a separate buffer in your implementation of your
    ///     DirectContext3D server.  It groups vertices for the same set of triangles.
    ///     The percise order must correspond to VertexFormat which describes which kinds of vertex
    ///     format data is provided (e.g. vertex position triples, vertex color triples, vertex normals triples, etc.).
    ///     You therefore must state the size of the vertex buffer in vector-dimensions when building it.
    ///     In the following example, there are 7 triangles, each vertex is described by an XYZ triple (which in it's raw form consists of 3 floats).
    ///     Each triangle has follow the same XYZ triple pattern. Therefore the size of the buffer is (triangle count) * (3 vertices per triangle) * (3
    ///     floats per XYZ point) = 7 * 3 * 3 = 63.
    /// </remarks>
    /// <returns>The new instance.</returns>
    public IVertexBuffer CreateVertexBuffer(int sizeInFloats)
    {
        // The size counts floats, not vertices, so it depends on the vertex format in use.
        return new VertexBufferAdapter(new global::Autodesk.Revit.DB.DirectContext3D.VertexBuffer(sizeInFloats));
    }

    /// <summary>
    ///     Creates a new VertexFormat instance.
    /// </summary>
    /// <param name="vertexFormatBits">The vertex format bits.</param>
    /// <returns>The new instance.</returns>
    public IVertexFormat CreateVertexFormat(VertexFormatBits vertexFormatBits)
    {
        // Uses the same name-based conversion as CreateEffectInstance.
        global::Autodesk.Revit.DB.DirectContext3D.VertexFormatBits internalVertexFormatBits =
            EnumConverter.Convert<
                Wrappers.DB.DirectContext3D.
                    VertexFormatBits,
                global::Autodesk.Revit.DB.DirectContext3D.VertexFormatBits>(vertexFormatBits);

        global::Autodesk.Revit.DB.DirectContext3D.VertexFormat vertexFormat =
            new global::Autodesk.Revit.DB.DirectContext3D.VertexFormat(internalVertexFormatBits);

        return new VertexFormatAdapter(vertexFormat);
    }

    /// <summary>
    ///     Creates a new VertexPosition instance.
    /// </summary>
    /// <param name="position">The vertex position.</param>
    /// <returns>The new instance.</returns>
    public IVertexPosition CreateVertexPosition(IXYZ position)
    {
        Check.IsNotNull(position, "position");
        return new VertexPositionAdapter(new global::Autodesk.Revit.DB.DirectContext3D.
            VertexPosition(position.ToRevit<global::Autodesk.Revit.DB.XYZ>()));
    }

    /// <summary>
    ///     Creates a new VertexPositionColored instance.
    /// </summary>
    /// <param name="position">The vertex position.</param>
    /// <param name="color">The vertex position color.</param>
    /// <returns>The new instance.</returns>
    public IVertexPositionColored CreateVertexPositionColored(IXYZ position, IColorWithTransparency color)
    {
        // Color is checked before position, so when both are null the error names color.
        Check.IsNotNull(color, "color");
        Check.IsNotNull(position, "position");

        return new VertexPositionColoredAdapter(new global::Autodesk.Revit.DB.DirectContext3D.
            VertexPositionColored(
            position.ToRevit<global::Autodesk.Revit.DB.XYZ>(),
            color.ToRevit<global::Autodesk.Revit.DB.ColorWithTransparency>()));
    }

    /// <summary>
    ///     Creates a new VertexPositionNormalColored instance.
    /// </summary>
    /// <param name="position">The vertex position.</param>
    /// <param name="normal">The vertex position normal.</param>
    /// <param name="color">The vertex position color.</param>
    /// <returns>The new instance.</returns>
    public IVertexPositionNormalColored CreateVertexPositionNormalColored(
        IXYZ position,
        IXYZ normal,
        IColorWithTransparency color)
    {
        Check.IsNotNull(position, "position");
        Check.IsNotNull(normal, "normal");
        Check.IsNotNull(color, "color");

        global::Autodesk.Revit.DB.DirectContext3D.VertexPositionNormalColored vertexPositionNormalColored =
            new global::Autodesk.Revit.DB.DirectContext3D.VertexPositionNormalColored(
                position.ToRevit<global::Autodesk.Revit.DB.XYZ>(),
                normal.ToRevit<global::Autodesk.Revit.DB.XYZ>(),
                color.ToRevit<global::Autodesk.Revit.DB.ColorWithTransparency>());

        return new VertexPositionNormalColoredAdapter(vertexPositionNormalColored);
    }

    /// <summary>
    ///     Creates a new concrete ViewBase instance.
    /// </summary>
    public IView CreateView(object view)
    {
        Check.IsNotNull(view, "view");
        // A null view fails the check above. A non-View object gets an ArgumentException instead.
        global::Autodesk.Revit.DB.View concreteView =
            view as global::Autodesk.Revit.DB.View ??
            throw new ArgumentException("The view parameter must be an Autodesk.Revit.DB.View.", "view");

        // The view factory picks the adapter that matches the concrete view type.
        return _viewFactory.Create(concreteView);
    }

    public IXYZ CreateXYZ()
    {
        // Revit's parameterless XYZ is the zero vector.
        return new XYZAdapter(new global::Autodesk.Revit.DB.XYZ());
    }

    public IXYZ CreateXYZ(double x, double y, double z)
    {
        return new XYZAdapter(new global::Autodesk.Revit.DB.XYZ(x, y, z));
    }

    /// <summary>
    /// The Get methods return the injected static wrappers, so callers reach static Revit calls
    /// through replaceable interfaces.
    /// </summary>
    public IDrawContextStatic GetDrawContext()
    {
        return _drawContextStatic;
    }

    public IIndexTriangleStatic GetIndexTriangle()
    {
        return _indexTriangleStatic;
    }

    public IVertexPositionStatic GetVertexPosition()
    {
        return _vertexPositionStatic;
    }

    public IVertexPositionColoredStatic GetVertexPositionColored()
    {
        return _vertexPositionColoredStatic;
    }

    public IVertexPositionNormalColoredStatic GetVertexPositionNormalColored()
    {
        return _vertexPositionNormalColoredStatic;
    }
}

/*
 * Creates the wrapper objects callers need: colors, element ids, outlines, transactions, views,
 * points, and DirectContext3D buffers, vertices, formats and effects. Temporary graphics objects
 * come from the separate factory exposed by TemporaryGraphics. The Create methods take plain
 * values or other wrappers, and the Get methods return the *Static interfaces.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.DirectContext3D;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BuiltInCategory = Autodesk.Revit.API.Wrappers.DB.BuiltInCategory;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    public interface IAdapterFactory
    {
        ITemporaryGraphicsFactory TemporaryGraphics
        {
            get;
        }

        IColorWithTransparency CreateColorWithTransparency(uint red, uint green, uint blue, uint transparency);
        IDirectShape CreateDirectShape(IDocument document, IElementId elementId);
        /// <summary>
        /// Takes the same VertexFormatBits value as CreateVertexFormat, so one value chooses the
        /// layout for both the format and the effect instance.
        /// </summary>
        IEffectInstance CreateEffectInstance(VertexFormatBits vertexFormatBits);
        IElementId CreateElementId(long id);
        IList<IElementId> CreateElementIds(params long[] ids);
        IElementId CreateElementId(BuiltInCategory categoryId);
        /// <summary>
        /// The buffer size is counted in short integers, unlike vertex buffers, which are counted
        /// in floats.
        /// </summary>
        IIndexBuffer CreateIndexBuffer(int sizeInShortInts);
        IIndexLine CreateIndexLine(int index0, int index1);
        IIndexTriangle CreateIndexTriangle(long index0, long index1, long index2);
        IElementId CreateInvalidElementId();
        IOutline CreateOutline(IXYZ minimumPoint, IXYZ maximumPoint);
        ITransaction CreateTransaction(IDocument document);
        /// <summary>
        /// sizeInFloats counts floats, the same unit in which IVertexPositionStatic.GetSizeInFloats
        /// reports the size of one vertex.
        /// </summary>
        IVertexBuffer CreateVertexBuffer(int sizeInFloats);
        IVertexFormat CreateVertexFormat(VertexFormatBits vertexFormatBits);
        IVertexPosition CreateVertexPosition(IXYZ position);
        IVertexPositionColored CreateVertexPositionColored(IXYZ position, IColorWithTransparency color);
        IVertexPositionNormalColored CreateVertexPositionNormalColored(
            IXYZ position, IXYZ normal, IColorWithTransparency color);
        IView CreateView(object view);
        IXYZ CreateXYZ();
        IXYZ CreateXYZ(double x, double y, double z);
        /// <summary>
        /// Each Get method returns a *Static interface; those shown, such as GetSizeInFloats,
        /// describe a vertex format as a whole rather than one vertex.
        /// </summary>
        IDrawContextStatic GetDrawContext();
        IIndexTriangleStatic GetIndexTriangle();
        IVertexPositionStatic GetVertexPosition();
        IVertexPositionColoredStatic GetVertexPositionColored();
        IVertexPositionNormalColoredStatic GetVertexPositionNormalColored();
    }
}

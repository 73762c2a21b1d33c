/*
 * Pairs a geometric item with optional texture coordinates and writes both as # references in a
 * two-attribute record; each becomes $ when null and * when derived.
 */
using EbInstanceModel;
using System.IO;
namespace IFC2X3
{
    public partial class IfcAnnotationSurface : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// Item is declared on this class itself, because it derives from the geometric item rather
        /// than from the styled item.
        /// </summary>
        [ImmediateAttribute()]
        public IfcGeometricRepresentationItem Item;
        [ImmediateAttribute()]
        public IfcTextureCoordinate TextureCoordinates;

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (Item == null)
                p21File.Write('$');
            else if (Item.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + Item.EIN.ToString());
            p21File.Write(',');
            if (TextureCoordinates == null)
                p21File.Write('$');
            else if (TextureCoordinates.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + TextureCoordinates.EIN.ToString());
            p21File.Write(')');
        }
    }
}

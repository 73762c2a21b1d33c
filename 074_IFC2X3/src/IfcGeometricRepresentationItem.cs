/*
 * Writes a geometric representation item as its upper-cased type name followed by an empty
 * attribute list, for example IFCGEOMETRICREPRESENTATIONITEM().
 */
using System.IO;
namespace IFC2X3
{
    public partial class IfcGeometricRepresentationItem : IfcRepresentationItem
    {
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            p21File.Write(')');
        }
    }
}

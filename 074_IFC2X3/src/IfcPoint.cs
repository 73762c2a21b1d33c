/*
 * Base type for points. Its own P21 record is the upper-case runtime type name with no attributes,
 * e.g. IFCPOINT().
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    public class IfcPoint : IfcGeometricRepresentationItem
    {
        public IfcPoint()
            : base()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            p21File.Write(")");
        }
    }
}

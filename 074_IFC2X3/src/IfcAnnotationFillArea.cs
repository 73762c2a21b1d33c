/*
 * Holds a fill area's outer boundary curve and its list of inner boundary curves, and writes them
 * as a two-attribute record: the outer curve as a reference, the list through its own writer.
 */
using EbInstanceModel;
using System.IO;
using System.Collections.Generic;

namespace IFC2X3
{
    public partial class IfcAnnotationFillArea : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute()]
        public IfcCurve OuterBoundary;
        [ImmediateAttribute()]
        public List<IfcCurve> InnerBoundaries;

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (OuterBoundary == null)
                p21File.Write('$');
            else if (OuterBoundary.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + OuterBoundary.EIN.ToString());
            p21File.Write(',');
            // The inner boundary list is written whole by its WriteToP21, with no $ or * case
            // here.
            InnerBoundaries.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}

namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    /// <summary>
    /// This subtype of IfcCartesianTransformationOperator defines the transformation operator in a two
    /// dimensional space. It has its own definition of the dimensionality of the attribute Axis1 and
    /// Axis2.
    /// The transformation applies vector addition of the local origin (6,2) to each cartesian point
    /// beyond the Axes axis vectors. In addition, optional uniform scaling may apply.
    /// http://www.steptools.com/library/standard/ifc_2x3_tc1.pdf - IfcCartesianTransformationOperator2D
    /// </summary>
    public class IfcCartesianTransformationOperator2D : IfcCartesianTransformationOperator
    {
        public IfcCartesianTransformationOperator2D()
            : base()
        {
        }

        /// <summary>
        /// Repeats the parent's four attributes in the same order because the 2D subtype adds none,
        /// and the STEP line must name this subtype.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Axis references use #EIN, so the referenced entities need their EIN assigned before
            // this line is written.
            if (this.Axis1 == null) p21File.Write("$"); else if (this.Axis1.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis1.EIN.ToString());
            p21File.Write(",");
            if (this.Axis2 == null) p21File.Write("$"); else if (this.Axis2.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis2.EIN.ToString());
            p21File.Write(",");
            if (this.LocalOrigin == null) p21File.Write("$"); else if (this.LocalOrigin.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.LocalOrigin.EIN.ToString());
            p21File.Write(",");
            // Scale is written inline; null becomes $.
            if (this.Scale == null) p21File.Write("$"); else if (this.Scale.IsDerived) p21File.Write("*"); else this.Scale.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

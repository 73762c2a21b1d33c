namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    /// <summary>
    /// This subtype of IfcCartesianTransformationOperator defines the transformation operator in a
    /// three dimensional space. Axis3 defines in addition the direction of the local Z axis. If not
    /// provided then Axis3 equals "0., 0., 1.".
    /// http://www.steptools.com/library/standard/ifc_2x3_tc1.pdf - IfcCartesianTransformationOperator3D
    /// </summary>
    public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator
    {
        [ImmediateAttribute]
        public IfcDirection Axis3;

        public IfcCartesianTransformationOperator3D()
            : base()
        {
        }

        /// <summary>
        /// Axis3 is written after Scale, as the fifth position, because inherited attributes come
        /// first in STEP order.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Axis1 == null) p21File.Write("$"); else if (this.Axis1.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis1.EIN.ToString());
            p21File.Write(",");
            if (this.Axis2 == null) p21File.Write("$"); else if (this.Axis2.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis2.EIN.ToString());
            p21File.Write(",");
            if (this.LocalOrigin == null) p21File.Write("$"); else if (this.LocalOrigin.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.LocalOrigin.EIN.ToString());
            p21File.Write(",");
            if (this.Scale == null) p21File.Write("$"); else if (this.Scale.IsDerived) p21File.Write("*"); else this.Scale.WriteToP21(p21File);
            p21File.Write(",");
            // A null Axis3 writes $, leaving the default direction to the reader.
            if (this.Axis3 == null) p21File.Write("$"); else if (this.Axis3.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis3.EIN.ToString());
            p21File.Write(")");
        }
    }
}

/*
 * Extends the 3D transformation operator with the scale factors Scale2 and Scale3 and writes the
 * whole operator as one P21 record. Attributes are written by position. The inherited 3D order
 * comes first and the two new scales come after it, so reordering any write shifts the meaning of
 * every attribute after it.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    /// <summary>
    /// This subtype of IfcCartesianTransformationOperator3D defines two optional scale factor to be
    /// applied for the local Y and Z directions (to the directional vector resulting from Axis1 axis
    /// vector).
    /// http://www.steptools.com/library/standard/ifc_2x3_tc1.pdf - IfcCartesianTransformationOperator3DnonUniform
    /// </summary>
    public class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
    {
        [ImmediateAttribute]
        public REAL Scale2;
        [ImmediateAttribute]
        public REAL Scale3;

        public IfcCartesianTransformationOperator3DnonUniform()
            : base()
        {
        }

        /// <summary>
        /// Writes Axis1, Axis2, LocalOrigin and Scale, then Axis3 from the 3D parent, then Scale2
        /// and Scale3.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // A null attribute writes $, a derived one writes *, an entity reference writes #
            // followed by its EIN, and a value writes itself.
            if (this.Axis1 == null) p21File.Write("$"); else if (this.Axis1.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis1.EIN.ToString());
            p21File.Write(",");
            if (this.Axis2 == null) p21File.Write("$"); else if (this.Axis2.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis2.EIN.ToString());
            p21File.Write(",");
            if (this.LocalOrigin == null) p21File.Write("$"); else if (this.LocalOrigin.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.LocalOrigin.EIN.ToString());
            p21File.Write(",");
            if (this.Scale == null) p21File.Write("$"); else if (this.Scale.IsDerived) p21File.Write("*"); else this.Scale.WriteToP21(p21File);
            p21File.Write(",");
            // Axis3 goes before the new scales because it belongs to the parent's attribute list.
            if (this.Axis3 == null) p21File.Write("$"); else if (this.Axis3.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis3.EIN.ToString());
            p21File.Write(",");
            if (this.Scale2 == null) p21File.Write("$"); else if (this.Scale2.IsDerived) p21File.Write("*"); else this.Scale2.WriteToP21(p21File);
            p21File.Write(",");
            // Scale3 is the last attribute, so it is followed by the closing parenthesis and not a
            // comma.
            if (this.Scale3 == null) p21File.Write("$"); else if (this.Scale3.IsDerived) p21File.Write("*"); else this.Scale3.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

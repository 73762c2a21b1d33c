/*
 * Extends the 2D transformation operator with a second scale factor, Scale2, and writes it as a
 * P21 record. The attributes are written by position, so their order in WriteToP21 sets their
 * meaning in the file.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    /// <summary>
    /// This subtype of IfcCartesianTransformationOperator2D defines an optional second scale to be
    /// applied for the local Y direction (to the directional vector resulting from Axis1 axis vector).
    /// http://www.steptools.com/library/standard/ifc_2x3_tc1.pdf - IfcCartesianTransformationOperator2DnonUniform
    /// </summary>
    public class IfcCartesianTransformationOperator2DnonUniform : IfcCartesianTransformationOperator2D
    {
        [ImmediateAttribute]
        public REAL Scale2;

        public IfcCartesianTransformationOperator2DnonUniform()
            : base()
        {
        }

        /// <summary>
        /// Writes the inherited attributes in the base order Axis1, Axis2, LocalOrigin, Scale, then
        /// Scale2 last, e.g. IFCCARTESIANTRANSFORMATIONOPERATOR2DNONUNIFORM(#12,$,#13,$,$).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Each attribute writes $ when null, * when marked derived, and otherwise either #EIN
            // for an entity reference or the value's own P21 text.
            if (this.Axis1 == null) p21File.Write("$"); else if (this.Axis1.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis1.EIN.ToString());
            p21File.Write(",");
            if (this.Axis2 == null) p21File.Write("$"); else if (this.Axis2.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Axis2.EIN.ToString());
            p21File.Write(",");
            if (this.LocalOrigin == null) p21File.Write("$"); else if (this.LocalOrigin.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.LocalOrigin.EIN.ToString());
            p21File.Write(",");
            if (this.Scale == null) p21File.Write("$"); else if (this.Scale.IsDerived) p21File.Write("*"); else this.Scale.WriteToP21(p21File);
            p21File.Write(",");
            // Scale2 is the only attribute this type adds and must stay after Scale.
            if (this.Scale2 == null) p21File.Write("$"); else if (this.Scale2.IsDerived) p21File.Write("*"); else this.Scale2.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

/*
 * Serializes a lighting-colour entity as one STEP Part 21 instance record. WriteToP21 writes the
 * upper-cased runtime type name, then the four colour attributes in declaration order inside
 * parentheses, separated by commas. Each colour is a separate instance, so it is written as a
 * reference, "#" followed by its EIN, rather than inline. An unset colour becomes "$" and a
 * derived one becomes "*". With only DiffuseTransmissionColour set and its EIN equal to 12, the
 * output is IFCSURFACESTYLELIGHTING(#12,$,$,$).
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcSurfaceStyleLighting
    public class IfcSurfaceStyleLighting : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcColourRgb DiffuseTransmissionColour;
        [ImmediateAttribute]
        public IfcColourRgb DiffuseReflectionColour;
        [ImmediateAttribute]
        public IfcColourRgb TransmissionColour;
        [ImmediateAttribute]
        public IfcColourRgb ReflectanceColour;

        public IfcSurfaceStyleLighting ()
        {
        }

        /// <summary>
        /// Writes neither an instance-number prefix nor a trailing semicolon, only the record body
        /// from the type name to the closing parenthesis.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcSurfaceStyleLighting
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (DiffuseTransmissionColour == null)
                p21File.Write("$");
            else if (DiffuseTransmissionColour.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + DiffuseTransmissionColour.EIN.ToString());
            p21File.Write(",");
            if (DiffuseReflectionColour == null)
                p21File.Write("$");
            else if (DiffuseReflectionColour.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + DiffuseReflectionColour.EIN.ToString());
            p21File.Write(",");
            if (TransmissionColour == null)
                p21File.Write("$");
            else if (TransmissionColour.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + TransmissionColour.EIN.ToString());
            p21File.Write(",");
            if (ReflectanceColour == null)
                p21File.Write("$");
            else if (ReflectanceColour.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + ReflectanceColour.EIN.ToString());
            p21File.Write(")");
        }
    } //   <ENTITY IfcSurfaceStyleLighting
} //namespace IFC2X3

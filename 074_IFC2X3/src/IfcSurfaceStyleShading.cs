/*
 * Serializes a shading style as a one-attribute STEP Part 21 record that holds a reference to its
 * surface colour instance. With SurfaceColour unset the output is IFCSURFACESTYLESHADING($). With
 * a colour whose EIN is 7 the output is IFCSURFACESTYLESHADING(#7).
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcSurfaceStyleShading
    public class IfcSurfaceStyleShading : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcColourRgb SurfaceColour;

        public IfcSurfaceStyleShading ()
        {
        }

        /// <summary>
        /// The rendering style derives from this class and replaces this method rather than
        /// extending it.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcSurfaceStyleShading
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (SurfaceColour == null)
                p21File.Write("$");
            else if (SurfaceColour.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + SurfaceColour.EIN.ToString());
            p21File.Write(")");
        }
    } //   <ENTITY IfcSurfaceStyleShading
} //namespace IFC2X3

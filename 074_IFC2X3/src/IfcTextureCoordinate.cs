/*
 * Serves as the base texture-coordinate entity and has no immediate attributes. WriteToP21
 * therefore writes only the upper-cased type name and empty parentheses, IFCTEXTURECOORDINATE().
 * The inverse AnnotatedSurface list is never written.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTextureCoordinate
    public class IfcTextureCoordinate : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        //Inverse Attributes
        [InverseAttribute]
        public List<IfcAnnotationSurface> AnnotatedSurface;

        public IfcTextureCoordinate ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextureCoordinate
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextureCoordinate
} //namespace IFC2X3

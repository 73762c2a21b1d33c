/*
 * Serializes a texture vertex as a STEP Part 21 record with one attribute, its list of parameter
 * coordinates. The list is passed directly to its writer without a null or derived check, so
 * Coordinates must be assigned first.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTextureVertex
    public class IfcTextureVertex : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public List<IfcParameterValue> Coordinates;

        public IfcTextureVertex ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextureVertex
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            Coordinates.WriteToP21 (p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextureVertex
} //namespace IFC2X3

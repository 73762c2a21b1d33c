/*
 * Serializes a texture coordinate generator as a STEP Part 21 record of its mode label and
 * parameter list. It replaces the base writer rather than extending it, and the base has no
 * immediate attributes, so nothing inherited is written. Mode gets "$" when null or "*" when
 * derived. Parameter goes straight to the list writer and must be set.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTextureCoordinateGenerator
    public class IfcTextureCoordinateGenerator : IfcTextureCoordinate //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcLabel Mode;
        [ImmediateAttribute]
        public List<IfcSimpleValue> Parameter;

        public IfcTextureCoordinateGenerator ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextureCoordinateGenerator
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (Mode == null)
                p21File.Write("$");
            else if (Mode.IsDerived)
                p21File.Write("*");
            else
                Mode.WriteToP21(p21File);
            p21File.Write(",");
            Parameter.WriteToP21 (p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextureCoordinateGenerator
} //namespace IFC2X3

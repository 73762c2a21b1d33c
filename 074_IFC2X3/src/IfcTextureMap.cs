/*
 * Serializes a texture map as a STEP Part 21 record whose only attribute is the list of
 * vertex-based maps. It derives from the texture-coordinate base but writes no inherited value.
 * TextureMaps must be non-null because the list writer is called unchecked.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcTextureMap
    public class IfcTextureMap : IfcTextureCoordinate //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public List<IfcVertexBasedTextureMap> TextureMaps;

        public IfcTextureMap ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextureMap
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            TextureMaps.WriteToP21 (p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextureMap
} //namespace IFC2X3

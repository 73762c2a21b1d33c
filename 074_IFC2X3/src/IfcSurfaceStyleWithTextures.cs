/*
 * Serializes a textured surface style as a STEP Part 21 record whose single attribute is the list
 * of textures. The list writes itself through its own WriteToP21 with no null or derived check, so
 * Textures must be assigned before serializing.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;
    using System.Collections.Generic;

    //   ENTITY IfcSurfaceStyleWithTextures
    public class IfcSurfaceStyleWithTextures : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public List<IfcSurfaceTexture> Textures;

        public IfcSurfaceStyleWithTextures ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcSurfaceStyleWithTextures
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            Textures.WriteToP21 (p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcSurfaceStyleWithTextures
} //namespace IFC2X3

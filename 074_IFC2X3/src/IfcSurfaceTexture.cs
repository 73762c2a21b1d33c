/*
 * Holds the four texture settings shared by surface textures and writes them as
 * IFCSURFACETEXTURE(RepeatS,RepeatT,TextureType,TextureTransform). IfcBlobTexture restates these
 * four first and then adds its own.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcSurfaceTexture : P21Instance
  {
    [ImmediateAttribute]
    public BOOLEAN RepeatS;

    [ImmediateAttribute]
    public BOOLEAN RepeatT;

    [ImmediateAttribute]
    public IfcSurfaceTextureEnum TextureType;

    /// <summary>
    /// This field refers to another entity, so it is written by reference, not inline.
    /// </summary>
    [ImmediateAttribute]
    public IfcCartesianTransformationOperator2D TextureTransform;

    public IfcSurfaceTexture() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      // Two booleans lead the list, and as with every field here, null writes $ and IsDerived
      // writes *.
      if (RepeatS == null)
        p21File.Write("$");
      else if (RepeatS.IsDerived)
        p21File.Write("*");
      else
        RepeatS.WriteToP21(p21File);
      p21File.Write(",");
      if (RepeatT == null)
        p21File.Write("$");
      else if (RepeatT.IsDerived)
        p21File.Write("*");
      else
        RepeatT.WriteToP21(p21File);
      p21File.Write(",");
      if (TextureType == null)
        p21File.Write("$");
      else if (TextureType.IsDerived)
        p21File.Write("*");
      else
        TextureType.WriteToP21(p21File);
      p21File.Write(",");
      // A transform with EIN 9 gives #9, and with all four fields unset the output is
      // IFCSURFACETEXTURE($,$,$,$).
      if (TextureTransform == null)
        p21File.Write("$");
      else if (TextureTransform.IsDerived)
        p21File.Write("*");
      else
        p21File.Write("#" + TextureTransform.EIN.ToString());
      p21File.Write(")");
    }
  }
}

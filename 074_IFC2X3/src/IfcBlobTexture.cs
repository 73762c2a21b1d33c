/*
 * Writes a blob texture as the four IfcSurfaceTexture attributes followed by RasterFormat and
 * RasterCode, six positions in one IFCBLOBTEXTURE(...) body. The base method is not called,
 * because it would close the parenthesis after the fourth attribute.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcBlobTexture : IfcSurfaceTexture
  {
    [ImmediateAttribute]
    public IfcIdentifier RasterFormat;

    [ImmediateAttribute]
    public BOOLEAN RasterCode;

    public IfcBlobTexture() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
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
      // TextureTransform is an entity, so it is written as a # reference using its EIN rather than
      // inline.
      if (TextureTransform == null)
        p21File.Write("$");
      else if (TextureTransform.IsDerived)
        p21File.Write("*");
      else
        p21File.Write("#" + TextureTransform.EIN.ToString());
      p21File.Write(",");
      // The class's own attributes start here, after the inherited four, e.g.
      // IFCBLOBTEXTURE(*,*,$,#7,...).
      if (RasterFormat == null)
        p21File.Write("$");
      else if (RasterFormat.IsDerived)
        p21File.Write("*");
      else
        RasterFormat.WriteToP21(p21File);
      p21File.Write(",");
      // RasterCode follows the same null and derived rule as the other BOOLEAN fields.
      if (RasterCode == null)
        p21File.Write("$");
      else if (RasterCode.IsDerived)
        p21File.Write("*");
      else
        RasterCode.WriteToP21(p21File);
      p21File.Write(")");
    }
  }
}

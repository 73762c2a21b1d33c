/*
 * Writes a block solid as its inherited Position reference followed by three lengths, e.g.
 * IFCBLOCK(#12,$,$,$) when only a placement with EIN 12 is set.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcBlock : IfcCsgPrimitive3D
  {
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure XLength;

    [ImmediateAttribute]
    public IfcPositiveLengthMeasure YLength;

    [ImmediateAttribute]
    public IfcPositiveLengthMeasure ZLength;

    public IfcBlock() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      // Position comes from IfcCsgPrimitive3D and is restated here, since the base method would
      // close the parenthesis right after it.
      if (Position == null)
        p21File.Write("$");
      else if (Position.IsDerived)
        p21File.Write("*");
      else
        p21File.Write("#" + Position.EIN.ToString());
      p21File.Write(",");
      // The three extents follow in X, Y, Z order, each using the $, * or value rule.
      if (XLength == null)
        p21File.Write("$");
      else if (XLength.IsDerived)
        p21File.Write("*");
      else
        XLength.WriteToP21(p21File);
      p21File.Write(",");
      if (YLength == null)
        p21File.Write("$");
      else if (YLength.IsDerived)
        p21File.Write("*");
      else
        YLength.WriteToP21(p21File);
      p21File.Write(",");
      if (ZLength == null)
        p21File.Write("$");
      else if (ZLength.IsDerived)
        p21File.Write("*");
      else
        ZLength.WriteToP21(p21File);
      p21File.Write(")");
    }
  }
}

/*
 * Holds the 3D placement shared by CSG primitives and writes it alone, e.g. IFCCSGPRIMITIVE3D(#5)
 * for a Position with EIN 5.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcCsgPrimitive3D : IfcGeometricRepresentationItem
  {
    [ImmediateAttribute]
    public IfcAxis2Placement3D Position;

    public IfcCsgPrimitive3D() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      // Subclasses such as IfcBlock repeat this Position step as their first attribute.
      if (Position == null)
        p21File.Write("$");
      else if (Position.IsDerived)
        p21File.Write("*");
      else
        p21File.Write("#" + Position.EIN.ToString());
      p21File.Write(")");
    }
  }
}

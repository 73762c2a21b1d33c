/*
 * Holds a boundary condition's optional Name and writes it as a one-attribute Part 21 entity body,
 * e.g. IFCBOUNDARYCONDITION($) when Name is null.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcBoundaryCondition : P21Instance
  {
    [ImmediateAttribute]
    public IfcLabel Name;

    public IfcBoundaryCondition() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      // IsDerived writes *, and any other label writes itself.
      if (Name == null)
        p21File.Write("$");
      else if (Name.IsDerived)
        p21File.Write("*");
      else
        Name.WriteToP21(p21File);
      p21File.Write(")");
    }
  }
}

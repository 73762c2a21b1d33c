/*
 * Writes a clipping result with the same three attributes, in the same order, as IfcBooleanResult;
 * the only visible difference in output is the leading name IFCBOOLEANCLIPPINGRESULT, which comes
 * from GetType().
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcBooleanClippingResult : IfcBooleanResult
  {
    public IfcBooleanClippingResult() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      if (Operator == null)
        p21File.Write("$");
      else if (Operator.IsDerived)
        p21File.Write("*");
      else
        Operator.WriteToP21(p21File);
      p21File.Write(",");
      // The null and derived tests read the wrapper's Value, so FirstOperand itself is
      // dereferenced before any check.
      if (FirstOperand.Value == null)
        p21File.Write("$");
      else if (FirstOperand.Value.IsDerived)
        p21File.Write("*");
      else
        FirstOperand.WriteToP21(p21File);
      p21File.Write(",");
      if (SecondOperand.Value == null)
        p21File.Write("$");
      else if (SecondOperand.Value.IsDerived)
        p21File.Write("*");
      else
        SecondOperand.WriteToP21(p21File);
      p21File.Write(")");
    }
  }
}

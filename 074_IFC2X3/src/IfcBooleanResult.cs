/*
 * Holds a Boolean operation and its two operands and writes them as
 * IFCBOOLEANRESULT(op,first,second).
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcBooleanResult : IfcGeometricRepresentationItem
  {
    [ImmediateAttribute]
    public IfcBooleanOperator Operator;

    /// <summary>
    /// Each operand is a wrapper whose selected item sits in Value, and the wrapper writes that
    /// item.
    /// </summary>
    [ImmediateAttribute]
    public IfcBooleanOperand FirstOperand;

    [ImmediateAttribute]
    public IfcBooleanOperand SecondOperand;

    public IfcBooleanResult() { }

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
      // The tests read FirstOperand.Value, but writing goes through FirstOperand, so the wrapper
      // decides how the selected item is formatted; an unset Value gives $ in this position.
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

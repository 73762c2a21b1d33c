/*
 * Writes a rational Bezier curve as five inherited curve attributes followed by WeightsData. The
 * two lists are written directly by their own WriteToP21 with no $ or * check, while each scalar
 * uses the null, derived or value rule.
 */
namespace IFC2X3
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using EbInstanceModel;

  public class IfcRationalBezierCurve : IfcBezierCurve
  {
    /// <summary>
    /// WeightsData is written as the sixth and last attribute.
    /// </summary>
    [ImmediateAttribute]
    public List<REAL> WeightsData;

    public IfcRationalBezierCurve() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      if (Degree == null)
        p21File.Write("$");
      else if (Degree.IsDerived)
        p21File.Write("*");
      else
        Degree.WriteToP21(p21File);
      p21File.Write(",");
      // ControlPointsList is written whole here, and the list writer decides how its elements are
      // formatted.
      ControlPointsList.WriteToP21(p21File);
      p21File.Write(",");
      if (CurveForm == null)
        p21File.Write("$");
      else if (CurveForm.IsDerived)
        p21File.Write("*");
      else
        CurveForm.WriteToP21(p21File);
      p21File.Write(",");
      if (ClosedCurve == null)
        p21File.Write("$");
      else if (ClosedCurve.IsDerived)
        p21File.Write("*");
      else
        ClosedCurve.WriteToP21(p21File);
      p21File.Write(",");
      if (SelfIntersect == null)
        p21File.Write("$");
      else if (SelfIntersect.IsDerived)
        p21File.Write("*");
      else
        SelfIntersect.WriteToP21(p21File);
      p21File.Write(",");
      // Writes the weights list directly, with no $ or * check, as the last attribute.
      WeightsData.WriteToP21(p21File);
      p21File.Write(")");
    }
  }
}

/*
 * Holds a static structural load given as three length displacements and three plane-angle
 * rotations, and writes it as one STEP Part 21 entity record. WriteToP21 writes the upper-cased
 * runtime type name, then the inherited Name, then the six fields in fixed order. A null slot is
 * written as "$", a derived one as "*", and any other value writes its own text. Nothing is
 * written before the type name or after the closing parenthesis, so any instance label and
 * terminating semicolon are left to the caller.
 */
using System;

using EbInstanceModel;

namespace IFC2X3
{
  public class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
  {

    [Immediate]
    public IfcLengthMeasure DisplacementX;

    [Immediate]
    public IfcLengthMeasure DisplacementY;

    [Immediate]
    public IfcLengthMeasure DisplacementZ;

    [Immediate]
    public IfcPlaneAngleMeasure RotationalDisplacementRX;

    [Immediate]
    public IfcPlaneAngleMeasure RotationalDisplacementRY;

    [Immediate]
    public IfcPlaneAngleMeasure RotationalDisplacementRZ;

    public IfcStructuralLoadSingleDisplacement()
      : base()
    {

    }

    /// Emitting entity ifcstructuralloadsingledisplacement to a Part 21 file.
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      if( Name == null)
      p21File.Write("$");
      else
      {
        if( Name.IsDerived)
          p21File.Write("*");
        else Name.WriteToP21( p21File);
      }
      p21File.Write(",");
      // Slots are positional and must follow attribute order, with the inherited Name first. With
      // only DisplacementX set, the record reads
      // IFCSTRUCTURALLOADSINGLEDISPLACEMENT($,x,$,$,$,$,$), where x is DisplacementX's own text.
      if( DisplacementX == null)
      p21File.Write("$");
      else
      {
        if( DisplacementX.IsDerived)
          p21File.Write("*");
        else DisplacementX.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( DisplacementY == null)
      p21File.Write("$");
      else
      {
        if( DisplacementY.IsDerived)
          p21File.Write("*");
        else DisplacementY.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( DisplacementZ == null)
      p21File.Write("$");
      else
      {
        if( DisplacementZ.IsDerived)
          p21File.Write("*");
        else DisplacementZ.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( RotationalDisplacementRX == null)
      p21File.Write("$");
      else
      {
        if( RotationalDisplacementRX.IsDerived)
          p21File.Write("*");
        else RotationalDisplacementRX.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( RotationalDisplacementRY == null)
      p21File.Write("$");
      else
      {
        if( RotationalDisplacementRY.IsDerived)
          p21File.Write("*");
        else RotationalDisplacementRY.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( RotationalDisplacementRZ == null)
      p21File.Write("$");
      else
      {
        if( RotationalDisplacementRZ.IsDerived)
          p21File.Write("*");
        else RotationalDisplacementRZ.WriteToP21( p21File);
      }
      p21File.Write(")");
    }

  }
}

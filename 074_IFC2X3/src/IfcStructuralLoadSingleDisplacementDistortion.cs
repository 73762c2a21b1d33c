/*
 * Extends the single displacement load with a curvature value and writes it as one STEP Part 21
 * record. Its WriteToP21 does not call the base writer, because that one closes the record with
 * ")" right after RotationalDisplacementRZ. Instead it repeats the base's seven slots in the same
 * order and appends Distortion as the eighth. Each slot follows the same rule as the base: null is
 * written as "$" and derived as "*".
 */
using System;

using EbInstanceModel;

namespace IFC2X3
{
  public class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement
  {

    [Immediate]
    public IfcCurvatureMeasure Distortion;

    public IfcStructuralLoadSingleDisplacementDistortion()
      : base()
    {

    }

    /// Emitting entity ifcstructuralloadsingledisplacementdistortion to a Part 21 file.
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
      p21File.Write(",");
      // Distortion comes after the six inherited displacement slots because the subclass attribute
      // follows its parent's in positional order. An unset value still takes a "$" slot, so the
      // count stays at eight and no later reader shifts values.
      if( Distortion == null)
      p21File.Write("$");
      else
      {
        if( Distortion.IsDerived)
          p21File.Write("*");
        else Distortion.WriteToP21( p21File);
      }
      p21File.Write(")");
    }

  }
}

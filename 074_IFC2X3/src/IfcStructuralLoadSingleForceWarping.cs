/*
 * Adds a warping moment to the single force load and writes the result as one STEP Part 21 record
 * of eight slots. The override re-emits the seven base slots itself, in the base order, rather
 * than calling the base writer. That writer would close the record after MomentZ and leave no
 * place for WarpingMoment.
 */
using System;

using EbInstanceModel;

namespace IFC2X3
{
  public class IfcStructuralLoadSingleForceWarping : IfcStructuralLoadSingleForce
  {

    [Immediate]
    public IfcWarpingMomentMeasure WarpingMoment;

    public IfcStructuralLoadSingleForceWarping()
      : base()
    {

    }

    /// Emitting entity ifcstructuralloadsingleforcewarping to a Part 21 file.
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // Because the keyword comes from the runtime type, it reads
      // IFCSTRUCTURALLOADSINGLEFORCEWARPING, which tells a reader to expect eight slots rather
      // than seven.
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
      if( ForceX == null)
      p21File.Write("$");
      else
      {
        if( ForceX.IsDerived)
          p21File.Write("*");
        else ForceX.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( ForceY == null)
      p21File.Write("$");
      else
      {
        if( ForceY.IsDerived)
          p21File.Write("*");
        else ForceY.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( ForceZ == null)
      p21File.Write("$");
      else
      {
        if( ForceZ.IsDerived)
          p21File.Write("*");
        else ForceZ.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( MomentX == null)
      p21File.Write("$");
      else
      {
        if( MomentX.IsDerived)
          p21File.Write("*");
        else MomentX.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( MomentY == null)
      p21File.Write("$");
      else
      {
        if( MomentY.IsDerived)
          p21File.Write("*");
        else MomentY.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( MomentZ == null)
      p21File.Write("$");
      else
      {
        if( MomentZ.IsDerived)
          p21File.Write("*");
        else MomentZ.WriteToP21( p21File);
      }
      p21File.Write(",");
      // WarpingMoment is the eighth and last slot. Null gives "$" and derived gives "*", so a
      // warping load with only this value set reads
      // IFCSTRUCTURALLOADSINGLEFORCEWARPING($,$,$,$,$,$,$,w).
      if( WarpingMoment == null)
      p21File.Write("$");
      else
      {
        if( WarpingMoment.IsDerived)
          p21File.Write("*");
        else WarpingMoment.WriteToP21( p21File);
      }
      p21File.Write(")");
    }

  }
}

/*
 * Holds a static structural load as three force and three moment components and writes it as one
 * STEP Part 21 record of seven positional slots: the inherited Name, ForceX to ForceZ, then
 * MomentX to MomentZ. Each null field becomes "$", each derived one "*", and any other is written
 * by the measure's own WriteToP21.
 */
using System;

using EbInstanceModel;

namespace IFC2X3
{
  public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
  {

    [Immediate]
    public IfcForceMeasure ForceX;

    [Immediate]
    public IfcForceMeasure ForceY;

    [Immediate]
    public IfcForceMeasure ForceZ;

    [Immediate]
    public IfcTorqueMeasure MomentX;

    [Immediate]
    public IfcTorqueMeasure MomentY;

    [Immediate]
    public IfcTorqueMeasure MomentZ;

    public IfcStructuralLoadSingleForce()
      : base()
    {

    }

    /// Emitting entity ifcstructuralloadsingleforce to a Part 21 file.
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
      // Every slot is written even when empty, so a load with only ForceZ set still yields
      // IFCSTRUCTURALLOADSINGLEFORCE($,$,$,z,$,$,$), where z is ForceZ's own text. Dropping a "$"
      // would shift each later value into the wrong attribute.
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
      p21File.Write(")");
    }

  }
}

/*
 * Holds a static temperature load as three temperature-difference values and writes it as one STEP
 * Part 21 record with four positional slots: the inherited Name, DeltaT_Constant, DeltaT_Y and
 * DeltaT_Z. A null field is written as "$" and a derived one as "*"; other values write
 * themselves.
 */
using System;

using EbInstanceModel;

namespace IFC2X3
{
  public class IfcStructuralLoadTemperature : IfcStructuralLoadStatic
  {

    [Immediate]
    public IfcThermodynamicTemperatureMeasure DeltaT_Constant;

    [Immediate]
    public IfcThermodynamicTemperatureMeasure DeltaT_Y;

    [Immediate]
    public IfcThermodynamicTemperatureMeasure DeltaT_Z;

    public IfcStructuralLoadTemperature()
      : base()
    {

    }

    /// Emitting entity ifcstructuralloadtemperature to a Part 21 file.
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
      // The constant difference precedes the Y and Z values. With only DeltaT_Constant set, the
      // record reads IFCSTRUCTURALLOADTEMPERATURE($,c,$,$).
      if( DeltaT_Constant == null)
      p21File.Write("$");
      else
      {
        if( DeltaT_Constant.IsDerived)
          p21File.Write("*");
        else DeltaT_Constant.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( DeltaT_Y == null)
      p21File.Write("$");
      else
      {
        if( DeltaT_Y.IsDerived)
          p21File.Write("*");
        else DeltaT_Y.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( DeltaT_Z == null)
      p21File.Write("$");
      else
      {
        if( DeltaT_Z.IsDerived)
          p21File.Write("*");
        else DeltaT_Z.WriteToP21( p21File);
      }
      p21File.Write(")");
    }

  }
}

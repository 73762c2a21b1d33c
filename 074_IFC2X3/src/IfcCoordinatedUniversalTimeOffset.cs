/*
 * Writes an offset from coordinated universal time as a STEP Part 21 entity instance with three
 * slots: hours, minutes and the sense of the offset, in that order. The class derives straight
 * from P21Instance, so no inherited slots come before these. Each slot is '$' when null and '*'
 * when IsDerived is set. Otherwise it writes itself inline, since none of the three is a linked
 * instance.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using IFC2X3;
  using EbInstanceModel;
  public class IfcCoordinatedUniversalTimeOffset : P21Instance
  {
    [ImmediateAttribute]
    public IfcHourInDay HourOffset;
    [ImmediateAttribute]
    public IfcMinuteInHour MinuteOffset;
    [ImmediateAttribute]
    public IfcAheadOrBehind Sense;
    public IfcCoordinatedUniversalTimeOffset()
    {
    }
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      p21File.Write(this.GetType().Name.ToUpper()); p21File.Write("(");
      if(HourOffset == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(HourOffset.IsDerived){p21File.Write("*");}
        else{HourOffset.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(MinuteOffset == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(MinuteOffset.IsDerived){p21File.Write("*");}
        else{MinuteOffset.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(Sense == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(Sense.IsDerived){p21File.Write("*");}
        else{Sense.WriteToP21(p21File);}
      }
      p21File.Write(")");
    } // End of WriteToP21.
  } // End of Class.
} // End of namespace.

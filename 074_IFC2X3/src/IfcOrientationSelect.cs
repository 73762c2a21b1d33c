/*
 * Holds either a direction or a plane angle measure in one slot. All three fields share offset 0,
 * so Value and the typed fields read the same reference.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcOrientationSelect
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcDirection AIfcDirection;

   [FieldOffset(0)]
   public IfcPlaneAngleMeasure AIfcPlaneAngleMeasure;

   public void WriteToP21(StreamWriter writer)
{
  if(Value != null ) 
  { 
    if(Value is P21Instance )
    {
      P21Instance i=Value as P21Instance;
      writer.Write("#" + i.EIN.ToString() );
    }
    else
    {
      // A value that is not a P21Instance is written in typed form; an IfcPlaneAngleMeasure comes
      // out as IFCPLANEANGLEMEASURE( followed by its own output and ).
      writer.Write(Value.GetType().Name.ToUpper() + "(");
      Value.WriteToP21(writer); 
      writer.Write(")"); 
    }
  }
  else
  {
    writer.Write("$");
  }
}

}
}

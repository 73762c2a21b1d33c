/*
 * Holds a trimming value, either a Cartesian point or a parameter value, as one reference aliased
 * by three fields at offset 0, and writes it to a Part 21 file.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcTrimmingSelect
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcCartesianPoint AIfcCartesianPoint;

   [FieldOffset(0)]
   public IfcParameterValue AIfcParameterValue;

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
      // If an IfcParameterValue is not a P21Instance, it comes out as IFCPARAMETERVALUE( followed
      // by its own output and ).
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

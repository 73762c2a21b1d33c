/*
 * Stores either a direction or a vector behind one reference shared by overlapping fields, and
 * writes it in Part 21 form as $, a #EIN reference or a typed value.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcVectorOrDirection
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcDirection AIfcDirection;

   [FieldOffset(0)]
   public IfcVector AIfcVector;

   public void WriteToP21(StreamWriter writer)
{
  if(Value != null ) 
  { 
    // The entity test comes first, so any P21Instance is written as a reference and never inline.
    if(Value is P21Instance )
    {
      P21Instance i=Value as P21Instance;
      writer.Write("#" + i.EIN.ToString() );
    }
    else
    {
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

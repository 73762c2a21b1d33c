/*
 * Selects between a text model and a text style with box characteristics. The choice is stored as
 * one reference shared by three overlapping fields and written as a Part 21 parameter.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcTextStyleSelect
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcTextStyleTextModel AIfcTextStyleTextModel;

   [FieldOffset(0)]
   public IfcTextStyleWithBoxCharacteristics AIfcTextStyleWithBoxCharacteristics;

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
      // The type name with its opening parenthesis and the closing parenthesis below bracket the
      // value's own output, e.g. IFCTEXTSTYLETEXTMODEL( ... ) for a value that is not an entity
      // instance.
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

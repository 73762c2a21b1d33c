/*
 * Holds a specular exponent or a specular roughness in one reference slot shared by all three
 * fields, and writes it to a Part 21 file.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcSpecularHighlightSelect
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcSpecularExponent AIfcSpecularExponent;

   [FieldOffset(0)]
   public IfcSpecularRoughness AIfcSpecularRoughness;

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
      // Values that are not entity instances are wrapped in their upper-cased type name, e.g.
      // IFCSPECULARROUGHNESS(...), so a reader can tell which alternative of the select was
      // chosen.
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

/*
 * Holds a colour behind a general P21Base reference; Value and AIfcColour share offset 0 and are
 * therefore the same reference.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcSymbolStyleSelect
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcColour AIfcColour;

   /// <summary>
   /// Writes $ when there is no value, #EIN for an entity instance, and TYPENAME(value) for
   /// anything else.
   /// </summary>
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

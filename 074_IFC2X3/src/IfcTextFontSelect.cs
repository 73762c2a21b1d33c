/*
 * Holds an externally defined or a predefined text font in one slot. The three fields overlap at
 * offset 0, and WriteToP21 reads only Value, whichever typed field was set.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcTextFontSelect
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcExternallyDefinedTextFont AIfcExternallyDefinedTextFont;

   [FieldOffset(0)]
   public IfcPreDefinedTextFont AIfcPreDefinedTextFont;

   public void WriteToP21(StreamWriter writer)
{
  if(Value != null ) 
  { 
    if(Value is P21Instance )
    {
      // The is check above means this as cast is not null here, so EIN can be read directly.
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

/*
 * Selects between a closed shell and an open shell using three reference fields overlaid at offset
 * 0, and writes whichever is set as a Part 21 parameter.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcShell
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcClosedShell AIfcClosedShell;

   [FieldOffset(0)]
   public IfcOpenShell AIfcOpenShell;

   public void WriteToP21(StreamWriter writer)
{
  if(Value != null ) 
  { 
    if(Value is P21Instance )
    {
      P21Instance i=Value as P21Instance;
      // An entity instance is written only as a reference, # plus its EIN; instance 42 gives #42.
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

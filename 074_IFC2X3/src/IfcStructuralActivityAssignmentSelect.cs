/*
 * Refers to either an element or a structural item through reference fields that overlap at offset
 * 0, and writes the chosen one as a Part 21 select parameter.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcStructuralActivityAssignmentSelect
{
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcElement AIfcElement;

   [FieldOffset(0)]
   public IfcStructuralItem AIfcStructuralItem;

   public void WriteToP21(StreamWriter writer)
{
  // A null Value, meaning no alternative was assigned, becomes $; otherwise an entity gives #EIN,
  // and any other value gives its typed form.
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

/*
 * Stores a point or a vertex point behind one reference and writes it as a Part 21 select value: $
 * when empty, # and a number for an entity instance, otherwise the typed value form.
 */
using EbInstanceModel;
using System.Runtime.InteropServices;
using System;
using System.IO;



namespace IFC2X3
{
[StructLayout(LayoutKind.Explicit)] 
public struct IfcPointOrVertexPoint
{
   /// <summary>
   /// These three fields overlap, so a value assigned to any one of them is what the writer reads
   /// through Value.
   /// </summary>
   [FieldOffset(0)]
   public P21Base Value;

   [FieldOffset(0)]
   public IfcPoint AIfcPoint;

   [FieldOffset(0)]
   public IfcVertexPoint AIfcVertexPoint;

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

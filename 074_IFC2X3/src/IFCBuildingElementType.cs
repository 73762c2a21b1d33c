/*
 * Writes a building element type as its uppercased class name followed by nine inherited
 * attributes, comma-separated inside parentheses. They are restated here in full rather than
 * written through the base method, because that method emits its own name and closing parenthesis.
 * Each attribute except the two lists follows one rule: null gives $, IsDerived gives *, otherwise
 * the value or reference.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcBuildingElementType : IfcElementType
  {
    public IfcBuildingElementType() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      // GetType() returns the runtime class, so a subclass that inherits this method writes its
      // own name rather than IFCBUILDINGELEMENTTYPE.
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      if (GlobalId == null)
        p21File.Write("$");
      else if (GlobalId.IsDerived)
        p21File.Write("*");
      else
        GlobalId.WriteToP21(p21File);
      p21File.Write(",");
      // Entity references are written as # plus the referenced instance's EIN, e.g. #42, never
      // inline.
      if (OwnerHistory == null)
        p21File.Write("$");
      else if (OwnerHistory.IsDerived)
        p21File.Write("*");
      else
        p21File.Write("#" + OwnerHistory.EIN.ToString());
      p21File.Write(",");
      if (Name == null)
        p21File.Write("$");
      else if (Name.IsDerived)
        p21File.Write("*");
      else
        Name.WriteToP21(p21File);
      p21File.Write(",");
      if (Description == null)
        p21File.Write("$");
      else if (Description.IsDerived)
        p21File.Write("*");
      else
        Description.WriteToP21(p21File);
      p21File.Write(",");
      if (ApplicableOccurrence == null)
        p21File.Write("$");
      else if (ApplicableOccurrence.IsDerived)
        p21File.Write("*");
      else
        ApplicableOccurrence.WriteToP21(p21File);
      p21File.Write(",");
      // Both lists are written by their own WriteToP21 with no $ or * check, so the list itself
      // decides what appears in these two positions.
      HasPropertySets.WriteToP21(p21File);
      p21File.Write(",");
      RepresentationMaps.WriteToP21(p21File);
      p21File.Write(",");
      if (Tag == null)
        p21File.Write("$");
      else if (Tag.IsDerived)
        p21File.Write("*");
      else
        Tag.WriteToP21(p21File);
      p21File.Write(",");
      if (ElementType == null)
        p21File.Write("$");
      else if (ElementType.IsDerived)
        p21File.Write("*");
      else
        ElementType.WriteToP21(p21File);
      p21File.Write(")");
    }
  }
}

/*
 * Writes a building element as eight positional attributes: identity, owner history, name,
 * description, object type, placement, representation and tag. OwnerHistory, ObjectPlacement and
 * Representation are entity references written as # plus EIN, and the rest are simple values that
 * write themselves. All eight are restated here rather than delegated, because the base method
 * closes the parenthesis itself.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using EbInstanceModel;

  public class IfcBuildingElement : IfcElement
  {
    public IfcBuildingElement() { }

    public override void WriteToP21(StreamWriter p21File)
    {
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      if (GlobalId == null)
        p21File.Write("$");
      else if (GlobalId.IsDerived)
        p21File.Write("*");
      else
        GlobalId.WriteToP21(p21File);
      p21File.Write(",");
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
      if (ObjectType == null)
        p21File.Write("$");
      else if (ObjectType.IsDerived)
        p21File.Write("*");
      else
        ObjectType.WriteToP21(p21File);
      p21File.Write(",");
      // A placement with EIN 30 comes out as #30, and an unset one as $.
      if (ObjectPlacement == null)
        p21File.Write("$");
      else if (ObjectPlacement.IsDerived)
        p21File.Write("*");
      else
        p21File.Write("#" + ObjectPlacement.EIN.ToString());
      p21File.Write(",");
      if (Representation == null)
        p21File.Write("$");
      else if (Representation.IsDerived)
        p21File.Write("*");
      else
        p21File.Write("#" + Representation.EIN.ToString());
      p21File.Write(",");
      if (Tag == null)
        p21File.Write("$");
      else if (Tag.IsDerived)
        p21File.Write("*");
      else
        Tag.WriteToP21(p21File);
      // For an exact IfcBuildingElement with every field null, the output is
      // IFCBUILDINGELEMENT($,$,$,$,$,$,$,$).
      p21File.Write(")");
    }
  }
}

/*
 * Represents a surface structural member with a predefined usage type and an optional uniform
 * thickness, and writes it as one STEP Part 21 record of nine positional slots. These are the
 * seven inherited object attributes, then PredefinedType, then Thickness. OwnerHistory,
 * ObjectPlacement and Representation are written as references, "#" plus their EIN, while the
 * other slots write their own text. Any null slot becomes "$" and any derived one "*".
 */
using System;

using EbInstanceModel;

namespace IFC2X3
{
  public class IfcStructuralSurfaceMember : IfcStructuralMember
  {

    /// Revelance in IFC: This is the particular situation in which a surface structural member is being used, and for which design criteria shall be fulfilled.
    [Immediate]
    public IfcStructuralSurfaceTypeEnum PredefinedType;

    /// Revelance in IFC: Designed thickness of the surface structural member, if uniform. Given in size units of the project.
    [Immediate]
    public IfcPositiveLengthMeasure Thickness;

    public IfcStructuralSurfaceMember()
      : base()
    {

    }

    /// Emitting entity ifcstructuralsurfacemember to a Part 21 file.
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // Nothing is written before the keyword or after the closing parenthesis, so any instance
      // label and semicolon come from the caller.
      p21File.Write(GetType().Name.ToUpper());
      p21File.Write("(");
      if( GlobalId == null)
      p21File.Write("$");
      else
      {
        if( GlobalId.IsDerived)
          p21File.Write("*");
        else GlobalId.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( OwnerHistory == null)
      p21File.Write("$");
      else
      {
        if( OwnerHistory.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + OwnerHistory.EIN );
      }
      p21File.Write(",");
      if( Name == null)
      p21File.Write("$");
      else
      {
        if( Name.IsDerived)
          p21File.Write("*");
        else Name.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( Description == null)
      p21File.Write("$");
      else
      {
        if( Description.IsDerived)
          p21File.Write("*");
        else Description.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( ObjectType == null)
      p21File.Write("$");
      else
      {
        if( ObjectType.IsDerived)
          p21File.Write("*");
        else ObjectType.WriteToP21( p21File);
      }
      p21File.Write(",");
      if( ObjectPlacement == null)
      p21File.Write("$");
      else
      {
        if( ObjectPlacement.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + ObjectPlacement.EIN );
      }
      p21File.Write(",");
      if( Representation == null)
      p21File.Write("$");
      else
      {
        if( Representation.IsDerived)
          p21File.Write("*");
        else p21File.Write("#" + Representation.EIN );
      }
      p21File.Write(",");
      // PredefinedType is tested for null like the other fields, so an unset type leaves this slot
      // as "$".
      if( PredefinedType == null)
      p21File.Write("$");
      else
      {
        if( PredefinedType.IsDerived)
          p21File.Write("*");
        else PredefinedType.WriteToP21( p21File);
      }
      p21File.Write(",");
      // With only GlobalId and Thickness set, the record reads
      // IFCSTRUCTURALSURFACEMEMBER(g,$,$,$,$,$,$,$,t), where g and t are each value's own text.
      if( Thickness == null)
      p21File.Write("$");
      else
      {
        if( Thickness.IsDerived)
          p21File.Write("*");
        else Thickness.WriteToP21( p21File);
      }
      p21File.Write(")");
    }

  }
}

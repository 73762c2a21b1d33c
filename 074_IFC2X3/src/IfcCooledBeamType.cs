/*
 * Writes a cooled beam type as one STEP Part 21 entity instance of ten positional slots. The nine
 * attributes inherited through IfcEnergyConversionDeviceType come first, and PredefinedType,
 * declared here, comes last. Each nullable slot is '$' when unset and '*' when IsDerived is set.
 * OwnerHistory is the one slot written as a reference, '#' plus its EIN. Every other value writes
 * itself.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using System.ComponentModel;
  using IFC2X3;
  using EbInstanceModel;
  public class IfcCooledBeamType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Closes the record as the tenth slot; a null value still takes its place as '$'.
    /// </summary>
    [ImmediateAttribute]
    public IfcCooledBeamTypeEnum PredefinedType;
    public IfcCooledBeamType()
    {
    }
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // Because the runtime class name is used, the record opens as IFCCOOLEDBEAMTYPE( and any
      // subclass would write its own name ahead of these same ten slots.
      p21File.Write(this.GetType().Name.ToUpper()); p21File.Write("(");
      if(GlobalId == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(GlobalId.IsDerived){p21File.Write("*");}
        else{GlobalId.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(OwnerHistory == null)
      {
        p21File.Write("$");
      }
      else
      {
        // With an EIN of 42 this writes '#42'. The referenced owner-history instance is not
        // written by this method and must be written as its own record.
        if(OwnerHistory.IsDerived){p21File.Write("*");}
        else{p21File.Write("#" + OwnerHistory.EIN);}
      }
      p21File.Write(",");
      if(Name == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(Name.IsDerived){p21File.Write("*");}
        else{Name.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(Description == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(Description.IsDerived){p21File.Write("*");}
        else{Description.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(ApplicableOccurrence == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(ApplicableOccurrence.IsDerived){p21File.Write("*");}
        else{ApplicableOccurrence.WriteToP21(p21File);}
      }
      p21File.Write(",");
      // These two collections skip the null check that every neighbouring slot has. No '$' can be
      // produced for them, so they must already be set.
      HasPropertySets.WriteToP21(p21File);
      p21File.Write(",");
      RepresentationMaps.WriteToP21(p21File);
      p21File.Write(",");
      if(Tag == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(Tag.IsDerived){p21File.Write("*");}
        else{Tag.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(ElementType == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(ElementType.IsDerived){p21File.Write("*");}
        else{ElementType.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(PredefinedType == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(PredefinedType.IsDerived){p21File.Write("*");}
        else{PredefinedType.WriteToP21(p21File);}
      }
      p21File.Write(")");
    } // End of WriteToP21.
  } // End of Class.
} // End of namespace.

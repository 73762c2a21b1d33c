/*
 * Writes a cooling tower type as one STEP Part 21 entity instance. The uppercased class name is
 * followed by ten comma-separated slots in parentheses. The slots are the nine inherited
 * attributes from GlobalId to ElementType, then PredefinedType from this class. A null slot is
 * written as '$' and a slot with IsDerived set as '*'. OwnerHistory becomes '#' plus its EIN, and
 * every other value writes itself.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using System.ComponentModel;
  using IFC2X3;
  using EbInstanceModel;
  public class IfcCoolingTowerType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Emitted after ElementType as the final slot of the record.
    /// </summary>
    [ImmediateAttribute]
    public IfcCoolingTowerTypeEnum PredefinedType;
    public IfcCoolingTowerType()
    {
    }
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // Writes IFCCOOLINGTOWERTYPE( from the runtime type. Readers match values by position, so
      // the slots below must stay in this order.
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
        // Only the instance number is written, for example '#42'. The owner-history record itself
        // has to be written separately under that EIN.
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
      // No null branch guards HasPropertySets or RepresentationMaps, so both must hold a value
      // before writing.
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

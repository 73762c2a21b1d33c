/*
 * Writes a controller type as one positional entity instance of a STEP Part 21 exchange file. The
 * type adds PredefinedType to the attributes it inherits. WriteToP21 writes the uppercased class
 * name, then all ten values in a fixed order, separated by commas inside parentheses. A null value
 * becomes '$' and a value with IsDerived set becomes '*'. A linked instance becomes '#' plus its
 * EIN, and every other value writes itself.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using System.ComponentModel;
  using IFC2X3;
  using EbInstanceModel;
  public class IfcControllerType : IfcDistributionControlElementType
  {
    /// <summary>
    /// Filled in the tenth and last slot of the record, right after ElementType.
    /// </summary>
    [ImmediateAttribute]
    public IfcControllerTypeEnum PredefinedType;
    public IfcControllerType()
    {
    }
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // GetType() reads the runtime class, so this writes IFCCONTROLLERTYPE. The slots after it
      // are read by position, so their order must not change.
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
        // OwnerHistory is a separate instance, so only a reference is written here: an EIN of 42
        // gives '#42'. That instance must appear as its own record in the same file.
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
      // HasPropertySets and RepresentationMaps have no null test, so they never become '$' here.
      // They must be set before this method runs.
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

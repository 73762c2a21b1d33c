/*
 * Writes a unit defined by conversion from another unit as one STEP Part 21 entity instance.
 * WriteToP21 writes the uppercased class name and four comma-separated slots in parentheses. The
 * slots are Dimensions and UnitType inherited from IfcNamedUnit, then Name and ConversionFactor
 * declared here. A null slot becomes '$', a derived one '*', and the two linked instances become
 * '#EIN'.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using IFC2X3;
  using EbInstanceModel;
  public class IfcConversionBasedUnit : IfcNamedUnit
  {
    [ImmediateAttribute]
    public IfcLabel Name;
    [ImmediateAttribute]
    public IfcMeasureWithUnit ConversionFactor;
    public IfcConversionBasedUnit()
    {
    }
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      p21File.Write(this.GetType().Name.ToUpper()); p21File.Write("(");
      if(Dimensions == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(Dimensions.IsDerived){p21File.Write("*");}
        else{p21File.Write("#" + Dimensions.EIN);}
      }
      p21File.Write(",");
      if(UnitType == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(UnitType.IsDerived){p21File.Write("*");}
        else{UnitType.WriteToP21(p21File);}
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
      if(ConversionFactor == null)
      {
        p21File.Write("$");
      }
      else
      {
        // Only the reference goes out here, so the measure-with-unit instance needs its own record
        // under that EIN.
        if(ConversionFactor.IsDerived){p21File.Write("*");}
        else{p21File.Write("#" + ConversionFactor.EIN);}
      }
      p21File.Write(")");
    } // End of WriteToP21.
  } // End of Class.
} // End of namespace.

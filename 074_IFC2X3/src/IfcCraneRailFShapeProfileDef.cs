/*
 * Writes an F-shaped crane rail profile as one STEP Part 21 entity instance with twelve positional
 * slots. ProfileType, ProfileName and Position come from IfcParameterizedProfileDef. The nine
 * positive length measures declared here follow in field order. A null slot is written as '$' and
 * a slot with IsDerived set as '*'. Position is written as '#' plus its EIN because it refers to
 * another instance. The remaining values write themselves inline.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using IFC2X3;
  using EbInstanceModel;
  public class IfcCraneRailFShapeProfileDef : IfcParameterizedProfileDef
  {
    /// <summary>
    /// The nine measures take slots four to twelve in this exact order. WriteToP21 must be changed
    /// alongside any change to these fields.
    /// </summary>
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure OverallHeight;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure HeadWidth;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure Radius;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure HeadDepth2;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure HeadDepth3;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure WebThickness;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure BaseDepth1;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure BaseDepth2;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure CentreOfGravityInY;
    public IfcCraneRailFShapeProfileDef()
    {
    }
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // Uses the runtime class name, so the record opens as IFCCRANERAILFSHAPEPROFILEDEF(.
      p21File.Write(this.GetType().Name.ToUpper()); p21File.Write("(");
      if(ProfileType == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(ProfileType.IsDerived){p21File.Write("*");}
        else{ProfileType.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(ProfileName == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(ProfileName.IsDerived){p21File.Write("*");}
        else{ProfileName.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(Position == null)
      {
        p21File.Write("$");
      }
      else
      {
        // Only '#' and the number are written, for example '#7'. The placement instance must be
        // written as its own record under that EIN.
        if(Position.IsDerived){p21File.Write("*");}
        else{p21File.Write("#" + Position.EIN);}
      }
      p21File.Write(",");
      if(OverallHeight == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(OverallHeight.IsDerived){p21File.Write("*");}
        else{OverallHeight.WriteToP21(p21File);}
      }
      p21File.Write(",");
      // HeadWidth comes second among the measures here, directly after OverallHeight.
      if(HeadWidth == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(HeadWidth.IsDerived){p21File.Write("*");}
        else{HeadWidth.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(Radius == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(Radius.IsDerived){p21File.Write("*");}
        else{Radius.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(HeadDepth2 == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(HeadDepth2.IsDerived){p21File.Write("*");}
        else{HeadDepth2.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(HeadDepth3 == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(HeadDepth3.IsDerived){p21File.Write("*");}
        else{HeadDepth3.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(WebThickness == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(WebThickness.IsDerived){p21File.Write("*");}
        else{WebThickness.WriteToP21(p21File);}
      }
      p21File.Write(",");
      // A null BaseDepth1 still writes '$' in slot ten, so BaseDepth2 and CentreOfGravityInY stay
      // in slots eleven and twelve.
      if(BaseDepth1 == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(BaseDepth1.IsDerived){p21File.Write("*");}
        else{BaseDepth1.WriteToP21(p21File);}
      }
      p21File.Write(",");
      if(BaseDepth2 == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(BaseDepth2.IsDerived){p21File.Write("*");}
        else{BaseDepth2.WriteToP21(p21File);}
      }
      p21File.Write(",");
      // The twelfth and final slot, so the closing parenthesis follows with no separator.
      if(CentreOfGravityInY == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(CentreOfGravityInY.IsDerived){p21File.Write("*");}
        else{CentreOfGravityInY.WriteToP21(p21File);}
      }
      p21File.Write(")");
    } // End of WriteToP21.
  } // End of Class.
} // End of namespace.

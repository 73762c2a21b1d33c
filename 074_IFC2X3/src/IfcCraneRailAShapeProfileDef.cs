/*
 * Writes an A-shaped crane rail profile as one STEP Part 21 entity instance with fifteen
 * positional slots. The three inherited profile values come first: ProfileType, ProfileName and
 * Position. The twelve positive length measures declared here follow in field order, from
 * OverallHeight to CentreOfGravityInY. A null field becomes '$' and a field with IsDerived set
 * becomes '*'. Position, a linked instance, becomes '#' plus its EIN. Every other value uses its
 * own WriteToP21.
 */
namespace IFC2X3
{
  using System;
  using System.IO;
  using IFC2X3;
  using EbInstanceModel;
  public class IfcCraneRailAShapeProfileDef : IfcParameterizedProfileDef
  {
    /// <summary>
    /// These twelve measures fill slots four to fifteen in this declaration order. Adding or moving
    /// one means changing WriteToP21 to match, or readers see values in the wrong slots.
    /// </summary>
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure OverallHeight;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure BaseWidth2;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure Radius;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure HeadWidth;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure HeadDepth2;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure HeadDepth3;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure WebThickness;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure BaseWidth4;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure BaseDepth1;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure BaseDepth2;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure BaseDepth3;
    [ImmediateAttribute]
    public IfcPositiveLengthMeasure CentreOfGravityInY;
    public IfcCraneRailAShapeProfileDef()
    {
    }
    public override void WriteToP21(System.IO.StreamWriter p21File)
    {
      // Opens the record as IFCCRANERAILASHAPEPROFILEDEF( because the runtime class name is
      // uppercased. A subclass would write its own name with these same slots.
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
        // Position is written by reference: an EIN of 7 gives '#7'. The instance it names must
        // appear as its own record in the same file.
        if(Position.IsDerived){p21File.Write("*");}
        else{p21File.Write("#" + Position.EIN);}
      }
      p21File.Write(",");
      // A null measure still fills its slot with '$', so every later value keeps its position.
      // With Position at EIN 7 and OverallHeight unset, the output so far ends '#7,$,'.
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
      if(BaseWidth2 == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(BaseWidth2.IsDerived){p21File.Write("*");}
        else{BaseWidth2.WriteToP21(p21File);}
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
      // BaseWidth4 takes slot eleven, between WebThickness and BaseDepth1, matching the field
      // order above.
      if(BaseWidth4 == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(BaseWidth4.IsDerived){p21File.Write("*");}
        else{BaseWidth4.WriteToP21(p21File);}
      }
      p21File.Write(",");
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
      if(BaseDepth3 == null)
      {
        p21File.Write("$");
      }
      else
      {
        if(BaseDepth3.IsDerived){p21File.Write("*");}
        else{BaseDepth3.WriteToP21(p21File);}
      }
      p21File.Write(",");
      // CentreOfGravityInY is the fifteenth and last slot, so the closing parenthesis follows it
      // with no comma.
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

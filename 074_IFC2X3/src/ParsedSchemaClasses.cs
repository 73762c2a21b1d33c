/*
 * Serializes IFC2X3 entity instances as STEP Part 21 instance records: each class holds its
 * attributes as public fields, and its WriteToP21 override writes the uppercased runtime type
 * name, then the attribute values in parentheses, separated by commas. Inherited attributes are
 * written first, then the class's own attributes in their numbered positions. Each scalar or
 * entity attribute goes through the same three-way choice: null becomes "$", a value whose
 * IsDerived flag is set becomes "*", and anything else is written inline or as a "#" reference
 * built from the referenced instance's EIN. List attributes are handed to their own WriteToP21
 * call. No instance id prefix or terminating semicolon is written here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
/// <summary>
/// Extends IfcProfileDef with a parent profile, a 2D transformation operator and a label, so its
/// record carries five attributes: the two inherited ones first, then these three.
/// </summary>
public class IfcDerivedProfileDef : IfcProfileDef 
{
    /// <summary>
    /// The position numbers count only this class's own attributes, so ParentProfile is the third
    /// value in the written record.
    /// </summary>
    [ImmediateAttribute] //Position 1
    public  IfcProfileDef ParentProfile;
    
    [ImmediateAttribute] //Position 2
    public  IfcCartesianTransformationOperator2D Operator;
    
    [ImmediateAttribute] //Position 3
    public  IfcLabel Label;
    
    public  IfcDerivedProfileDef() : base(){}
     /// <summary>
     /// Example: with ProfileName and Label null, ParentProfile EIN 12 and Operator EIN 15, the
     /// output is "IFCDERIVEDPROFILEDEF(" + ProfileType's own text + ",$,#12,#15,$)".
     /// </summary>
     public override void WriteToP21(StreamWriter p21File)
    {
       // GetType() gives the runtime type, so a subclass that reused this method would write its
       // own name; "IfcDerivedProfileDef" becomes "IFCDERIVEDPROFILEDEF".
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       // ProfileType and ProfileName are simple values, so they write themselves inline instead of
       // being referenced by "#".
       if (this.ProfileType == null) 
         p21File.Write("$");
       else if (this.ProfileType.IsDerived)
         p21File.Write("*");
       else
           this.ProfileType.WriteToP21(p21File);
       p21File.Write(",");
       if (this.ProfileName == null) 
         p21File.Write("$");
       else if (this.ProfileName.IsDerived)
         p21File.Write("*");
       else
           this.ProfileName.WriteToP21(p21File);
       p21File.Write(",");
       // Entity-valued attributes are not written inline; they become a reference such as "#12" to
       // the separately written record of that instance.
       if (this.ParentProfile == null) 
         p21File.Write("$");
       else if (this.ParentProfile.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.ParentProfile.EIN);
       p21File.Write(",");
       if (this.Operator == null) 
         p21File.Write("$");
       else if (this.Operator.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.Operator.EIN);
       p21File.Write(",");
       if (this.Label == null) 
         p21File.Write("$");
       else if (this.Label.IsDerived)
         p21File.Write("*");
       else
           this.Label.WriteToP21(p21File);
       // The closing parenthesis is written even when every attribute is "$", giving a record like
       // "IFCDERIVEDPROFILEDEF($,$,$,$,$)".
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// A unit built from other units; its record has three values: the element list, the unit type
    /// value and an optional label.
    /// </summary>
    public class IfcDerivedUnit : P21Instance 
{
    [ImmediateAttribute] //Position 1
    public  List<IfcDerivedUnitElement> Elements;
    
    [ImmediateAttribute] //Position 2
    public  IfcDerivedUnitEnum UnitType;
    
    [ImmediateAttribute] //Position 3
    public  IfcLabel UserDefinedType;
    
    public  IfcDerivedUnit() : base(){}
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       // Elements has no "$" or "*" branch here; the list's own WriteToP21 writes it in full.
       this.Elements.WriteToP21(p21File);
       p21File.Write(",");
       if (this.UnitType == null) 
         p21File.Write("$");
       else if (this.UnitType.IsDerived)
         p21File.Write("*");
       else
           this.UnitType.WriteToP21(p21File);
       p21File.Write(",");
       if (this.UserDefinedType == null) 
         p21File.Write("$");
       else if (this.UserDefinedType.IsDerived)
         p21File.Write("*");
       else
           this.UserDefinedType.WriteToP21(p21File);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// One factor of a derived unit, pairing a referenced named unit with an integer exponent,
    /// written as two values.
    /// </summary>
    public class IfcDerivedUnitElement : P21Instance 
{
    [ImmediateAttribute] //Position 1
    public  IfcNamedUnit Unit;
    
    [ImmediateAttribute] //Position 2
    public  INTEGER Exponent;
    
    public  IfcDerivedUnitElement() : base(){}
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       // Unit is an entity, so a set Unit is written as "#" plus its EIN, for example "#7".
       if (this.Unit == null) 
         p21File.Write("$");
       else if (this.Unit.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.Unit.EIN);
       p21File.Write(",");
       // Exponent is an INTEGER value object, not a plain int, which is why it can be null and is
       // written through its own WriteToP21.
       if (this.Exponent == null) 
         p21File.Write("$");
       else if (this.Exponent.IsDerived)
         p21File.Write("*");
       else
           this.Exponent.WriteToP21(p21File);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// Writes only the Contents list, inside parentheses after the type name.
    /// </summary>
    public class IfcDiameterDimension : IfcDimensionCurveDirectedCallout 
{
    
    public  IfcDiameterDimension() : base(){}
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       this.Contents.WriteToP21(p21File);
       p21File.Write(")");
    }
    
}

/// <summary>
/// Adds no attributes, so its record has the same four values, in the same order, as
/// IfcDraughtingCalloutRelationship.
/// </summary>
public class IfcDimensionCalloutRelationship : IfcDraughtingCalloutRelationship 
{
    
    public  IfcDimensionCalloutRelationship() : base(){}
     /// <summary>
     /// Gives the same output the base override would give, since the leading name also comes from
     /// GetType().
     /// </summary>
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       if (this.Name == null) 
         p21File.Write("$");
       else if (this.Name.IsDerived)
         p21File.Write("*");
       else
           this.Name.WriteToP21(p21File);
       p21File.Write(",");
       if (this.Description == null) 
         p21File.Write("$");
       else if (this.Description.IsDerived)
         p21File.Write("*");
       else
           this.Description.WriteToP21(p21File);
       p21File.Write(",");
       if (this.RelatingDraughtingCallout == null) 
         p21File.Write("$");
       else if (this.RelatingDraughtingCallout.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.RelatingDraughtingCallout.EIN);
       p21File.Write(",");
       if (this.RelatedDraughtingCallout == null) 
         p21File.Write("$");
       else if (this.RelatedDraughtingCallout.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.RelatedDraughtingCallout.EIN);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// Links two draughting callouts under an optional name and description; the two callouts are
    /// written as "#" references.
    /// </summary>
    public class IfcDraughtingCalloutRelationship : P21Instance 
{
    [ImmediateAttribute] //Position 1
    public  IfcLabel Name;
    
    [ImmediateAttribute] //Position 2
    public  IfcText Description;
    
    /// <summary>
    /// RelatingDraughtingCallout is written before RelatedDraughtingCallout, so swapping these two
    /// write steps would swap the roles of the two callouts in the record.
    /// </summary>
    [ImmediateAttribute] //Position 3
    public  IfcDraughtingCallout RelatingDraughtingCallout;
    
    [ImmediateAttribute] //Position 4
    public  IfcDraughtingCallout RelatedDraughtingCallout;
    
    public  IfcDraughtingCalloutRelationship() : base(){}
     /// <summary>
     /// Example: Name null, Description set, relating callout EIN 3, related callout EIN 9 gives
     /// "IFCDRAUGHTINGCALLOUTRELATIONSHIP($," + Description's text + ",#3,#9)".
     /// </summary>
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       if (this.Name == null) 
         p21File.Write("$");
       else if (this.Name.IsDerived)
         p21File.Write("*");
       else
           this.Name.WriteToP21(p21File);
       p21File.Write(",");
       if (this.Description == null) 
         p21File.Write("$");
       else if (this.Description.IsDerived)
         p21File.Write("*");
       else
           this.Description.WriteToP21(p21File);
       p21File.Write(",");
       if (this.RelatingDraughtingCallout == null) 
         p21File.Write("$");
       else if (this.RelatingDraughtingCallout.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.RelatingDraughtingCallout.EIN);
       p21File.Write(",");
       if (this.RelatedDraughtingCallout == null) 
         p21File.Write("$");
       else if (this.RelatedDraughtingCallout.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.RelatedDraughtingCallout.EIN);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// Like IfcDiameterDimension, writes Contents as its only value.
    /// </summary>
    public class IfcLinearDimension : IfcDimensionCurveDirectedCallout 
{
    
    public  IfcLinearDimension() : base(){}
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       this.Contents.WriteToP21(p21File);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// Same record shape as the other dimension callouts: the type name and the Contents list
    /// alone.
    /// </summary>
    public class IfcRadiusDimension : IfcDimensionCurveDirectedCallout 
{
    
    public  IfcRadiusDimension() : base(){}
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       this.Contents.WriteToP21(p21File);
       p21File.Write(")");
    }
    
}

/// <summary>
/// Holds the callout's elements as a list; the two inverse lists record relationships that point at
/// this callout.
/// </summary>
public class IfcDraughtingCallout : IfcGeometricRepresentationItem 
{
    [ImmediateAttribute] //Position 1
    public  List<IfcDraughtingCalloutElement> Contents;
    /// <summary>
    /// Inverse fields are not written by WriteToP21; only Contents appears in the record.
    /// </summary>
    [InverseAttribute]
    public List< IfcDraughtingCalloutRelationship > IsRelatedFromCallout;
    [InverseAttribute]
    public List< IfcDraughtingCalloutRelationship > IsRelatedToCallout;

    
    public  IfcDraughtingCallout() : base(){}
     /// <summary>
     /// The record has exactly one value, the Contents list.
     /// </summary>
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       this.Contents.WriteToP21(p21File);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// A terminator symbol with a dimension-extent role; its record lists four inherited values
    /// before Role.
    /// </summary>
    public class IfcDimensionCurveTerminator : IfcTerminatorSymbol 
{
    [ImmediateAttribute] //Position 1
    public  IfcDimensionExtentUsage Role;
    
    public  IfcDimensionCurveTerminator() : base(){}
     /// <summary>
     /// Output order is Item, Styles, Name, AnnotatedCurve, Role, so Role is always the fifth
     /// value.
     /// </summary>
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       // Item and AnnotatedCurve are entity references and use "#" plus EIN; Name and Role write
       // their own values.
       if (this.Item == null) 
         p21File.Write("$");
       else if (this.Item.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.Item.EIN);
       p21File.Write(",");
       // Styles, like the other lists in this file, is written by its own WriteToP21 with no null
       // or derived check at this level.
       this.Styles.WriteToP21(p21File);
       p21File.Write(",");
       if (this.Name == null) 
         p21File.Write("$");
       else if (this.Name.IsDerived)
         p21File.Write("*");
       else
           this.Name.WriteToP21(p21File);
       p21File.Write(",");
       if (this.AnnotatedCurve == null) 
         p21File.Write("$");
       else if (this.AnnotatedCurve.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.AnnotatedCurve.EIN);
       p21File.Write(",");
       if (this.Role == null) 
         p21File.Write("$");
       else if (this.Role.IsDerived)
         p21File.Write("*");
       else
           this.Role.WriteToP21(p21File);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// Adds no attributes of its own, so it writes the four inherited relationship values under its
    /// own type name.
    /// </summary>
    public class IfcDimensionPair : IfcDraughtingCalloutRelationship 
{
    
    public  IfcDimensionPair() : base(){}
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       if (this.Name == null) 
         p21File.Write("$");
       else if (this.Name.IsDerived)
         p21File.Write("*");
       else
           this.Name.WriteToP21(p21File);
       p21File.Write(",");
       if (this.Description == null) 
         p21File.Write("$");
       else if (this.Description.IsDerived)
         p21File.Write("*");
       else
           this.Description.WriteToP21(p21File);
       p21File.Write(",");
       if (this.RelatingDraughtingCallout == null) 
         p21File.Write("$");
       else if (this.RelatingDraughtingCallout.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.RelatingDraughtingCallout.EIN);
       p21File.Write(",");
       if (this.RelatedDraughtingCallout == null) 
         p21File.Write("$");
       else if (this.RelatedDraughtingCallout.IsDerived)
         p21File.Write("*");
       else
         p21File.Write("#" + this.RelatedDraughtingCallout.EIN);
       p21File.Write(")");
    }
    
}

    /// <summary>
    /// Stores the seven exponents of the base dimensions as separate INTEGER fields, written in a
    /// fixed order.
    /// </summary>
    public class IfcDimensionalExponents : P21Instance 
{
    [ImmediateAttribute] //Position 1
    public  INTEGER LengthExponent;
    
    [ImmediateAttribute] //Position 2
    public  INTEGER MassExponent;
    
    [ImmediateAttribute] //Position 3
    public  INTEGER TimeExponent;
    
    [ImmediateAttribute] //Position 4
    public  INTEGER ElectricCurrentExponent;
    
    [ImmediateAttribute] //Position 5
    public  INTEGER ThermodynamicTemperatureExponent;
    
    [ImmediateAttribute] //Position 6
    public  INTEGER AmountOfSubstanceExponent;
    
    [ImmediateAttribute] //Position 7
    public  INTEGER LuminousIntensityExponent;
    
    public  IfcDimensionalExponents() : base(){}
     /// <summary>
     /// Each exponent is checked on its own, so an unset exponent gives "$" in its slot without
     /// changing the position of the others.
     /// </summary>
     public override void WriteToP21(StreamWriter p21File)
    {
       p21File.Write(GetType().Name.ToUpper());
       p21File.Write("(");
       if (this.LengthExponent == null) 
         p21File.Write("$");
       else if (this.LengthExponent.IsDerived)
         p21File.Write("*");
       else
           this.LengthExponent.WriteToP21(p21File);
       p21File.Write(",");
       if (this.MassExponent == null) 
         p21File.Write("$");
       else if (this.MassExponent.IsDerived)
         p21File.Write("*");
       else
           this.MassExponent.WriteToP21(p21File);
       p21File.Write(",");
       if (this.TimeExponent == null) 
         p21File.Write("$");
       else if (this.TimeExponent.IsDerived)
         p21File.Write("*");
       else
           this.TimeExponent.WriteToP21(p21File);
       p21File.Write(",");
       if (this.ElectricCurrentExponent == null) 
         p21File.Write("$");
       else if (this.ElectricCurrentExponent.IsDerived)
         p21File.Write("*");
       else
           this.ElectricCurrentExponent.WriteToP21(p21File);
       p21File.Write(",");
       if (this.ThermodynamicTemperatureExponent == null) 
         p21File.Write("$");
       else if (this.ThermodynamicTemperatureExponent.IsDerived)
         p21File.Write("*");
       else
           this.ThermodynamicTemperatureExponent.WriteToP21(p21File);
       p21File.Write(",");
       if (this.AmountOfSubstanceExponent == null) 
         p21File.Write("$");
       else if (this.AmountOfSubstanceExponent.IsDerived)
         p21File.Write("*");
       else
           this.AmountOfSubstanceExponent.WriteToP21(p21File);
       p21File.Write(",");
       if (this.LuminousIntensityExponent == null) 
         p21File.Write("$");
       else if (this.LuminousIntensityExponent.IsDerived)
         p21File.Write("*");
       else
           this.LuminousIntensityExponent.WriteToP21(p21File);
       // The record always holds seven comma-separated values; a fully unset instance writes
       // "IFCDIMENSIONALEXPONENTS($,$,$,$,$,$,$)".
       p21File.Write(")");
    }
    
}

}

/*
 * Defines entity classes that each write one instance as the text of a STEP Part 21 (P21) record.
 * Each class declares its own attributes and overrides WriteToP21. That method writes the
 * upper-cased runtime type name, then every immediate attribute in a parenthesised,
 * comma-separated list, parent attributes first. Missing values become "$", derived values "*",
 * references to other instances "#" plus the target's EIN, and simple values and lists write
 * themselves. Inverse attributes are declared for navigation but never written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;
using static EbInstanceModel.ListExtensions;
#pragma warning disable 0108

namespace IFC2X3 { 
/// <summary>
/// Links a type object to the objects it defines. It adds only RelatingType to the inherited
/// relationship attributes.
/// </summary>
public class IfcRelDefinesByType : IfcRelDefines 
{ 
#pragma warning disable 108
#pragma warning disable 414
	/// <summary>
	/// Written as a "#EIN" reference to the type object, not inline, because it is another
	/// instance.
	/// </summary>
	[ImmediateAttribute]
	public IfcTypeObject RelatingType; 
	
	public IfcRelDefinesByType () : base() { }

	/// <summary>
	/// P21 attributes are positional, so the order of the writes and commas decides which attribute
	/// a reader assigns each value to. Inherited attributes come first, then RelatingType. Only the
	/// name and the bracketed list are written here; no instance id or closing text.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
	// GetType() returns the runtime type, so a subclass that reused this body would still write
	// its own entity name.
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	// Each optional attribute uses the same three-way test: null gives "$", IsDerived gives "*",
	// and anything else is serialised. The null test has to come first, because reading IsDerived
	// on null would throw.
	if(GlobalId == null)
		p21File.Write("$");
	else if(GlobalId.IsDerived )
		p21File.Write("*");
	else
		GlobalId.WriteToP21(p21File);
	p21File.Write(","); 
	// OwnerHistory is an entity, so only its EIN is written as "#n" and its contents are written
	// under that instance's own record.
	if(OwnerHistory == null)
		p21File.Write("$");
	else if(OwnerHistory.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + OwnerHistory.EIN.ToString());
	p21File.Write(","); 
	if(Name == null)
		p21File.Write("$");
	else if(Name.IsDerived )
		p21File.Write("*");
	else
		Name.WriteToP21(p21File);
	p21File.Write(","); 
	if(Description == null)
		p21File.Write("$");
	else if(Description.IsDerived )
		p21File.Write("*");
	else
		Description.WriteToP21(p21File);
	p21File.Write(","); 
	// The list is passed straight to the ListExtensions writer with no "$" or "*" branch here, so
	// this method does not decide how an unset list appears.
	RelatedObjects.WriteToP21(p21File); 
	p21File.Write(","); 
	if(RelatingType == null)
		p21File.Write("$");
	else if(RelatingType.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + RelatingType.EIN.ToString());
	p21File.Write(")"); 	}
} 

/// <summary>
/// Extends the by-properties relationship with one trailing list attribute. The writer therefore
/// repeats the parent's six attributes and then appends OverridingProperties.
/// </summary>
public class IfcRelOverridesProperties : IfcRelDefinesByProperties 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public List<IfcProperty> OverridingProperties; 
	
	public IfcRelOverridesProperties () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(GlobalId == null)
		p21File.Write("$");
	else if(GlobalId.IsDerived )
		p21File.Write("*");
	else
		GlobalId.WriteToP21(p21File);
	p21File.Write(","); 
	if(OwnerHistory == null)
		p21File.Write("$");
	else if(OwnerHistory.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + OwnerHistory.EIN.ToString());
	p21File.Write(","); 
	if(Name == null)
		p21File.Write("$");
	else if(Name.IsDerived )
		p21File.Write("*");
	else
		Name.WriteToP21(p21File);
	p21File.Write(","); 
	if(Description == null)
		p21File.Write("$");
	else if(Description.IsDerived )
		p21File.Write("*");
	else
		Description.WriteToP21(p21File);
	p21File.Write(","); 
	RelatedObjects.WriteToP21(p21File); 
	p21File.Write(","); 
	// RelatingPropertyDefinition is inherited from the parent relationship and is written as a
	// reference in the same position the parent's record would use.
	if(RelatingPropertyDefinition == null)
		p21File.Write("$");
	else if(RelatingPropertyDefinition.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + RelatingPropertyDefinition.EIN.ToString());
	p21File.Write(","); 
	// Comes last because it is the only attribute this subclass adds.
	OverridingProperties.WriteToP21(p21File); 
	p21File.Write(")"); 	}
} 

/// <summary>
/// Has two optional ratio values and no parent attributes, so its record has exactly two fields.
/// </summary>
public class IfcRelaxation : P21Instance 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public IfcNormalisedRatioMeasure RelaxationValue; 
	
	[ImmediateAttribute]
	public IfcNormalisedRatioMeasure InitialStress; 
	
	public IfcRelaxation () : base() { }

	/// <summary>
	/// Example: with RelaxationValue null and InitialStress derived, this writes
	/// "IFCRELAXATION($,*)".
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(RelaxationValue == null)
		p21File.Write("$");
	else if(RelaxationValue.IsDerived )
		p21File.Write("*");
	else
		RelaxationValue.WriteToP21(p21File);
	p21File.Write(","); 
	if(InitialStress == null)
		p21File.Write("$");
	else if(InitialStress.IsDerived )
		p21File.Write("*");
	else
		InitialStress.WriteToP21(p21File);
	p21File.Write(")"); 	}
} 

/// <summary>
/// Declares four immediate attributes, which are written, and three inverse lists, which are not.
/// Subclasses inherit all seven.
/// </summary>
public class IfcRepresentation : P21Instance 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public IfcRepresentationContext ContextOfItems; 
	
	[ImmediateAttribute]
	public IfcLabel RepresentationIdentifier; 
	
	[ImmediateAttribute]
	public IfcLabel RepresentationType; 
	
	[ImmediateAttribute]
	public List<IfcRepresentationItem> Items; 
	
	/// <summary>
	/// Inverse attributes are not serialised by WriteToP21, so this and the next two lists never
	/// appear in the output.
	/// </summary>
	[InverseAttribute]
	public List<IfcRepresentationMap> RepresentationMap; 
	
	[InverseAttribute]
	public List<IfcPresentationLayerAssignment> LayerAssignments; 
	
	[InverseAttribute]
	public List<IfcProductRepresentation> OfProductRepresentation; 
	
	public IfcRepresentation () : base() { }

	/// <summary>
	/// Writes the context as a reference, the two labels inline, then the Items list, giving four
	/// fields in all.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(ContextOfItems == null)
		p21File.Write("$");
	else if(ContextOfItems.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + ContextOfItems.EIN.ToString());
	p21File.Write(","); 
	if(RepresentationIdentifier == null)
		p21File.Write("$");
	else if(RepresentationIdentifier.IsDerived )
		p21File.Write("*");
	else
		RepresentationIdentifier.WriteToP21(p21File);
	p21File.Write(","); 
	if(RepresentationType == null)
		p21File.Write("$");
	else if(RepresentationType.IsDerived )
		p21File.Write("*");
	else
		RepresentationType.WriteToP21(p21File);
	p21File.Write(","); 
	// Items is the final field; each element is handled by the list extension.
	Items.WriteToP21(p21File); 
	p21File.Write(")"); 	}
} 

/// <summary>
/// Adds only the inverse OfShapeAspect, so its record has the same four fields as its parent's.
/// </summary>
public class IfcShapeModel : IfcRepresentation 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[InverseAttribute]
	public List<IfcShapeAspect> OfShapeAspect; 
	
	public IfcShapeModel () : base() { }

	/// <summary>
	/// Same body as the parent's writer. The written name differs only through GetType().
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(ContextOfItems == null)
		p21File.Write("$");
	else if(ContextOfItems.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + ContextOfItems.EIN.ToString());
	p21File.Write(","); 
	if(RepresentationIdentifier == null)
		p21File.Write("$");
	else if(RepresentationIdentifier.IsDerived )
		p21File.Write("*");
	else
		RepresentationIdentifier.WriteToP21(p21File);
	p21File.Write(","); 
	if(RepresentationType == null)
		p21File.Write("$");
	else if(RepresentationType.IsDerived )
		p21File.Write("*");
	else
		RepresentationType.WriteToP21(p21File);
	p21File.Write(","); 
	Items.WriteToP21(p21File); 
	p21File.Write(")"); 	}
} 

/// <summary>
/// Adds no attributes. Its writer produces the parent's four fields under its own entity name.
/// </summary>
public class IfcStyleModel : IfcRepresentation 
{ 
#pragma warning disable 108
#pragma warning disable 414
	public IfcStyleModel () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(ContextOfItems == null)
		p21File.Write("$");
	else if(ContextOfItems.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + ContextOfItems.EIN.ToString());
	p21File.Write(","); 
	if(RepresentationIdentifier == null)
		p21File.Write("$");
	else if(RepresentationIdentifier.IsDerived )
		p21File.Write("*");
	else
		RepresentationIdentifier.WriteToP21(p21File);
	p21File.Write(","); 
	if(RepresentationType == null)
		p21File.Write("$");
	else if(RepresentationType.IsDerived )
		p21File.Write("*");
	else
		RepresentationType.WriteToP21(p21File);
	p21File.Write(","); 
	Items.WriteToP21(p21File); 
	p21File.Write(")"); 	}
} 

/// <summary>
/// Pairs a placement with a representation. The inverse MapUsage list is not written.
/// </summary>
public class IfcRepresentationMap : P21Instance 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public IfcAxis2Placement MappingOrigin; 
	
	[ImmediateAttribute]
	public IfcRepresentation MappedRepresentation; 
	
	[InverseAttribute]
	public List<IfcMappedItem> MapUsage; 
	
	public IfcRepresentationMap () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	// MappingOrigin is a wrapper type, so the null and IsDerived tests look at its Value, while
	// WriteToP21 is called on the wrapper itself to write the chosen value.
	if(MappingOrigin.Value == null)
		p21File.Write("$");
	else if(MappingOrigin.Value.IsDerived )
		p21File.Write("*");
	else
		MappingOrigin.WriteToP21(p21File);
	p21File.Write(","); 
	// MappedRepresentation is an entity and is written as "#EIN".
	if(MappedRepresentation == null)
		p21File.Write("$");
	else if(MappedRepresentation.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + MappedRepresentation.EIN.ToString());
	p21File.Write(")"); 	}
} 

/// <summary>
/// Writes the inherited swept-area attributes first, then its own Axis and Angle, four fields in
/// all.
/// </summary>
public class IfcRevolvedAreaSolid : IfcSweptAreaSolid 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public IfcAxis1Placement Axis; 
	
	[ImmediateAttribute]
	public IfcPlaneAngleMeasure Angle; 
	
	public IfcRevolvedAreaSolid () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	// SweptArea and Position are inherited entity references, each written as "#EIN" unless null
	// or derived.
	if(SweptArea == null)
		p21File.Write("$");
	else if(SweptArea.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + SweptArea.EIN.ToString());
	p21File.Write(","); 
	if(Position == null)
		p21File.Write("$");
	else if(Position.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + Position.EIN.ToString());
	p21File.Write(","); 
	if(Axis == null)
		p21File.Write("$");
	else if(Axis.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + Axis.EIN.ToString());
	p21File.Write(","); 
	// Angle is a measure value written inline, unlike Axis above, which is a reference.
	if(Angle == null)
		p21File.Write("$");
	else if(Angle.IsDerived )
		p21File.Write("*");
	else
		Angle.WriteToP21(p21File);
	p21File.Write(")"); 	}
} 

/// <summary>
/// Holds a section type and two profile references, written in declaration order.
/// </summary>
public class IfcSectionProperties : P21Instance 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public IfcSectionTypeEnum SectionType; 
	
	[ImmediateAttribute]
	public IfcProfileDef StartProfile; 
	
	[ImmediateAttribute]
	public IfcProfileDef EndProfile; 
	
	public IfcSectionProperties () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	// The enumeration attribute is treated like any other value object: null check, IsDerived
	// check, then its own writer.
	if(SectionType == null)
		p21File.Write("$");
	else if(SectionType.IsDerived )
		p21File.Write("*");
	else
		SectionType.WriteToP21(p21File);
	p21File.Write(","); 
	if(StartProfile == null)
		p21File.Write("$");
	else if(StartProfile.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + StartProfile.EIN.ToString());
	p21File.Write(","); 
	if(EndProfile == null)
		p21File.Write("$");
	else if(EndProfile.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + EndProfile.EIN.ToString());
	p21File.Write(")"); 	}
} 

/// <summary>
/// Has six attributes: three lengths, a role, a section reference and a list of bar properties.
/// </summary>
public class IfcSectionReinforcementProperties : P21Instance 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public IfcLengthMeasure LongitudinalStartPosition; 
	
	[ImmediateAttribute]
	public IfcLengthMeasure LongitudinalEndPosition; 
	
	[ImmediateAttribute]
	public IfcLengthMeasure TransversePosition; 
	
	[ImmediateAttribute]
	public IfcReinforcingBarRoleEnum ReinforcementRole; 
	
	[ImmediateAttribute]
	public IfcSectionProperties SectionDefinition; 
	
	[ImmediateAttribute]
	public List<IfcReinforcementBarProperties> CrossSectionReinforcementDefinitions; 
	
	public IfcSectionReinforcementProperties () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(LongitudinalStartPosition == null)
		p21File.Write("$");
	else if(LongitudinalStartPosition.IsDerived )
		p21File.Write("*");
	else
		LongitudinalStartPosition.WriteToP21(p21File);
	p21File.Write(","); 
	if(LongitudinalEndPosition == null)
		p21File.Write("$");
	else if(LongitudinalEndPosition.IsDerived )
		p21File.Write("*");
	else
		LongitudinalEndPosition.WriteToP21(p21File);
	p21File.Write(","); 
	if(TransversePosition == null)
		p21File.Write("$");
	else if(TransversePosition.IsDerived )
		p21File.Write("*");
	else
		TransversePosition.WriteToP21(p21File);
	p21File.Write(","); 
	// The role goes through the same null and derived test as the measures, so an unset role is
	// written as "$".
	if(ReinforcementRole == null)
		p21File.Write("$");
	else if(ReinforcementRole.IsDerived )
		p21File.Write("*");
	else
		ReinforcementRole.WriteToP21(p21File);
	p21File.Write(","); 
	if(SectionDefinition == null)
		p21File.Write("$");
	else if(SectionDefinition.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + SectionDefinition.EIN.ToString());
	p21File.Write(","); 
	// The bar-properties list closes the record and is written by the list extension without a "$"
	// branch.
	CrossSectionReinforcementDefinitions.WriteToP21(p21File); 
	p21File.Write(")"); 	}
} 

/// <summary>
/// Unlike the other classes here, its record starts with a list, followed by two optional texts, a
/// LOGICAL and a reference.
/// </summary>
public class IfcShapeAspect : P21Instance 
{ 
#pragma warning disable 108
#pragma warning disable 414
	[ImmediateAttribute]
	public List<IfcShapeModel> ShapeRepresentations; 
	
	[ImmediateAttribute]
	public IfcLabel Name; 
	
	[ImmediateAttribute]
	public IfcText Description; 
	
	[ImmediateAttribute]
	public LOGICAL ProductDefinitional; 
	
	[ImmediateAttribute]
	public IfcProductDefinitionShape PartOfProductDefinitionShape; 
	
	public IfcShapeAspect () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	// The list comes first, so no comma is written before it.
	ShapeRepresentations.WriteToP21(p21File); 
	p21File.Write(","); 
	if(Name == null)
		p21File.Write("$");
	else if(Name.IsDerived )
		p21File.Write("*");
	else
		Name.WriteToP21(p21File);
	p21File.Write(","); 
	if(Description == null)
		p21File.Write("$");
	else if(Description.IsDerived )
		p21File.Write("*");
	else
		Description.WriteToP21(p21File);
	p21File.Write(","); 
	// ProductDefinitional is a LOGICAL object and can therefore be null, which gives "$", or
	// derived, which gives "*".
	if(ProductDefinitional == null)
		p21File.Write("$");
	else if(ProductDefinitional.IsDerived )
		p21File.Write("*");
	else
		ProductDefinitional.WriteToP21(p21File);
	p21File.Write(","); 
	if(PartOfProductDefinitionShape == null)
		p21File.Write("$");
	else if(PartOfProductDefinitionShape.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + PartOfProductDefinitionShape.EIN.ToString());
	p21File.Write(")"); 	}
} 

/// <summary>
/// Adds no attributes to IfcShapeModel. Its writer produces the same four fields under its own
/// entity name.
/// </summary>
public class IfcShapeRepresentation : IfcShapeModel 
{ 
#pragma warning disable 108
#pragma warning disable 414
	public IfcShapeRepresentation () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(ContextOfItems == null)
		p21File.Write("$");
	else if(ContextOfItems.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + ContextOfItems.EIN.ToString());
	p21File.Write(","); 
	if(RepresentationIdentifier == null)
		p21File.Write("$");
	else if(RepresentationIdentifier.IsDerived )
		p21File.Write("*");
	else
		RepresentationIdentifier.WriteToP21(p21File);
	p21File.Write(","); 
	if(RepresentationType == null)
		p21File.Write("$");
	else if(RepresentationType.IsDerived )
		p21File.Write("*");
	else
		RepresentationType.WriteToP21(p21File);
	p21File.Write(","); 
	Items.WriteToP21(p21File); 
	p21File.Write(")"); 	}
} 

/// <summary>
/// Like IfcShapeRepresentation, it only changes the entity name written. The fields and their order
/// are unchanged.
/// </summary>
public class IfcTopologyRepresentation : IfcShapeModel 
{ 
#pragma warning disable 108
#pragma warning disable 414
	public IfcTopologyRepresentation () : base() { }

	public override void WriteToP21(StreamWriter p21File)
	{
	p21File.Write(this.GetType().Name.ToUpper());
	p21File.Write("(");
	if(ContextOfItems == null)
		p21File.Write("$");
	else if(ContextOfItems.IsDerived )
		p21File.Write("*");
	else
		p21File.Write("#" + ContextOfItems.EIN.ToString());
	p21File.Write(","); 
	if(RepresentationIdentifier == null)
		p21File.Write("$");
	else if(RepresentationIdentifier.IsDerived )
		p21File.Write("*");
	else
		RepresentationIdentifier.WriteToP21(p21File);
	p21File.Write(","); 
	if(RepresentationType == null)
		p21File.Write("$");
	else if(RepresentationType.IsDerived )
		p21File.Write("*");
	else
		RepresentationType.WriteToP21(p21File);
	p21File.Write(","); 
	Items.WriteToP21(p21File); 
	p21File.Write(")"); 	}
} 
} 

/*
 * Serializes a slab type into one Part 21 entity instance made of the upper-cased class name and a
 * parenthesized, comma-separated attribute list. The list holds the nine inherited attributes in
 * order and then PredefinedType, and each value's position must match the entity's attribute
 * order. A null optional value writes $, a derived one writes *, and any other value writes
 * itself; OwnerHistory is written as a #EIN reference.
 */
using System;
using System.IO;

using IfcBase;


using EbInstanceModel; 
namespace IFC2X3 { public class IfcSlabType : IfcBuildingElementType {
	[Immediate]
public IfcSlabTypeEnum PredefinedType;
	public IfcSlabType (  ) 
	{
	}


	public override void WriteToP21( StreamWriter p21File ) {
		// Yields IFCSLABTYPE for this class.
		p21File.Write( GetType().Name.ToUpper() );
		p21File.Write( "(" );
		if ( null == GlobalId ) p21File.Write( "$" );
		else if ( GlobalId.IsDerived ) p21File.Write( "*" );
		else GlobalId.WriteToP21( p21File );
		p21File.Write( "," );
		// For example, GlobalId null and OwnerHistory EIN 40 begin the output as
		// IFCSLABTYPE($,#40.
		if ( null == OwnerHistory ) p21File.Write( "$" );
		else if ( OwnerHistory.IsDerived ) p21File.Write( "*" );
		else p21File.Write( "#" + OwnerHistory.EIN );
		p21File.Write( "," );
		if ( null == Name ) p21File.Write( "$" );
		else if ( Name.IsDerived ) p21File.Write( "*" );
		else Name.WriteToP21( p21File );
		p21File.Write( "," );
		if ( null == Description ) p21File.Write( "$" );
		else if ( Description.IsDerived ) p21File.Write( "*" );
		else Description.WriteToP21( p21File );
		p21File.Write( "," );
		if ( null == ApplicableOccurrence ) p21File.Write( "$" );
		else if ( ApplicableOccurrence.IsDerived ) p21File.Write( "*" );
		else ApplicableOccurrence.WriteToP21( p21File );
		p21File.Write( "," );
		// These two list attributes are written without the $ or * checks used for the other
		// slots.
		HasPropertySets.WriteToP21( p21File );
		p21File.Write( "," );
		RepresentationMaps.WriteToP21( p21File );
		p21File.Write( "," );
		if ( null == Tag ) p21File.Write( "$" );
		else if ( Tag.IsDerived ) p21File.Write( "*" );
		else Tag.WriteToP21( p21File );
		p21File.Write( "," );
		if ( null == ElementType ) p21File.Write( "$" );
		else if ( ElementType.IsDerived ) p21File.Write( "*" );
		else ElementType.WriteToP21( p21File );
		p21File.Write( "," );
		// The slab-specific PredefinedType closes the list as its tenth value.
		if ( null == PredefinedType ) p21File.Write( "$" );
		else if ( PredefinedType.IsDerived ) p21File.Write( "*" );
		else PredefinedType.WriteToP21( p21File );
		p21File.Write( ")" );
	}
}
}

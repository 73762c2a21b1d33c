/*
 * Writes a wall type as a single Part 21 entity instance: the upper-cased class name followed by a
 * parenthesized, comma-separated list of its attributes. Nine inherited attributes come first in
 * fixed order and PredefinedType is added last. Null optional values print $, derived ones print
 * *, and set values call their own WriteToP21; OwnerHistory alone is written as #EIN. Because the
 * slots are positional, changing the order would shift later values.
 */
using System;
using System.IO;

using IfcBase;


using EbInstanceModel; 
namespace IFC2X3 { public class IfcWallType : IfcBuildingElementType {
	[Immediate]
public IfcWallTypeEnum PredefinedType;
	public IfcWallType (  ) 
	{
	}


	public override void WriteToP21( StreamWriter p21File ) {
		// For this class the keyword is IFCWALLTYPE.
		p21File.Write( GetType().Name.ToUpper() );
		p21File.Write( "(" );
		if ( null == GlobalId ) p21File.Write( "$" );
		else if ( GlobalId.IsDerived ) p21File.Write( "*" );
		else GlobalId.WriteToP21( p21File );
		p21File.Write( "," );
		// An OwnerHistory with EIN 5 writes #5 rather than its contents.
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
		// The two list slots have no null or derived branch and always delegate to their own
		// writers.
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
		// The wall-specific PredefinedType is the tenth and last value, written after ElementType.
		if ( null == PredefinedType ) p21File.Write( "$" );
		else if ( PredefinedType.IsDerived ) p21File.Write( "*" );
		else PredefinedType.WriteToP21( p21File );
		p21File.Write( ")" );
	}
}
}

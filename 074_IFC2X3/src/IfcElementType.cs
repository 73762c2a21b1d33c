/*
 * Serializes an element type as one positional Part 21 entity instance: the upper-cased runtime
 * class name, then its attributes in declared order inside parentheses and separated by commas.
 * Each optional attribute becomes $ when null, * when flagged derived, or otherwise its own P21
 * text.
 */
using System;
using System.IO;

using IfcBase;


using EbInstanceModel; 
namespace IFC2X3 { public class IfcElementType : IfcTypeProduct {
	[Immediate]
public IfcLabel ElementType;
	public IfcElementType (  ) 
	{
	}


	public override void WriteToP21( StreamWriter p21File ) {
		// The keyword comes from the runtime type rather than a literal, so for this class it is
		// IFCELEMENTTYPE.
		p21File.Write( GetType().Name.ToUpper() );
		p21File.Write( "(" );
		if ( null == GlobalId ) p21File.Write( "$" );
		else if ( GlobalId.IsDerived ) p21File.Write( "*" );
		else GlobalId.WriteToP21( p21File );
		p21File.Write( "," );
		// OwnerHistory is written as a reference to another instance by its EIN instead of being
		// inlined, so EIN 12 gives #12.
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
		// The two lists skip the $ and * branches and are handed straight to their own writers.
		HasPropertySets.WriteToP21( p21File );
		p21File.Write( "," );
		RepresentationMaps.WriteToP21( p21File );
		p21File.Write( "," );
		if ( null == Tag ) p21File.Write( "$" );
		else if ( Tag.IsDerived ) p21File.Write( "*" );
		else Tag.WriteToP21( p21File );
		p21File.Write( "," );
		// ElementType is the one attribute added at this level, so it goes last, after the eight
		// inherited slots.
		if ( null == ElementType ) p21File.Write( "$" );
		else if ( ElementType.IsDerived ) p21File.Write( "*" );
		else ElementType.WriteToP21( p21File );
		p21File.Write( ")" );
	}
}
}

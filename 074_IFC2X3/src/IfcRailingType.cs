/*
 * Produces the Part 21 text for a railing type: its upper-cased class name and a parenthesized
 * list of ten attributes, nine inherited plus PredefinedType. Each value sits in a fixed position,
 * so the write order must follow the entity's attribute order exactly. An optional value prints $
 * if null, * if marked derived, or otherwise its own serialization; OwnerHistory is the exception
 * and is written as a #EIN reference.
 */
using System;
using System.IO;

using IfcBase;


using EbInstanceModel; 
namespace IFC2X3 { public class IfcRailingType : IfcBuildingElementType {
	[Immediate]
public IfcRailingTypeEnum PredefinedType;
	public IfcRailingType (  ) 
	{
	}


	public override void WriteToP21( StreamWriter p21File ) {
		p21File.Write( GetType().Name.ToUpper() );
		p21File.Write( "(" );
		if ( null == GlobalId ) p21File.Write( "$" );
		else if ( GlobalId.IsDerived ) p21File.Write( "*" );
		else GlobalId.WriteToP21( p21File );
		p21File.Write( "," );
		// OwnerHistory is referenced by entity number, not inlined: an EIN of 3 writes #3.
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
		// The lists are delegated whole, with no null or derived check here, and fill slots six
		// and seven.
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
		// Only this final slot is specific to railings; the closing parenthesis follows it
		// directly.
		if ( null == PredefinedType ) p21File.Write( "$" );
		else if ( PredefinedType.IsDerived ) p21File.Write( "*" );
		else PredefinedType.WriteToP21( p21File );
		p21File.Write( ")" );
	}
}
}

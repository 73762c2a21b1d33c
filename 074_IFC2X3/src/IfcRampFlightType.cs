/*
 * Writes a ramp flight type as a single Part 21 instance: the upper-cased runtime class name, then
 * its ten attributes in declaration order, comma-separated inside parentheses. Nine attributes
 * come from the base types and PredefinedType is appended last. Optional values become $ when
 * null, * when derived, or their own P21 output otherwise. The sequence is positional, so every
 * block must stay in this order.
 */
using System;
using System.IO;

using IfcBase;


using EbInstanceModel; 
namespace IFC2X3 { public class IfcRampFlightType : IfcBuildingElementType {
	[Immediate]
public IfcRampFlightTypeEnum PredefinedType;
	public IfcRampFlightType (  ) 
	{
	}


	public override void WriteToP21( StreamWriter p21File ) {
		// The keyword written for this class is IFCRAMPFLIGHTTYPE.
		p21File.Write( GetType().Name.ToUpper() );
		p21File.Write( "(" );
		if ( null == GlobalId ) p21File.Write( "$" );
		else if ( GlobalId.IsDerived ) p21File.Write( "*" );
		else GlobalId.WriteToP21( p21File );
		p21File.Write( "," );
		// When OwnerHistory is present and not derived, only its EIN is written, prefixed with #,
		// e.g. #21.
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
		// PredefinedType follows ElementType as the last attribute, and no comma comes after it.
		if ( null == PredefinedType ) p21File.Write( "$" );
		else if ( PredefinedType.IsDerived ) p21File.Write( "*" );
		else PredefinedType.WriteToP21( p21File );
		p21File.Write( ")" );
	}
}
}

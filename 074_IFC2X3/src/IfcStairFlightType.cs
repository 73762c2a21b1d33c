/*
 * Builds the Part 21 instance text for a stair flight type: its upper-cased class name, then ten
 * attribute values in order inside parentheses. The first nine are inherited from the base types,
 * and PredefinedType comes last. Each optional value writes $ if null, * if derived, or its own
 * P21 form otherwise, while OwnerHistory becomes a #EIN reference. Because the slots are
 * positional, reordering the blocks would misplace values.
 */
using System;
using System.IO;

using IfcBase;


using EbInstanceModel; 
namespace IFC2X3 { public class IfcStairFlightType : IfcBuildingElementType {
	[Immediate]
public IfcStairFlightTypeEnum PredefinedType;
	public IfcStairFlightType (  ) 
	{
	}


	public override void WriteToP21( StreamWriter p21File ) {
		// The runtime type name upper-cased gives IFCSTAIRFLIGHTTYPE.
		p21File.Write( GetType().Name.ToUpper() );
		p21File.Write( "(" );
		if ( null == GlobalId ) p21File.Write( "$" );
		else if ( GlobalId.IsDerived ) p21File.Write( "*" );
		else GlobalId.WriteToP21( p21File );
		p21File.Write( "," );
		// An OwnerHistory whose EIN is 9 is written as #9 and points to that separately written
		// instance.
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
		// Both lists delegate directly to their own writers, with no $ or * branch at this level.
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
		// Appended after the inherited ElementType as the final slot, just before the closing
		// parenthesis.
		if ( null == PredefinedType ) p21File.Write( "$" );
		else if ( PredefinedType.IsDerived ) p21File.Write( "*" );
		else PredefinedType.WriteToP21( p21File );
		p21File.Write( ")" );
	}
}
}

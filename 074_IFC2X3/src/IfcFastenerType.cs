using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes one record whose attributes follow the inherited order of the type chain, ending with
	/// Tag and ElementType. A reader matches values by position, so the order must not change.
	/// </summary>
	public class IfcFastenerType : IfcElementComponentType
	{
		public IfcFastenerType() {}
		public override void WriteToP21(StreamWriter p21File)
		{
   			// The keyword is the runtime type name in upper case, so a subclass that inherits this
   			// method would write its own name with this attribute list.
   			p21File.Write( GetType().Name.ToUpper() );
   			p21File.Write("(");
   			if (GlobalId == null)
   				p21File.Write("$");
// Start of EReference definition： GlobalId:IfcGloballyUniqueId [0:1]
   			else if (GlobalId.IsDerived)
   				p21File.Write("*");
   			else
   				GlobalId.WriteToP21(p21File);
// End of EReference definition： GlobalId:IfcGloballyUniqueId [0:1]
   			p21File.Write(",");
   			// An owner history is linked by its record number rather than written inline, so it
   			// must have its own EIN before this record is written.
   			if (OwnerHistory == null)
   				p21File.Write("$");
// Start of EInstanceAttributeExpression_entity definition： OwnerHistory:IfcOwnerHistory [0:1]
   			else if (OwnerHistory.IsDerived)
   				p21File.Write("*");
   			else
   				p21File.Write("#"+OwnerHistory.EIN.ToString()); //not a header entity
// End of EInstanceAttributeExpression_entity definition： OwnerHistory:IfcOwnerHistory [0:1]
   			p21File.Write(",");
   			if (Name == null)
   				p21File.Write("$");
// Start of EReference definition： Name:IfcLabel [0:1]
   			else if (Name.IsDerived)
   				p21File.Write("*");
   			else
   				Name.WriteToP21(p21File);
// End of EReference definition： Name:IfcLabel [0:1]
   			p21File.Write(",");
   			if (Description == null)
   				p21File.Write("$");
// Start of EReference definition： Description:IfcText [0:1]
   			else if (Description.IsDerived)
   				p21File.Write("*");
   			else
   				Description.WriteToP21(p21File);
// End of EReference definition： Description:IfcText [0:1]
   			p21File.Write(",");
   			if (ApplicableOccurrence == null)
   				p21File.Write("$");
// Start of EReference definition： ApplicableOccurrence:IfcLabel [0:1]
   			else if (ApplicableOccurrence.IsDerived)
   				p21File.Write("*");
   			else
   				ApplicableOccurrence.WriteToP21(p21File);
// End of EReference definition： ApplicableOccurrence:IfcLabel [0:1]
   			p21File.Write(",");
			// The two lists are written with no null check here, so an unset list reaches the list
			// writer as it is. A reader sees them as the sixth and seventh values.
			HasPropertySets.WriteToP21<IfcPropertySetDefinition>(p21File);
   			p21File.Write(",");
			RepresentationMaps.WriteToP21<IfcRepresentationMap>(p21File);
   			p21File.Write(",");
   			// Tag and ElementType come after the two lists and are each still separated by a
   			// comma. A dropped separator shifts every later value.
   			if (Tag == null)
   				p21File.Write("$");
// Start of EReference definition： Tag:IfcLabel [0:1]
   			else if (Tag.IsDerived)
   				p21File.Write("*");
   			else
   				Tag.WriteToP21(p21File);
// End of EReference definition： Tag:IfcLabel [0:1]
   			p21File.Write(",");
   			if (ElementType == null)
   				p21File.Write("$");
// Start of EReference definition： ElementType:IfcLabel [0:1]
   			else if (ElementType.IsDerived)
   				p21File.Write("*");
   			else
   				ElementType.WriteToP21(p21File);
// End of EReference definition： ElementType:IfcLabel [0:1]
   			p21File.Write(")");
		}
	}
}

using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes the same nine values as the other element types. Readers tell records apart only by
	/// the keyword, which comes from the runtime type name in upper case.
	/// </summary>
	public class IfcSpatialStructureElementType : IfcElementType
	{
		public IfcSpatialStructureElementType() {}
		public override void WriteToP21(StreamWriter p21File)
		{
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
   			// A null owner history gives "$" and a derived one gives "*". Otherwise it is the link
   			// "#" plus EIN, which requires a numbered record.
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
			// The property sets come before the representation maps, matching the declared order.
			// Neither list is checked for null before it is written.
			HasPropertySets.WriteToP21<IfcPropertySetDefinition>(p21File);
   			p21File.Write(",");
			RepresentationMaps.WriteToP21<IfcRepresentationMap>(p21File);
   			p21File.Write(",");
   			if (Tag == null)
   				p21File.Write("$");
// Start of EReference definition： Tag:IfcLabel [0:1]
   			else if (Tag.IsDerived)
   				p21File.Write("*");
   			else
   				Tag.WriteToP21(p21File);
// End of EReference definition： Tag:IfcLabel [0:1]
   			p21File.Write(",");
   			// The final value closes the record with ")". Any value added after it would need a
   			// "," here so that the positions stay aligned.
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

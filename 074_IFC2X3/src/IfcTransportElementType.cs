using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes ten values: the nine inherited from the element type, then PredefinedType. Subclasses
	/// of the element type that add no field end after ElementType instead.
	/// </summary>
	public class IfcTransportElementType : IfcElementType
	{
		/// <summary>
		/// This is the only field declared here. It is written last, after ElementType.
		/// </summary>
		[ImmediateAttribute]
		public IfcTransportElementTypeEnum PredefinedType;
		public IfcTransportElementType() {}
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
   			// The owner history is written as a link to its record number, so the referenced
   			// record needs an EIN in the same output.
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
			// The lists have no null guard. Each one fills exactly one value position, so it must
			// write a single list or marker.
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
   			// ElementType ends with "," here and not with ")", because PredefinedType still
   			// follows it.
   			if (ElementType == null)
   				p21File.Write("$");
// Start of EReference definition： ElementType:IfcLabel [0:1]
   			else if (ElementType.IsDerived)
   				p21File.Write("*");
   			else
   				ElementType.WriteToP21(p21File);
// End of EReference definition： ElementType:IfcLabel [0:1]
   			p21File.Write(",");
   			// A missing predefined type is written as "$", like the other optional values.
   			// Otherwise the enum value writes itself, and its own IsDerived can turn it into "*".
   			if (PredefinedType == null)
   				p21File.Write("$");
// Start of EReference definition： PredefinedType:IfcTransportElementTypeEnum [0:1]
   			else if (PredefinedType.IsDerived)
   				p21File.Write("*");
   			else
   				PredefinedType.WriteToP21(p21File);
// End of EReference definition： PredefinedType:IfcTransportElementTypeEnum [0:1]
   			p21File.Write(")");
		}
	}
}

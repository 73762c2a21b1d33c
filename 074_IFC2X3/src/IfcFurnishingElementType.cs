using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes the nine values of an element type in the inherited order. The keyword comes from
	/// GetType(), so a subclass without its own override writes its own name.
	/// </summary>
	public class IfcFurnishingElementType : IfcElementType
	{
		public IfcFurnishingElementType() {}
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
   			// The owner history becomes a link "#" plus its EIN. Its record must get a number in
   			// the same file for the link to resolve.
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
			// Both lists are written without a null check. Each one still fills one
			// comma-separated position, the sixth and seventh.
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
   			// ElementType is the last value, so it is followed by ")". A subclass that adds values
   			// has to write "," here instead, as the predefined-type classes do.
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

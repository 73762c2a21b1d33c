using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes ten values in the inherited order, with PredefinedType appended last. The keyword
	/// comes from the runtime type name in upper case.
	/// </summary>
	public class IfcEvaporatorType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// This is the only attribute declared here, so it takes the tenth and last position.
		/// </summary>
		[ImmediateAttribute]
		public IfcEvaporatorTypeEnum PredefinedType;
		public IfcEvaporatorType() {}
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
   			// The owner history is written as a link "#" plus its record number, so it needs an
   			// EIN in the same file.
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
			// The lists take the sixth and seventh positions. They are written with no null check,
			// unlike the single values around them.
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
   			// A comma follows ElementType because one more value comes after it. Dropping it would
   			// merge the ninth and tenth values.
   			if (ElementType == null)
   				p21File.Write("$");
// Start of EReference definition： ElementType:IfcLabel [0:1]
   			else if (ElementType.IsDerived)
   				p21File.Write("*");
   			else
   				ElementType.WriteToP21(p21File);
// End of EReference definition： ElementType:IfcLabel [0:1]
   			p21File.Write(",");
   			// The predefined type is "$" when null and "*" when derived. Otherwise the enum value
   			// writes itself before the closing ")".
   			if (PredefinedType == null)
   				p21File.Write("$");
// Start of EReference definition： PredefinedType:IfcEvaporatorTypeEnum [0:1]
   			else if (PredefinedType.IsDerived)
   				p21File.Write("*");
   			else
   				PredefinedType.WriteToP21(p21File);
// End of EReference definition： PredefinedType:IfcEvaporatorTypeEnum [0:1]
   			p21File.Write(")");
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes one record with six values. The two declared fields come after the four inherited
	/// ones and are written in that order.
	/// </summary>
	public class IfcElementQuantity : IfcPropertySetDefinition
	{
		[ImmediateAttribute]
		public IfcLabel MethodOfMeasurement;
		[ImmediateAttribute]
		public List<IfcPhysicalQuantity> Quantities;
		public IfcElementQuantity() {}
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
   			// The owner history is written as a link "#" plus its record number, so it must
   			// already have an EIN.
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
   			// A null method of measurement is written as "$", which keeps the fifth position
   			// filled and the quantities list in sixth place.
   			if (MethodOfMeasurement == null)
   				p21File.Write("$");
// Start of EReference definition： MethodOfMeasurement:IfcLabel [0:1]
   			else if (MethodOfMeasurement.IsDerived)
   				p21File.Write("*");
   			else
   				MethodOfMeasurement.WriteToP21(p21File);
// End of EReference definition： MethodOfMeasurement:IfcLabel [0:1]
   			p21File.Write(",");
			// Quantities has no null check, unlike the single values, so an unset list goes to the
			// list writer as it is. It is the last value, so it is followed by ")" and not by a
			// comma.
			Quantities.WriteToP21<IfcPhysicalQuantity>(p21File);
   			p21File.Write(")");
		}
	}
}

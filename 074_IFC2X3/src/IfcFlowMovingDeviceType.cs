/*
 * Writes a flow moving device type as a Part 21 record with the nine attributes inherited from its
 * supertypes and none of its own. IfcCompressorType repeats this same sequence and appends
 * PredefinedType, so the order here must stay in step with it.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcFlowMovingDeviceType : IfcDistributionFlowElementType
	{

		public IfcFlowMovingDeviceType() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			// The runtime type name is used, so IfcFlowMovingDeviceType prints
			// IFCFLOWMOVINGDEVICETYPE(.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(GlobalId == null) p21File.Write("$");
			else if(GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if(OwnerHistory == null) p21File.Write("$");
			else if(OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN.ToString());
			p21File.Write(",");
			if(Name == null) p21File.Write("$");
			else if(Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null) p21File.Write("$");
			else if(Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if(ApplicableOccurrence == null) p21File.Write("$");
			else if(ApplicableOccurrence.IsDerived) p21File.Write("*");
			else ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");
			// HasPropertySets and RepresentationMaps are written by their own WriteToP21, without
			// the $ or * tests used for single values.
			HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if(Tag == null) p21File.Write("$");
			else if(Tag.IsDerived) p21File.Write("*");
			else Tag.WriteToP21(p21File);
			p21File.Write(",");
			if(ElementType == null) p21File.Write("$");
			else if(ElementType.IsDerived) p21File.Write("*");
			else ElementType.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}

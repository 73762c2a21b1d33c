/*
 * Writes an IfcSubContractResource as a Part 21 record: the nine IfcConstructionResource
 * attributes, then SubContractor and JobDescription. SubContractor is a select type. Its null and
 * derived checks look at the wrapped Value, while the writing itself goes through the wrapper.
 */
using System;

using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// ENTITY IfcSubContractResource
	///  SUBTYPE OF IfcConstructionResource;
	///  SubContractor : OPTIONAL IfcActorSelect;
	///  JobDescription : OPTIONAL IfcText;
	/// END_ENTITY;
	/// </summary>
	public class IfcSubContractResource : IfcConstructionResource
	{

		/// <summary>
		/// Select-typed field. Whether it counts as set is decided by its Value, not by the field
		/// itself.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcActorSelect  SubContractor;
		[EbInstanceModel.ImmediateAttribute()]
		public IFC2X3.IfcText  JobDescription;

		public IfcSubContractResource() { }
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (this.GlobalId == null) p21File.Write("$"); else { if (this.GlobalId.IsDerived)p21File.Write("*"); else this.GlobalId.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.OwnerHistory == null) p21File.Write("$"); else { if (this.OwnerHistory.IsDerived)p21File.Write("*"); else p21File.Write("#"+this.OwnerHistory.EIN); }
			p21File.Write(",");
			if (this.Name == null) p21File.Write("$"); else { if (this.Name.IsDerived)p21File.Write("*"); else this.Name.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.Description == null) p21File.Write("$"); else { if (this.Description.IsDerived)p21File.Write("*"); else this.Description.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.ObjectType == null) p21File.Write("$"); else { if (this.ObjectType.IsDerived)p21File.Write("*"); else this.ObjectType.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.ResourceIdentifier == null) p21File.Write("$"); else { if (this.ResourceIdentifier.IsDerived)p21File.Write("*"); else this.ResourceIdentifier.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.ResourceGroup == null) p21File.Write("$"); else { if (this.ResourceGroup.IsDerived)p21File.Write("*"); else this.ResourceGroup.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.ResourceConsumption == null) p21File.Write("$"); else { if (this.ResourceConsumption.IsDerived)p21File.Write("*"); else this.ResourceConsumption.WriteToP21(p21File); }
			p21File.Write(",");
			if (this.BaseQuantity == null) p21File.Write("$"); else { if (this.BaseQuantity.IsDerived)p21File.Write("*"); else p21File.Write("#"+this.BaseQuantity.EIN); }
			p21File.Write(",");
			// The cast to object makes the null test a plain reference comparison, bypassing any
			// == operator the Value's type might define. IsDerived is read from Value, but
			// SubContractor.WriteToP21 writes the output.
			if ((object)this.SubContractor.Value == null) p21File.Write("$"); else { if (this.SubContractor.Value.IsDerived)p21File.Write("*"); else this.SubContractor.WriteToP21(p21File); }
			p21File.Write(",");
			// JobDescription is the eleventh and last value, written with the usual "$"/"*" rule.
			if (this.JobDescription == null) p21File.Write("$"); else { if (this.JobDescription.IsDerived)p21File.Write("*"); else this.JobDescription.WriteToP21(p21File); }
			p21File.Write(")");
		}




	} //Class

}  //Namespace

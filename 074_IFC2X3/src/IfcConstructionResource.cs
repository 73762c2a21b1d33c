/*
 * Defines the shared base for construction resources: four optional attributes added to those of
 * IfcResource, and a Part 21 writer that emits all nine in order. Every subtype in this document
 * repeats these nine writes verbatim and then appends its own fields. Changing the order or the
 * null/derived handling here therefore means changing each subtype too.
 */
using System;

using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// ENTITY IfcConstructionResource
	///  ABSTRACT SUPERTYPE OF(ONEOF(IfcConstructionEquipmentResource, IfcConstructionMaterialResource, IfcConstructionProductResource, IfcCrewResource, IfcLaborResource, IfcSubContractResource))
	///  SUBTYPE OF IfcResource;
	///  ResourceIdentifier : OPTIONAL IfcIdentifier;
	///  ResourceGroup : OPTIONAL IfcLabel;
	///  ResourceConsumption : OPTIONAL IfcResourceConsumptionEnum;
	///  BaseQuantity : OPTIONAL IfcMeasureWithUnit;
	/// END_ENTITY;
	/// </summary>
	public class IfcConstructionResource : IfcResource
	{

		/// <summary>
		/// Like the other fields marked ImmediateAttribute in these classes, this one is written by
		/// WriteToP21, whereas the inverse ResourceOf in IfcResource is not.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IFC2X3.IfcIdentifier  ResourceIdentifier;
		[EbInstanceModel.ImmediateAttribute()]
		public IFC2X3.IfcLabel  ResourceGroup;
		[EbInstanceModel.ImmediateAttribute()]
		public IFC2X3.IfcResourceConsumptionEnum  ResourceConsumption;
		/// <summary>
		/// Held as a reference to a separate instance. Serialization writes its EIN as "#n" rather
		/// than the measure itself.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IFC2X3.IfcMeasureWithUnit  BaseQuantity;

		public IfcConstructionResource() { }
		public override void WriteToP21(StreamWriter p21File)
		{
			// The record begins with the upper-cased runtime type name. An instance of a subclass
			// without its own override is therefore still labelled by its real class.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Every attribute follows the same three-way rule: null becomes "$" (unset), IsDerived
			// becomes "*", and otherwise the value serializes itself.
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
			p21File.Write(")");
		}




	} //Class

}  //Namespace

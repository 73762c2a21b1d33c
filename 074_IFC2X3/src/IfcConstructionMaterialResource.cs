/*
 * Serializes an IfcConstructionMaterialResource as one STEP Part 21 entity record. The record is
 * the upper-cased runtime type name, then every attribute inside parentheses, separated by commas.
 * The nine attributes inherited through IfcResource and IfcConstructionResource come first,
 * followed by Suppliers and UsageRatio. Each value's position must therefore match the EXPRESS
 * declaration order.
 */
using System;

using System.IO;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// ENTITY IfcConstructionMaterialResource
	///  SUBTYPE OF IfcConstructionResource;
	///  Suppliers : OPTIONAL SET [1:?] OF IfcActorSelect;
	///  UsageRatio : OPTIONAL IfcRatioMeasure;
	/// END_ENTITY;
	/// </summary>
	public class IfcConstructionMaterialResource : IfcConstructionResource
	{

		/// <summary>
		/// Optional set of suppliers. The whole list is handed to ListExtensions.WriteToP21, so
		/// this method does not test it for null itself.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public List<IFC2X3.IfcActorSelect>  Suppliers;
		[EbInstanceModel.ImmediateAttribute()]
		public IFC2X3.IfcRatioMeasure  UsageRatio;

		public IfcConstructionMaterialResource() { }
		/// <summary>
		/// Each optional attribute writes "$" when null, "*" when its IsDerived flag is set, and
		/// otherwise its own value. OwnerHistory and BaseQuantity are written as "#" plus the
		/// referenced instance's EIN rather than inline.
		/// </summary>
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
			// Suppliers is the tenth value. Unlike the other attributes, it goes through the
			// shared list writer instead of the null/derived check.
			ListExtensions.WriteToP21(this.Suppliers, p21File);
			p21File.Write(",");
			if (this.UsageRatio == null) p21File.Write("$"); else { if (this.UsageRatio.IsDerived)p21File.Write("*"); else this.UsageRatio.WriteToP21(p21File); }
			p21File.Write(")");
		}




	} //Class

}  //Namespace

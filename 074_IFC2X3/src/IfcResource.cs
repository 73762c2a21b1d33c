/*
 * Base resource entity that adds only the inverse ResourceOf list. Its writer emits the five
 * inherited attributes GlobalId, OwnerHistory, Name, Description and ObjectType, in that order.
 */
using System;

using System.IO;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// ENTITY IfcResource
	///  ABSTRACT SUPERTYPE OF(ONEOF(IfcConstructionResource, IfcEquipmentResource))
	///  SUBTYPE OF IfcObject;
	///  ResourceOf : SET [0:1] OF IfcRelAssignsToResource FOR RelatingResource;
	/// END_ENTITY;
	/// </summary>
	public class IfcResource : IfcObject
	{

		/// <summary>
		/// Inverse relationship list. WriteToP21 does not write it, so only the inherited
		/// attributes appear in the record.
		/// </summary>
		[EbInstanceModel.InverseAttribute()]
		public List<IfcRelAssignsToResource>  ResourceOf;

		public IfcResource() { }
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
			// The record ends after ObjectType. The subclasses shown here extend this sequence by
			// repeating these five writes before their own.
			p21File.Write(")");
		}




	} //Class

}  //Namespace

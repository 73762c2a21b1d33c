/*
 * Writes an IfcConstructionProductResource as a Part 21 record with exactly the nine attributes of
 * IfcConstructionResource, since this subtype adds none of its own. The body repeats the parent's
 * WriteToP21 field for field. The only difference in output is the leading name, which comes from
 * the runtime type.
 */
using System;

using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// ENTITY IfcConstructionProductResource
	///  SUBTYPE OF IfcConstructionResource;
	/// END_ENTITY;
	/// </summary>
	public class IfcConstructionProductResource : IfcConstructionResource
	{

		public IfcConstructionProductResource() { }
		public override void WriteToP21(StreamWriter p21File)
		{
			// GetType() yields the runtime class, so this prints "IFCCONSTRUCTIONPRODUCTRESOURCE".
			// A subclass that does not override this method would print its own name.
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
			// BaseQuantity is an instance reference, written as "#" followed by its EIN, e.g.
			// "#42" when EIN is 42. The closing parenthesis follows directly because there are no
			// subtype attributes.
			if (this.BaseQuantity == null) p21File.Write("$"); else { if (this.BaseQuantity.IsDerived)p21File.Write("*"); else p21File.Write("#"+this.BaseQuantity.EIN); }
			p21File.Write(")");
		}




	} //Class

}  //Namespace

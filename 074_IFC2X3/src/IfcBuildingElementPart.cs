using System;
using EbInstanceModel;
using System.Linq;
using System.IO;
using System.Runtime;
namespace IFC2X3
{
	/// <summary>
	/// An element part is an element that is normally built as a single unit, but is sometimes built in separate pieces for constructability reasons.
	/// </summary>
	/// <remarks>
	/// Definition from ISO/CD 10303-218: An element part is an element that is normally built as a single unit, but is sometimes built in separate pieces for constructability reasons.
	/// </remarks>
	/// <note type="HISTORY">New entity introduced by IFC2x.</note>
	public class IfcBuildingElementPart : IfcBuildingElementComponent 
	{

		/// <summary>
		/// Fields inherited from the supertypes stay null until assigned; null attributes are
		/// written as "$".
		/// </summary>
		public IfcBuildingElementPart()
		{
		}
		/// <summary>
		/// IfcBuildingElementPart adds no attributes of its own, so its record has the same eight
		/// attributes in the same order as IfcElement. Only the entity name differs, because it
		/// comes from GetType().
		/// </summary>
		public override void WriteToP21( StreamWriter p21File)
		{
			///skip writing a base class

			p21File.Write(GetType().Name.ToUpper() + "(");
			// Null gives "$", IsDerived gives "*", otherwise the value is written, following the
			// same rule for each attribute.
			if (GlobalId == null) p21File.Write("$"); else 
				if (GlobalId.IsDerived )p21File.Write("*");  else
				{
					GlobalId.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$"); else 
				if (OwnerHistory.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + OwnerHistory.EIN);
				}
			p21File.Write(",");
			if (Name == null) p21File.Write("$"); else 
				if (Name.IsDerived )p21File.Write("*");  else
				{
					Name.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (Description == null) p21File.Write("$"); else 
				if (Description.IsDerived )p21File.Write("*");  else
				{
					Description.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (ObjectType == null) p21File.Write("$"); else 
				if (ObjectType.IsDerived )p21File.Write("*");  else
				{
					ObjectType.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (ObjectPlacement == null) p21File.Write("$"); else 
				if (ObjectPlacement.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + ObjectPlacement.EIN);
				}
			p21File.Write(",");
			if (Representation == null) p21File.Write("$"); else 
				if (Representation.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + Representation.EIN);
				}
			p21File.Write(",");
			if (Tag == null) p21File.Write("$"); else 
				if (Tag.IsDerived )p21File.Write("*");  else
				{
					Tag.WriteToP21(p21File);
				}
			// Any attribute added to a supertype must also be added here in schema order, since
			// the base writer is not reused.
			p21File.Write(")");
		}

	}
}

/*
 * Writes a tendon anchor as a Part 21 style instance made only of the nine attributes shared with
 * other reinforcing elements, since this class adds no fields. Each attribute is "$" when null,
 * "*" when derived, a "#" instance reference for entity links, or otherwise the value's own
 * serialized text.
 */
namespace IFC2X3
{
  using EbInstanceModel;
  using System;
  using System.IO;

	public class IfcTendonAnchor : IfcReinforcingElement
	{

		public IfcTendonAnchor() : base() { }

		/// <summary>
		/// The output matches the first nine slots of the bar, mesh and tendon records, differing
		/// only in the keyword, IFCTENDONANCHOR, taken from the runtime type.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (GlobalId == null)
			{
				p21File.Write("$");
			}
			else if (GlobalId.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				GlobalId.WriteToP21(p21File);
			}
			p21File.Write(",");
			// OwnerHistory, ObjectPlacement and Representation are the only attributes written as
			// references. They take the referenced object's EIN, so a placement with EIN 30 is
			// written as #30.
			if (OwnerHistory == null)
			{
				p21File.Write("$");
			}
			else if (OwnerHistory.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + OwnerHistory.EIN.ToString());
			}
			p21File.Write(",");
			if (Name == null)
			{
				p21File.Write("$");
			}
			else if (Name.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Name.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (Description == null)
			{
				p21File.Write("$");
			}
			else if (Description.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Description.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (ObjectType == null)
			{
				p21File.Write("$");
			}
			else if (ObjectType.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				ObjectType.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (ObjectPlacement == null)
			{
				p21File.Write("$");
			}
			else if (ObjectPlacement.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + ObjectPlacement.EIN.ToString());
			}
			p21File.Write(",");
			if (Representation == null)
			{
				p21File.Write("$");
			}
			else if (Representation.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + Representation.EIN.ToString());
			}
			p21File.Write(",");
			if (Tag == null)
			{
				p21File.Write("$");
			}
			else if (Tag.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Tag.WriteToP21(p21File);
			}
			p21File.Write(",");
			// SteelGrade is the ninth and last slot here, so its value is followed directly by
			// ")".
			if (SteelGrade == null)
			{
				p21File.Write("$");
			}
			else if (SteelGrade.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				SteelGrade.WriteToP21(p21File);
			}
			// Only the keyword and the bracketed list are written, with no instance-number prefix
			// or terminating semicolon.
			p21File.Write(")");
		}
	}
}

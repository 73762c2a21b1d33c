/*
 * Models a reinforcing bar and writes it as one STEP Part 21 style instance: the upper-cased
 * runtime type name, then a bracketed, comma-separated list of 14 attributes. The nine attributes
 * declared on the base classes come first, then the five bar fields, because Part 21 attributes
 * are matched by position. Each attribute becomes "$" when null, "*" when flagged derived, a "#"
 * reference for linked entities, or otherwise whatever the value's own WriteToP21 produces.
 */
namespace IFC2X3
{
  using EbInstanceModel;
  using System;
  using System.IO;

	public class IfcReinforcingBar : IfcReinforcingElement
	{
		/// <summary>
		/// These are the bar-specific attributes, written after SteelGrade in the order
		/// NominalDiameter, CrossSectionArea, BarLength, BarRole, BarSurface. That order comes from
		/// the explicit writes in WriteToP21, not from this declaration order.
		/// </summary>
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure NominalDiameter;
		[EbInstanceModel.Immediate()]
		public IfcAreaMeasure CrossSectionArea;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure BarLength;
		[EbInstanceModel.Immediate()]
		public IfcReinforcingBarRoleEnum BarRole;
		[EbInstanceModel.Immediate()]
		public IfcReinforcingBarSurfaceEnum BarSurface;

		public IfcReinforcingBar() : base() { }

		public override void WriteToP21(StreamWriter p21File)
		{
			// The runtime type name is used, so IfcReinforcingBar is written as IFCREINFORCINGBAR,
			// and a subclass that does not override this method would appear under its own name.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Null is tested before IsDerived, so an unset attribute is never dereferenced.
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
			// Entity-valued attributes are written as a reference to the target's instance number
			// rather than inline; for example, an OwnerHistory with EIN 12 is written as #12.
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
			// A comma comes before every attribute after the first and none follows the last.
			// Dropping one write would shift every later attribute into the wrong slot.
			p21File.Write(",");
			if (NominalDiameter == null)
			{
				p21File.Write("$");
			}
			else if (NominalDiameter.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				NominalDiameter.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (CrossSectionArea == null)
			{
				p21File.Write("$");
			}
			else if (CrossSectionArea.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				CrossSectionArea.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (BarLength == null)
			{
				p21File.Write("$");
			}
			else if (BarLength.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				BarLength.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (BarRole == null)
			{
				p21File.Write("$");
			}
			else if (BarRole.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				BarRole.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (BarSurface == null)
			{
				p21File.Write("$");
			}
			else if (BarSurface.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				BarSurface.WriteToP21(p21File);
			}
			// Only the name and the bracketed list are written here, with no instance-number
			// prefix, terminating semicolon or newline.
			p21File.Write(")");
		}
	}
}

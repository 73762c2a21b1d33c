/*
 * Models a reinforcing mesh and writes it as one Part 21 style instance of 17 positional
 * attributes. The nine base-class attributes are written first, then the eight mesh dimensions.
 * Every slot follows the same three-way rule: "$" for null, "*" for derived, otherwise the value
 * itself, or a "#" plus instance number for the entity references OwnerHistory, ObjectPlacement
 * and Representation.
 */
namespace IFC2X3
{
  using EbInstanceModel;
  using System;
  using System.IO;

	public class IfcReinforcingMesh : IfcReinforcingElement
	{
		/// <summary>
		/// These are the mesh-specific measures, written in this order after SteelGrade. A reader
		/// that expects the longitudinal value before the transverse one relies on this write order
		/// staying unchanged.
		/// </summary>
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure MeshLength;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure MeshWidth;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure LongitudinalBarNominalDiameter;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure TransverseBarNominalDiameter;
		[EbInstanceModel.Immediate()]
		public IfcAreaMeasure LongitudinalBarCrossSectionArea;
		[EbInstanceModel.Immediate()]
		public IfcAreaMeasure TransverseBarCrossSectionArea;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure LongitudinalBarSpacing;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure TransverseBarSpacing;

		public IfcReinforcingMesh() : base() { }

		public override void WriteToP21(StreamWriter p21File)
		{
			// Because the entity keyword comes from the runtime type, this class is written as
			// IFCREINFORCINGMESH with no separate name table to keep in step.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// As an example, a mesh with only GlobalId set and the rest null is written as the
			// keyword, then "(", the GlobalId text, sixteen ",$" pairs, and ")".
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
				// EIN is the referenced object's instance number. It must match the number that
				// object is given elsewhere in the same file, or the reference points at the wrong
				// instance.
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
			p21File.Write(",");
			// The first mesh-specific slot is the tenth attribute in the list. Adding an inherited
			// attribute to the writes above would move it.
			if (MeshLength == null)
			{
				p21File.Write("$");
			}
			else if (MeshLength.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				MeshLength.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (MeshWidth == null)
			{
				p21File.Write("$");
			}
			else if (MeshWidth.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				MeshWidth.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (LongitudinalBarNominalDiameter == null)
			{
				p21File.Write("$");
			}
			else if (LongitudinalBarNominalDiameter.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				LongitudinalBarNominalDiameter.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (TransverseBarNominalDiameter == null)
			{
				p21File.Write("$");
			}
			else if (TransverseBarNominalDiameter.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				TransverseBarNominalDiameter.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (LongitudinalBarCrossSectionArea == null)
			{
				p21File.Write("$");
			}
			else if (LongitudinalBarCrossSectionArea.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				LongitudinalBarCrossSectionArea.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (TransverseBarCrossSectionArea == null)
			{
				p21File.Write("$");
			}
			else if (TransverseBarCrossSectionArea.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				TransverseBarCrossSectionArea.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (LongitudinalBarSpacing == null)
			{
				p21File.Write("$");
			}
			else if (LongitudinalBarSpacing.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				LongitudinalBarSpacing.WriteToP21(p21File);
			}
			p21File.Write(",");
			// TransverseBarSpacing is the last slot, so it is closed by ")" rather than followed
			// by a comma.
			if (TransverseBarSpacing == null)
			{
				p21File.Write("$");
			}
			else if (TransverseBarSpacing.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				TransverseBarSpacing.WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
}

/*
 * Models a tendon and writes it as one Part 21 style instance of 17 positional attributes: the
 * nine base-class attributes, then the eight tendon fields from PredefinedType to
 * MinCurvatureRadius. Each slot is "$" when null, "*" when derived, a "#" instance reference for
 * OwnerHistory, ObjectPlacement and Representation, and otherwise the value's own serialized text.
 */
namespace IFC2X3
{
  using EbInstanceModel;
  using System;
  using System.IO;

	public class IfcTendon : IfcReinforcingElement
	{
		/// <summary>
		/// These are the tendon-specific values, written after SteelGrade in this order.
		/// PredefinedType comes first, unlike the bar and mesh layouts, where dimensions follow
		/// SteelGrade directly.
		/// </summary>
		[EbInstanceModel.Immediate()]
		public IfcTendonTypeEnum PredefinedType;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure NominalDiameter;
		[EbInstanceModel.Immediate()]
		public IfcAreaMeasure CrossSectionArea;
		[EbInstanceModel.Immediate()]
		public IfcForceMeasure TensionForce;
		[EbInstanceModel.Immediate()]
		public IfcPressureMeasure PreStress;
		[EbInstanceModel.Immediate()]
		public IfcNormalisedRatioMeasure FrictionCoefficient;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure AnchorageSlip;
		[EbInstanceModel.Immediate()]
		public IfcPositiveLengthMeasure MinCurvatureRadius;

		public IfcTendon() : base() { }

		public override void WriteToP21(StreamWriter p21File)
		{
			// The keyword comes from the runtime type, so it is IFCTENDON here.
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
			// For example, an OwnerHistory whose EIN is 7 is written as #7, so the referenced
			// instance must be written under that same number.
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
			p21File.Write(",");
			// PredefinedType is the tenth slot. It goes through the same null, derived and value
			// rule as the numeric measures.
			if (PredefinedType == null)
			{
				p21File.Write("$");
			}
			else if (PredefinedType.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				PredefinedType.WriteToP21(p21File);
			}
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
			// TensionForce and PreStress sit in the twelfth and thirteenth slots. Swapping these
			// two writes would swap their meaning for any reader, since slots carry no names.
			if (TensionForce == null)
			{
				p21File.Write("$");
			}
			else if (TensionForce.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				TensionForce.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (PreStress == null)
			{
				p21File.Write("$");
			}
			else if (PreStress.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				PreStress.WriteToP21(p21File);
			}
			p21File.Write(",");
			// A derived FrictionCoefficient is written as "*" and its value is never emitted, even
			// if one is stored.
			if (FrictionCoefficient == null)
			{
				p21File.Write("$");
			}
			else if (FrictionCoefficient.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				FrictionCoefficient.WriteToP21(p21File);
			}
			p21File.Write(",");
			if (AnchorageSlip == null)
			{
				p21File.Write("$");
			}
			else if (AnchorageSlip.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				AnchorageSlip.WriteToP21(p21File);
			}
			p21File.Write(",");
			// MinCurvatureRadius is the final slot, so no comma follows it.
			if (MinCurvatureRadius == null)
			{
				p21File.Write("$");
			}
			else if (MinCurvatureRadius.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				MinCurvatureRadius.WriteToP21(p21File);
			}
			// The closing bracket ends the record; nothing after it is written here.
			p21File.Write(")");
		}
	}
}

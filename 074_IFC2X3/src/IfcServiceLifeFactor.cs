/*
 * Holds a service life factor with a predefined type and upper, most used and lower measure
 * values, and writes them as a STEP Part 21 instance after the four inherited property set
 * attributes. Scalar attributes are tested for null directly, while the three measure selects are
 * tested through their Value.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcServiceLifeFactor : IfcPropertySetDefinition
	{
		#region Attributes

		[Immediate]
		public IfcServiceLifeFactorTypeEnum PredefinedType;

		[Immediate]
		public IfcMeasureValue UpperValue;

		[Immediate]
		public IfcMeasureValue MostUsedValue;

		[Immediate]
		public IfcMeasureValue LowerValue;
		#endregion

		public IfcServiceLifeFactor()
		{
		}

		#region Write STEP p21
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(GetType().Name.ToUpper()); p21File.Write("(");
			if (GlobalId == null) p21File.Write("$");
			else if (GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$");
			else if (OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			// PredefinedType is checked like any other attribute, so an unset enum writes $ rather
			// than a default literal.
			if (PredefinedType == null) p21File.Write("$");
			else if (PredefinedType.IsDerived) p21File.Write("*");
			else PredefinedType.WriteToP21(p21File);
			p21File.Write(",");
			// The measure fields are wrappers whose checks read Value, so UpperValue,
			// MostUsedValue and LowerValue are dereferenced even when unset. When a value is set,
			// the wrapper's own WriteToP21 writes it.
			if (UpperValue.Value == null) p21File.Write("$");
			else if (UpperValue.Value.IsDerived) p21File.Write("*");
			else UpperValue.WriteToP21(p21File);
			p21File.Write(",");
			if (MostUsedValue.Value == null) p21File.Write("$");
			else if (MostUsedValue.Value.IsDerived) p21File.Write("*");
			else MostUsedValue.WriteToP21(p21File);
			p21File.Write(",");
			if (LowerValue.Value == null) p21File.Write("$");
			else if (LowerValue.Value.IsDerived) p21File.Write("*");
			else LowerValue.WriteToP21(p21File);
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}

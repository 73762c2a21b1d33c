/*
 * Holds the thermal load of a space: a ratio, source and type enums, a text source description,
 * maximum and minimum power, a time series and two user-defined labels. WriteToP21 writes them as
 * one STEP Part 21 instance, with the class name upper-cased, then the four inherited property set
 * attributes and the ten local ones in declared order. Every attribute gets a direct null test, so
 * none needs a wrapper object. Only the owner history and the time series are written as
 * references.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcSpaceThermalLoadProperties : IfcPropertySetDefinition
	{
		#region Attributes

		[Immediate]
		public IfcPositiveRatioMeasure ApplicableValueRatio;

		[Immediate]
		public IfcThermalLoadSourceEnum ThermalLoadSource;

		[Immediate]
		public IfcPropertySourceEnum PropertySource;

		[Immediate]
		public IfcText SourceDescription;

		[Immediate]
		public IfcPowerMeasure MaximumValue;

		[Immediate]
		public IfcPowerMeasure MinimumValue;

		[Immediate]
		public IfcTimeSeries ThermalLoadTimeSeriesValues;

		[Immediate]
		public IfcLabel UserDefinedThermalLoadSource;

		[Immediate]
		public IfcLabel UserDefinedPropertySource;

		[Immediate]
		public IfcThermalLoadTypeEnum ThermalLoadType;
		#endregion

		public IfcSpaceThermalLoadProperties()
		{
		}

		#region Write STEP p21
		public override void WriteToP21(StreamWriter p21File)
		{
			// The name comes from the runtime type, so a subclass that does not override this
			// method would write its own upper-cased name; this class writes
			// IFCSPACETHERMALLOADPROPERTIES(.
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
			if (ApplicableValueRatio == null) p21File.Write("$");
			else if (ApplicableValueRatio.IsDerived) p21File.Write("*");
			else ApplicableValueRatio.WriteToP21(p21File);
			p21File.Write(",");
			if (ThermalLoadSource == null) p21File.Write("$");
			else if (ThermalLoadSource.IsDerived) p21File.Write("*");
			else ThermalLoadSource.WriteToP21(p21File);
			p21File.Write(",");
			if (PropertySource == null) p21File.Write("$");
			else if (PropertySource.IsDerived) p21File.Write("*");
			else PropertySource.WriteToP21(p21File);
			p21File.Write(",");
			if (SourceDescription == null) p21File.Write("$");
			else if (SourceDescription.IsDerived) p21File.Write("*");
			else SourceDescription.WriteToP21(p21File);
			p21File.Write(",");
			// Maximum and minimum are written independently, and nothing here compares them or
			// requires either to be set.
			if (MaximumValue == null) p21File.Write("$");
			else if (MaximumValue.IsDerived) p21File.Write("*");
			else MaximumValue.WriteToP21(p21File);
			p21File.Write(",");
			if (MinimumValue == null) p21File.Write("$");
			else if (MinimumValue.IsDerived) p21File.Write("*");
			else MinimumValue.WriteToP21(p21File);
			p21File.Write(",");
			if (ThermalLoadTimeSeriesValues == null) p21File.Write("$");
			else if (ThermalLoadTimeSeriesValues.IsDerived) p21File.Write("*");
			else p21File.Write("#" + ThermalLoadTimeSeriesValues.EIN);
			p21File.Write(",");
			if (UserDefinedThermalLoadSource == null) p21File.Write("$");
			else if (UserDefinedThermalLoadSource.IsDerived) p21File.Write("*");
			else UserDefinedThermalLoadSource.WriteToP21(p21File);
			p21File.Write(",");
			if (UserDefinedPropertySource == null) p21File.Write("$");
			else if (UserDefinedPropertySource.IsDerived) p21File.Write("*");
			else UserDefinedPropertySource.WriteToP21(p21File);
			p21File.Write(",");
			if (ThermalLoadType == null) p21File.Write("$");
			else if (ThermalLoadType.IsDerived) p21File.Write("*");
			else ThermalLoadType.WriteToP21(p21File);
			// The closing parenthesis ends the fourteen-attribute list. A reader matches values to
			// attributes by position, so adding or moving an attribute shifts every later
			// position.
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}

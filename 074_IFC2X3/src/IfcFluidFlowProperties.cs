/*
 * Holds the fluid flow values of a property set: a time series reference and a single measured
 * value for flow condition, velocity, flow rate, pressure, temperature and wet-bulb temperature,
 * plus a source enumeration, a user-defined source label and a fluid material. WriteToP21
 * serializes one instance as a STEP Part 21 entity body. It writes the upper-cased class name,
 * then the four inherited property set attributes, then the fifteen fields declared here, in its
 * own fixed order.
 */
using System;
using System.Linq;
using EbInstanceModel;
using System.Xml.Serialization;
using System.IO;

namespace IFC2X3 
{
	/// <summary>
	/// Definition from IFC2X3: The set contains property definitions describing fluid flow properties. These include process properties associated with the dynamic behaviour of fluid flow within a closed system. Fluid flow properties include time series.
	/// HISTORY: New entity in IFC2x2.
	/// </summary>
	public class IfcFluidFlowProperties : IfcPropertySetDefinition
	{    
        /// <summary>
        /// Source of the values, written as the fifth positional attribute. WriteToP21 emits
        /// attributes in a fixed order that differs from the declaration order of these fields.
        /// Moving field declarations leaves the output unchanged, but moving the write statements
        /// shifts positions.
        /// </summary>
        [ImmediateAttribute]
        public IfcPropertySourceEnum PropertySource; // IfcPropertySourceEnum

        [ImmediateAttribute]
        public IfcTimeSeries FlowConditionTimeSeries; // IfcTimeSeries

        [ImmediateAttribute]
        public IfcTimeSeries VelocityTimeSeries; // IfcTimeSeries

        [ImmediateAttribute]
        public IfcTimeSeries FlowrateTimeSeries; // IfcTimeSeries

        /// <summary>
        /// Fluid is an entity reference, so it is written as #EIN (the referenced material's
        /// instance number) rather than inline.
        /// </summary>
        [ImmediateAttribute]
        public IfcMaterial Fluid; // IfcMaterial

        [ImmediateAttribute]
        public IfcTimeSeries PressureTimeSeries; // IfcTimeSeries

        [ImmediateAttribute]
        public IfcLabel UserDefinedPropertySource; // IfcLabel

        [ImmediateAttribute]
        public IfcThermodynamicTemperatureMeasure TemperatureSingleValue; // IfcThermodynamicTemperatureMeasure

        [ImmediateAttribute]
        public IfcThermodynamicTemperatureMeasure WetBulbTemperatureSingleValue; // IfcThermodynamicTemperatureMeasure

        [ImmediateAttribute]
        public IfcTimeSeries WetBulbTemperatureTimeSeries; // IfcTimeSeries

        [ImmediateAttribute]
        public IfcTimeSeries TemperatureTimeSeries; // IfcTimeSeries

        /// <summary>
        /// Unlike the other fields, this one is tested through its Value member when writing. A
        /// non-null, non-derived value is then written by the wrapper's own WriteToP21.
        /// </summary>
        [ImmediateAttribute]
        public IfcDerivedMeasureValue FlowrateSingleValue; // IfcDerivedMeasureValue (sum type = False)

        [ImmediateAttribute]
        public IfcPositiveRatioMeasure FlowConditionSingleValue; // IfcPositiveRatioMeasure

        [ImmediateAttribute]
        public IfcLinearVelocityMeasure VelocitySingleValue; // IfcLinearVelocityMeasure

        [ImmediateAttribute]
        public IfcPressureMeasure PressureSingleValue; // IfcPressureMeasure

        /// <summary>
        /// Leaves every field at its default; reference attributes left null come out as $ when
        /// written.
        /// </summary>
        public IfcFluidFlowProperties() {}

		/// <summary>
		/// Writes only the TYPENAME(...) body of the instance; no #n= label or terminating
		/// semicolon is written here.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			// For example, an IfcFluidFlowProperties instance starts with IFCFLUIDFLOWPROPERTIES(,
			// while a subclass would emit its own runtime name instead.
			p21File.Write("{0}(", this.GetType().Name.ToUpper());
			// Each attribute follows the same three-way rule: null gives $, a value flagged
			// IsDerived gives *, and anything else gives the value itself. No comma precedes this
			// first attribute; every later one is prefixed with a comma.
			if (this.GlobalId == null)  p21File.Write("$"); else if (this.GlobalId.IsDerived) p21File.Write("*"); else this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");			if (this.OwnerHistory == null)  p21File.Write("$"); else if (this.OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.OwnerHistory.EIN);
			p21File.Write(",");			if (this.Name == null)  p21File.Write("$"); else if (this.Name.IsDerived) p21File.Write("*"); else this.Name.WriteToP21(p21File);
			p21File.Write(",");			if (this.Description == null)  p21File.Write("$"); else if (this.Description.IsDerived) p21File.Write("*"); else this.Description.WriteToP21(p21File);
			p21File.Write(",");			if (this.PropertySource == null)  p21File.Write("$"); else if (this.PropertySource.IsDerived) p21File.Write("*"); else this.PropertySource.WriteToP21(p21File);
			// Time series, like OwnerHistory and Fluid, are references, so they appear as #EIN.
			// With an EIN of 12, the output is #12.
			p21File.Write(",");			if (this.FlowConditionTimeSeries == null)  p21File.Write("$"); else if (this.FlowConditionTimeSeries.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.FlowConditionTimeSeries.EIN);
			p21File.Write(",");			if (this.VelocityTimeSeries == null)  p21File.Write("$"); else if (this.VelocityTimeSeries.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.VelocityTimeSeries.EIN);
			p21File.Write(",");			if (this.FlowrateTimeSeries == null)  p21File.Write("$"); else if (this.FlowrateTimeSeries.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.FlowrateTimeSeries.EIN);
			p21File.Write(",");			if (this.Fluid == null)  p21File.Write("$"); else if (this.Fluid.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.Fluid.EIN);
			p21File.Write(",");			if (this.PressureTimeSeries == null)  p21File.Write("$"); else if (this.PressureTimeSeries.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.PressureTimeSeries.EIN);
			p21File.Write(",");			if (this.UserDefinedPropertySource == null)  p21File.Write("$"); else if (this.UserDefinedPropertySource.IsDerived) p21File.Write("*"); else this.UserDefinedPropertySource.WriteToP21(p21File);
			p21File.Write(",");			if (this.TemperatureSingleValue == null)  p21File.Write("$"); else if (this.TemperatureSingleValue.IsDerived) p21File.Write("*"); else this.TemperatureSingleValue.WriteToP21(p21File);
			p21File.Write(",");			if (this.WetBulbTemperatureSingleValue == null)  p21File.Write("$"); else if (this.WetBulbTemperatureSingleValue.IsDerived) p21File.Write("*"); else this.WetBulbTemperatureSingleValue.WriteToP21(p21File);
			p21File.Write(",");			if (this.WetBulbTemperatureTimeSeries == null)  p21File.Write("$"); else if (this.WetBulbTemperatureTimeSeries.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.WetBulbTemperatureTimeSeries.EIN);
			p21File.Write(",");			if (this.TemperatureTimeSeries == null)  p21File.Write("$"); else if (this.TemperatureTimeSeries.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.TemperatureTimeSeries.EIN);
			p21File.Write(",");			if (this.FlowrateSingleValue.Value == null)  p21File.Write("$"); else if (this.FlowrateSingleValue.Value.IsDerived) p21File.Write("*"); else this.FlowrateSingleValue.WriteToP21(p21File);
			p21File.Write(",");			if (this.FlowConditionSingleValue == null)  p21File.Write("$"); else if (this.FlowConditionSingleValue.IsDerived) p21File.Write("*"); else this.FlowConditionSingleValue.WriteToP21(p21File);
			p21File.Write(",");			if (this.VelocitySingleValue == null)  p21File.Write("$"); else if (this.VelocitySingleValue.IsDerived) p21File.Write("*"); else this.VelocitySingleValue.WriteToP21(p21File);
			p21File.Write(",");			if (this.PressureSingleValue == null)  p21File.Write("$"); else if (this.PressureSingleValue.IsDerived) p21File.Write("*"); else this.PressureSingleValue.WriteToP21(p21File);
			// The closing parenthesis ends the nineteen-attribute list: four inherited attributes
			// plus fifteen declared here, in the positions the schema order requires.
			p21File.Write(")");
			}
}
}

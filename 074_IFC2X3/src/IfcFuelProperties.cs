/*
 * Holds fuel performance measures for a material (combustion temperature, carbon content, lower
 * and higher heating values) and writes them as a STEP Part 21 entity body. WriteToP21 emits the
 * upper-cased class name, then the inherited Material as a #EIN reference, then the four measures
 * in declaration order. Each measure is written as $ when null, * when derived, or its own
 * serialized value otherwise.
 */
using System;
using System.Linq;
using EbInstanceModel;
using System.Xml.Serialization;
using System.IO;

namespace IFC2X3 
{
	/// <summary>
	/// Definition from IFC2X3: A set of properties defining the performance of the fuel.
	/// HISTORY: New entity in IFC2x2.
	/// </summary>
	public class IfcFuelProperties : IfcMaterialProperties
	{    
        [ImmediateAttribute]
        public IfcThermodynamicTemperatureMeasure CombustionTemperature; // IfcThermodynamicTemperatureMeasure

        [ImmediateAttribute]
        public IfcPositiveRatioMeasure CarbonContent; // IfcPositiveRatioMeasure

        [ImmediateAttribute]
        public IfcHeatingValueMeasure LowerHeatingValue; // IfcHeatingValueMeasure

        [ImmediateAttribute]
        public IfcHeatingValueMeasure HigherHeatingValue; // IfcHeatingValueMeasure

        public IfcFuelProperties() {}

		/// <summary>
		/// The output has five positional attributes and no instance label or semicolon.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write("{0}(", this.GetType().Name.ToUpper());
			// Material has no preceding comma because it is the first attribute. It is written by
			// reference, so the material instance must carry its own EIN.
			if (this.Material == null)  p21File.Write("$"); else if (this.Material.IsDerived) p21File.Write("*"); else p21File.Write("#{0}", this.Material.EIN);
			p21File.Write(",");			if (this.CombustionTemperature == null)  p21File.Write("$"); else if (this.CombustionTemperature.IsDerived) p21File.Write("*"); else this.CombustionTemperature.WriteToP21(p21File);
			p21File.Write(",");			if (this.CarbonContent == null)  p21File.Write("$"); else if (this.CarbonContent.IsDerived) p21File.Write("*"); else this.CarbonContent.WriteToP21(p21File);
			p21File.Write(",");			if (this.LowerHeatingValue == null)  p21File.Write("$"); else if (this.LowerHeatingValue.IsDerived) p21File.Write("*"); else this.LowerHeatingValue.WriteToP21(p21File);
			p21File.Write(",");			if (this.HigherHeatingValue == null)  p21File.Write("$"); else if (this.HigherHeatingValue.IsDerived) p21File.Write("*"); else this.HigherHeatingValue.WriteToP21(p21File);
			p21File.Write(")");
			}
}
}

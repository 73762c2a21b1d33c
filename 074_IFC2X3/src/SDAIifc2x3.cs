#pragma warning disable 109, 114, 219, 429, 162

namespace IFC2X3
{
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;

    using EbInstanceModel;
    
	/// <summary>
	/// Combustion product properties of a material. The record is Material followed by the four
	/// ratio and heat measures below.
	/// </summary>
	public class IfcProductsOfCombustionProperties : IfcMaterialProperties
    {
        public IfcProductsOfCombustionProperties() : base() { }
        #region SDAI

        /// <summary>
        /// These four fields follow Material in the record, in the order they are declared here.
        /// </summary>
        [ImmediateAttribute] public IfcSpecificHeatCapacityMeasure SpecificHeatCapacity;
        [ImmediateAttribute] public IfcPositiveRatioMeasure N20Content;
        [ImmediateAttribute] public IfcPositiveRatioMeasure COContent;
        [ImmediateAttribute] public IfcPositiveRatioMeasure CO2Content;

        #endregion

#pragma warning restore 109

			/// <summary>
			/// Writes one record: the upper-cased class name, then the attributes in parentheses in
			/// schema order, with Material first. A missing value is written as "$" and a derived
			/// value as "*". Otherwise the value writes itself, or an entity is written as a "#"
			/// reference.
			/// </summary>
			public override void WriteToP21(StreamWriter p21File)
		  {
						// Write Type
						p21File.Write(this.GetType().Name.ToUpper());

						//// Write Local Attributres
						p21File.Write("(");
						// Material is an entity, so it is referenced by "#" plus its EIN rather
						// than written inline. Every material property record opens this way.
						if (this.Material == null){ p21File.Write("$"); }
						else if (this.Material.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.Material.EIN); };
						// Every value, including "$" or "*", takes exactly one slot. Commas go
						// only between values, so five attributes need four commas.
						p21File.Write(",");
						if (this.SpecificHeatCapacity == null){ p21File.Write("$"); }
						else if (this.SpecificHeatCapacity.IsDerived){ p21File.Write("*");}
						else { this.SpecificHeatCapacity.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.N20Content == null){ p21File.Write("$"); }
						else if (this.N20Content.IsDerived){ p21File.Write("*");}
						else { this.N20Content.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.COContent == null){ p21File.Write("$"); }
						else if (this.COContent.IsDerived){ p21File.Write("*");}
						else { this.COContent.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.CO2Content == null){ p21File.Write("$"); }
						else if (this.CO2Content.IsDerived){ p21File.Write("*");}
						else { this.CO2Content.WriteToP21(p21File); };
						p21File.Write(")");
			}

    }
}

namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;

    #region Entities
    /// <summary>
	/// EntityDefinition IfcThermalMaterialProperties.
	/// </summary>
	/// <remarks>
	/// Semantic definition as provided for the IfcThermalMaterialProperties:
	/// <para>
	/// The IfcThermalMaterialProperties defines thermal properties of a material. In addition to the actual properties, it also a smethod for specifying the actual source of these properties as provided by IfcExternalReference This allows for the proper categorisation of properties which might be originating from different sources.
	/// </para>
	/// <para>
	/// Definition from IAI: a set of thermal properties of a material (used as pset for measurements, mostly)
	/// </para>
	/// HISTORY New entity in IFC Release 2x
	/// IFC2x2 Addendum: no changes. IFC2x3: PropertySetDefinition precedes MaterialProperties
	/// Formal Propositions:
	/// <list type="number">
	///  <item>WR11: Unique property name: The property sets that are associated with a material need to have each a unique name.</item> 
	/// </list>
	/// </remarks>
	public class IfcThermalMaterialProperties : IfcMaterialProperties
    {
        public IfcThermalMaterialProperties() : base() { }
        #region SDAI

        [ImmediateAttribute] public IfcSpecificHeatCapacityMeasure SpecificHeatCapacity;
        [ImmediateAttribute] public IfcThermodynamicTemperatureMeasure BoilingPoint;
        [ImmediateAttribute] public IfcThermodynamicTemperatureMeasure FreezingPoint;
        [ImmediateAttribute] public IfcThermalConductivityMeasure ThermalConductivity;

        #endregion

#pragma warning restore 109

			/// <summary>
			/// The layout is the same as the combustion record: Material, then the four thermal
			/// values in declared order. "$" marks a missing value and "*" a derived one.
			/// </summary>
			public override void WriteToP21(StreamWriter p21File)
		  {
						// Write Type
						p21File.Write(this.GetType().Name.ToUpper());

						//// Write Local Attributres
						p21File.Write("(");
						// The material is written as a reference to its own record, not inline.
						if (this.Material == null){ p21File.Write("$"); }
						else if (this.Material.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.Material.EIN); };
						p21File.Write(",");
						if (this.SpecificHeatCapacity == null){ p21File.Write("$"); }
						else if (this.SpecificHeatCapacity.IsDerived){ p21File.Write("*");}
						else { this.SpecificHeatCapacity.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.BoilingPoint == null){ p21File.Write("$"); }
						else if (this.BoilingPoint.IsDerived){ p21File.Write("*");}
						else { this.BoilingPoint.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.FreezingPoint == null){ p21File.Write("$"); }
						else if (this.FreezingPoint.IsDerived){ p21File.Write("*");}
						else { this.FreezingPoint.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ThermalConductivity == null){ p21File.Write("$"); }
						else if (this.ThermalConductivity.IsDerived){ p21File.Write("*");}
						else { this.ThermalConductivity.WriteToP21(p21File); };
						p21File.Write(")");
			}

    }
    #endregion
}

namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;

    #region Entities
    /// <summary>
	/// EntityDefinition IfcWaterProperties.
	/// </summary>
	/// <remarks>
	/// Semantic definition as provided for the IfcWaterProperties:
	/// <para>
	/// The IfcMaterialProperties defines a set of chemical properties that are specific to a water material like ice, snow, sea water, etc. The IfcWaterProperties has to be inversely related to an IfcMaterial, and may be also inversely related to several further property setdefinitions (IfcPropertySetDefinition) that carry other types of material properties. If the material properties are not available at the material level but at specific lower occurrence levels (e. g. for material quantities, material combinations), IfcMaterialProperties will not be available and specific property set definitions will be related instead.
	/// </para>
	/// <para>
	/// Definition from IAI: a set of chemical properties of a material, which define water in its various forms (ice, snow, precipitation, rain, lake) (used as pset for measurements, mostly)
	/// </para>
	/// HISTORY New entity in IFC Release 2x
	/// IFC2x2 Addendum: no changes. IFC2x3: PropertySetDefinition precedes MaterialProperties
	/// Formal Propositions:
	/// <list type="number">
	///  <item>WR11: Unique property name: The property sets that are associated with a material need to have each a unique name.</item> 
	/// </list>
	/// </remarks>
	public class IfcWaterProperties : IfcMaterialProperties
    {
        public IfcWaterProperties() : base() { }
        #region SDAI

        /// <summary>
        /// The declaration order here must match the write order in WriteToP21.
        /// </summary>
        [ImmediateAttribute] public BOOLEAN IsPotable;
        [ImmediateAttribute] public IfcIonConcentrationMeasure Hardness;
        [ImmediateAttribute] public IfcIonConcentrationMeasure AlkalinityConcentration;
        [ImmediateAttribute] public IfcIonConcentrationMeasure AcidityConcentration;
        [ImmediateAttribute] public IfcNormalisedRatioMeasure ImpuritiesContent;
        [ImmediateAttribute] public IfcPHMeasure PHLevel;
        [ImmediateAttribute] public IfcNormalisedRatioMeasure DissolvedSolidsContent;

        #endregion

#pragma warning restore 109

			/// <summary>
			/// Writes Material followed by the seven water attributes in declared order. That makes
			/// eight slots and seven commas. "$" marks a missing value and "*" a derived one.
			/// </summary>
			public override void WriteToP21(StreamWriter p21File)
		  {
						// Write Type
						p21File.Write(this.GetType().Name.ToUpper());

						//// Write Local Attributres
						p21File.Write("(");
						if (this.Material == null){ p21File.Write("$"); }
						else if (this.Material.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.Material.EIN); };
						p21File.Write(",");
						// IsPotable is a BOOLEAN object, not a bool. It can be null, in which case
						// it is written as "$", and it formats itself when present.
						if (this.IsPotable == null){ p21File.Write("$"); }
						else if (this.IsPotable.IsDerived){ p21File.Write("*");}
						else { this.IsPotable.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.Hardness == null){ p21File.Write("$"); }
						else if (this.Hardness.IsDerived){ p21File.Write("*");}
						else { this.Hardness.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.AlkalinityConcentration == null){ p21File.Write("$"); }
						else if (this.AlkalinityConcentration.IsDerived){ p21File.Write("*");}
						else { this.AlkalinityConcentration.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.AcidityConcentration == null){ p21File.Write("$"); }
						else if (this.AcidityConcentration.IsDerived){ p21File.Write("*");}
						else { this.AcidityConcentration.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ImpuritiesContent == null){ p21File.Write("$"); }
						else if (this.ImpuritiesContent.IsDerived){ p21File.Write("*");}
						else { this.ImpuritiesContent.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.PHLevel == null){ p21File.Write("$"); }
						else if (this.PHLevel.IsDerived){ p21File.Write("*");}
						else { this.PHLevel.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.DissolvedSolidsContent == null){ p21File.Write("$"); }
						else if (this.DissolvedSolidsContent.IsDerived){ p21File.Write("*");}
						else { this.DissolvedSolidsContent.WriteToP21(p21File); };
						p21File.Write(")");
			}

    }
    #endregion
}

namespace IFC2X3 {
  using EbInstanceModel;

/// EntityDefinition IfcMeasureWithUnit.
public class IfcMeasureWithUnit : P21Instance {
    public IfcMeasureWithUnit() : base() { }
    #region SDAI

    /// <summary>
    /// This is a select that wraps a value. WriteToP21 tests its Value, so the select object itself
    /// is expected to be set.
    /// </summary>
    [ImmediateAttribute] public IfcValue ValueComponent;
    [ImmediateAttribute] public IfcUnit UnitComponent;

    #endregion
    /// <summary>
    /// Writes this measure as one record: the upper-cased type name, then ValueComponent and
    /// UnitComponent in parentheses. Unlike the other entities, the null and derived tests look at
    /// the Value inside each select, not at the select itself, so the record gets "$" when the
    /// select holds no value.
    /// </summary>
    public override void WriteToP21(System.IO.StreamWriter p21File) {
        p21File.Write(this.GetType().Name.ToUpper());
        p21File.Write("(");
        // Each test reads ValueComponent.Value, so ValueComponent itself must be set before this
        // method runs, even when it holds no value.
        if (this.ValueComponent.Value == null) { p21File.Write("$"); }
        else if (this.ValueComponent.Value.IsDerived) { p21File.Write("*"); }
        else { this.ValueComponent.WriteToP21(p21File); };
        p21File.Write(",");
        // The same rule applies to UnitComponent: the select object must exist, and only its Value
        // may be null.
        if (this.UnitComponent.Value == null) { p21File.Write("$"); }
        else if (this.UnitComponent.Value.IsDerived) { p21File.Write("*"); }
        else { this.UnitComponent.WriteToP21(p21File); };
        p21File.Write(")");
    }
}

}

namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;

    #region Entities
    /// <summary>
	/// EntityDefinition IfcMechanicalConcreteMaterialProperties.
	/// </summary>
	/// <remarks>
	/// Semantic definition as provided for the IfcMechanicalConcreteMaterialProperties:
	/// <para>
	/// The IfcMechanicalMaterialProperties defines the mechanical properties of a concrete material. It includes properties such as Poisson ratio and Young's modulus.
	/// 
	/// The IfcMechanicalMaterialProperties has to be inversely related to an IfcMaterial, and may be also inversely related to several further IfcPropertySets that carry other types of material properties. If the material properties are not available at the material level but at specific lower occurrence levels (e. g. for material quantities, material combinations), IfcMaterialProperties will not be available and specific IfcPropertySets will be related instead.
	/// </para>
	/// <para>
	/// Definition from IAI: a set of mechanical properties of a material, which define concrete material in its inert state (used as pset for measurements, mostly)
	/// </para>
	/// HISTORY New entity in IFC Release 2x
	/// IFC2x2 Addendum: no changes. IFC2x3: PropertySetDefinition precedes MaterialProperties
	/// Formal Propositions:
	/// <list type="number">
	///  <item>WR11: Unique property name: The property sets that are associated with a material need to have each a unique name.</item> 
	/// </list>
	/// </remarks>
	public class IfcMechanicalConcreteMaterialProperties : IfcMechanicalMaterialProperties
    {
        public IfcMechanicalConcreteMaterialProperties() : base() { }
        #region SDAI

        /// <summary>
        /// These six concrete attributes are written after the inherited mechanical ones, in this
        /// declared order.
        /// </summary>
        [ImmediateAttribute] public IfcPressureMeasure CompressiveStrength;
        [ImmediateAttribute] public IfcPositiveLengthMeasure MaxAggregateSize;
        [ImmediateAttribute] public IfcText AdmixturesDescription;
        [ImmediateAttribute] public IfcText Workability;
        [ImmediateAttribute] public IfcNormalisedRatioMeasure ProtectivePoreRatio;
        [ImmediateAttribute] public IfcText WaterImpermeability;

        #endregion

#pragma warning restore 109

			/// <summary>
			/// Attributes are written in the order the schema declares them. The inherited
			/// mechanical attributes (Material through ThermalExpansionCoefficient) come first,
			/// then the concrete ones. A reader matches values by position, so a reordered or
			/// skipped field shifts every later value into the wrong attribute.
			/// </summary>
			public override void WriteToP21(StreamWriter p21File)
		  {
						// Write Type
						p21File.Write(this.GetType().Name.ToUpper());

						//// Write Local Attributres
						p21File.Write("(");
						if (this.Material == null){ p21File.Write("$"); }
						else if (this.Material.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.Material.EIN); };
						p21File.Write(",");
						// These five fields are inherited from IfcMechanicalMaterialProperties.
						// They must stay ahead of CompressiveStrength, because the exchange format
						// lists supertype attributes before subtype attributes.
						if (this.DynamicViscosity == null){ p21File.Write("$"); }
						else if (this.DynamicViscosity.IsDerived){ p21File.Write("*");}
						else { this.DynamicViscosity.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.YoungModulus == null){ p21File.Write("$"); }
						else if (this.YoungModulus.IsDerived){ p21File.Write("*");}
						else { this.YoungModulus.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ShearModulus == null){ p21File.Write("$"); }
						else if (this.ShearModulus.IsDerived){ p21File.Write("*");}
						else { this.ShearModulus.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.PoissonRatio == null){ p21File.Write("$"); }
						else if (this.PoissonRatio.IsDerived){ p21File.Write("*");}
						else { this.PoissonRatio.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ThermalExpansionCoefficient == null){ p21File.Write("$"); }
						else if (this.ThermalExpansionCoefficient.IsDerived){ p21File.Write("*");}
						else { this.ThermalExpansionCoefficient.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.CompressiveStrength == null){ p21File.Write("$"); }
						else if (this.CompressiveStrength.IsDerived){ p21File.Write("*");}
						else { this.CompressiveStrength.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.MaxAggregateSize == null){ p21File.Write("$"); }
						else if (this.MaxAggregateSize.IsDerived){ p21File.Write("*");}
						else { this.MaxAggregateSize.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.AdmixturesDescription == null){ p21File.Write("$"); }
						else if (this.AdmixturesDescription.IsDerived){ p21File.Write("*");}
						else { this.AdmixturesDescription.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.Workability == null){ p21File.Write("$"); }
						else if (this.Workability.IsDerived){ p21File.Write("*");}
						else { this.Workability.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ProtectivePoreRatio == null){ p21File.Write("$"); }
						else if (this.ProtectivePoreRatio.IsDerived){ p21File.Write("*");}
						else { this.ProtectivePoreRatio.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.WaterImpermeability == null){ p21File.Write("$"); }
						else if (this.WaterImpermeability.IsDerived){ p21File.Write("*");}
						else { this.WaterImpermeability.WriteToP21(p21File); };
						p21File.Write(")");
			}

    }
    #endregion
}

namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;

    #region Entities
    /// <summary>
	/// EntityDefinition IfcMechanicalSteelMaterialProperties.
	/// </summary>
	/// <remarks>
	/// Semantic definition as provided for the IfcMechanicalSteelMaterialProperties:
	/// <para>
	/// The IfcMechanicalMaterialProperties defines the mechanical properties of a steel material. It includes properties such as Poisson ratio and Young's modulus. The values may be specified as constant values following Hooke's law or curves defining the behavior in more detail.
	/// 
	/// The IfcMechanicalMaterialProperties has to be inversely related to an IfcMaterial, and may be also inversely related to several further IfcPropertySets that carry other types of material properties. If the material properties are not available at the material level but at specific lower occurrence levels (e. g. for material quantities, material combinations), IfcMaterialProperties will not be available and specific IfcPropertySets will be related instead.
	/// </para>
	/// <para>
	/// Definition from IAI: a set of mechanical properties of a material, which define steel material in its inert state (used as pset for measurements, mostly)
	/// </para>
	/// HISTORY New entity in IFC Release 2x
	/// IFC2x2 Addendum: no changes. IFC2x3: PropertySetDefinition precedes MaterialProperties
	/// Formal Propositions:
	/// <list type="number">
	///  <item>WR11: Unique property name: The property sets that are associated with a material need to have each a unique name.</item> 
	/// </list>
	/// </remarks>
	public class IfcMechanicalSteelMaterialProperties : IfcMechanicalMaterialProperties
    {
        public IfcMechanicalSteelMaterialProperties() : base() { }
        #region SDAI

        /// <summary>
        /// These seven steel attributes, with Relaxations last, follow the inherited mechanical
        /// attributes in the written record.
        /// </summary>
        [ImmediateAttribute] public IfcPressureMeasure YieldStress;
        [ImmediateAttribute] public IfcPressureMeasure UltimateStress;
        [ImmediateAttribute] public IfcPositiveRatioMeasure UltimateStrain;
        [ImmediateAttribute] public IfcModulusOfElasticityMeasure HardeningModule;
        [ImmediateAttribute] public IfcPressureMeasure ProportionalStress;
        [ImmediateAttribute] public IfcPositiveRatioMeasure PlasticStrain;
        [ImmediateAttribute] public List<IfcRelaxation> Relaxations;

        #endregion

#pragma warning restore 109

			/// <summary>
			/// This uses the same layout as the concrete record: Material, the five inherited
			/// mechanical attributes, then the seven steel attributes. That makes thirteen values
			/// separated by twelve commas.
			/// </summary>
			public override void WriteToP21(StreamWriter p21File)
		  {
						// Write Type
						p21File.Write(this.GetType().Name.ToUpper());

						//// Write Local Attributres
						p21File.Write("(");
						if (this.Material == null){ p21File.Write("$"); }
						else if (this.Material.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.Material.EIN); };
						p21File.Write(",");
						// The inherited mechanical attributes go first, in the supertype's
						// declared order.
						if (this.DynamicViscosity == null){ p21File.Write("$"); }
						else if (this.DynamicViscosity.IsDerived){ p21File.Write("*");}
						else { this.DynamicViscosity.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.YoungModulus == null){ p21File.Write("$"); }
						else if (this.YoungModulus.IsDerived){ p21File.Write("*");}
						else { this.YoungModulus.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ShearModulus == null){ p21File.Write("$"); }
						else if (this.ShearModulus.IsDerived){ p21File.Write("*");}
						else { this.ShearModulus.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.PoissonRatio == null){ p21File.Write("$"); }
						else if (this.PoissonRatio.IsDerived){ p21File.Write("*");}
						else { this.PoissonRatio.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ThermalExpansionCoefficient == null){ p21File.Write("$"); }
						else if (this.ThermalExpansionCoefficient.IsDerived){ p21File.Write("*");}
						else { this.ThermalExpansionCoefficient.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.YieldStress == null){ p21File.Write("$"); }
						else if (this.YieldStress.IsDerived){ p21File.Write("*");}
						else { this.YieldStress.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.UltimateStress == null){ p21File.Write("$"); }
						else if (this.UltimateStress.IsDerived){ p21File.Write("*");}
						else { this.UltimateStress.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.UltimateStrain == null){ p21File.Write("$"); }
						else if (this.UltimateStrain.IsDerived){ p21File.Write("*");}
						else { this.UltimateStrain.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.HardeningModule == null){ p21File.Write("$"); }
						else if (this.HardeningModule.IsDerived){ p21File.Write("*");}
						else { this.HardeningModule.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ProportionalStress == null){ p21File.Write("$"); }
						else if (this.ProportionalStress.IsDerived){ p21File.Write("*");}
						else { this.ProportionalStress.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.PlasticStrain == null){ p21File.Write("$"); }
						else if (this.PlasticStrain.IsDerived){ p21File.Write("*");}
						else { this.PlasticStrain.WriteToP21(p21File); };
						p21File.Write(",");
						// Relaxations is an aggregate, so it is written by the list helper and not
						// by the null, derived or value branch used for single values. It is the
						// last attribute, so no comma follows it.
						ListExtensions.WriteToP21(this.Relaxations, p21File);
						p21File.Write(")");
			}

    }
    #endregion
}

namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;

    #region Entities
    /// <summary>
	/// EntityDefinition IfcMonetaryUnit.
	/// </summary>
	/// <remarks>
	/// Semantic definition as provided for the IfcMonetaryUnit:
	/// <para>
	/// An IfcMonetaryUnit is the unit of money used in accounting.
	/// </para>
	/// <para>
	/// Definition from IAI: A monetary unit is a base measure for financial control. It is the unit which is used to enumerate use of funds or cash in the value of the production of goods and services based upon a specific currency. Examples of the most common of such are: the (European) Euro, US Dollar as explained for example in: <A HREF="http://www.xe.com/basics/cur-committees.com">http://www.xe.com/basics/cur-committees.com</A>
	/// </para>
	/// HISTORY New entity in IFC Release 2x
	/// </remarks>
	public class IfcMonetaryUnit : P21Instance
    {
        /// <summary>
        /// A unit of money. Its record holds only the currency.
        /// </summary>
        public IfcMonetaryUnit() : base() { }
        #region SDAI

        [ImmediateAttribute] public IfcCurrencyEnum Currency;

        #endregion

#pragma warning restore 109

			/// <summary>
			/// The record has a single slot, so no comma is written. An absent Currency gives
			/// MONETARYUNIT-style output with "$" in that slot.
			/// </summary>
			public override void WriteToP21(StreamWriter p21File)
		  {
						// Write Type
						p21File.Write(this.GetType().Name.ToUpper());

						//// Write Local Attributres
						p21File.Write("(");
						// Currency is an enumeration object and writes its own text when present.
						if (this.Currency == null){ p21File.Write("$"); }
						else if (this.Currency.IsDerived){ p21File.Write("*");}
						else {this.Currency.WriteToP21(p21File); };
						p21File.Write(")");
			}

    }
    #endregion
}

namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;

    #region Entities
    /// <summary>
	/// EntityDefinition IfcMove.
	/// </summary>
	/// <remarks>
	/// Semantic definition as provided for the IfcMove:
	/// <para>
	/// The IfcMove defines an activity that changes the containment assignment of an item (or items). This is commonly a IfcTask that moves an object or a collection of objects to different spatial structures.  The IfcMove may also be considered a record of movement of an object from one spatial structure to another, for example, for task planning purposes.
	/// </para>
	/// <para>
	/// Definition from IAI: An activity that changes the containment assignment of an item (or items).
	/// </para>
	/// <para>
	/// NOTE  IfcMove is both an object (it always has a name) and a process (it occurs at a time).
	/// </para>
	/// HISTORY New entity in IFC Release 2x
	/// </remarks>
	public class IfcMove : IfcTask
    {
        /// <summary>
        /// A task that moves items between spatial structures. Its record extends the task record
        /// with the source, the target and the punch list.
        /// </summary>
        public IfcMove() : base() { }
        #region SDAI

        /// <summary>
        /// These three fields come after the ten inherited task attributes in the record.
        /// </summary>
        [ImmediateAttribute] public IfcSpatialStructureElement MoveFrom;
        [ImmediateAttribute] public IfcSpatialStructureElement MoveTo;
        [ImmediateAttribute] public List<IfcText> PunchList;

        #endregion

#pragma warning restore 109

			/// <summary>
			/// The record is twelve values in schema order: the ten inherited task attributes from
			/// GlobalId to Priority, then MoveFrom, MoveTo and PunchList. A reader assigns them by
			/// position, so the order must not change.
			/// </summary>
			public override void WriteToP21(StreamWriter p21File)
		  {
						// Write Type
						p21File.Write(this.GetType().Name.ToUpper());

						//// Write Local Attributres
						p21File.Write("(");
						// GlobalId is a value type and writes its own text. OwnerHistory is an
						// entity, so it is written as "#" plus its EIN, a reference to another
						// record.
						if (this.GlobalId == null){ p21File.Write("$"); }
						else if (this.GlobalId.IsDerived){ p21File.Write("*");}
						else { this.GlobalId.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.OwnerHistory == null){ p21File.Write("$"); }
						else if (this.OwnerHistory.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.OwnerHistory.EIN); };
						p21File.Write(",");
						if (this.Name == null){ p21File.Write("$"); }
						else if (this.Name.IsDerived){ p21File.Write("*");}
						else { this.Name.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.Description == null){ p21File.Write("$"); }
						else if (this.Description.IsDerived){ p21File.Write("*");}
						else { this.Description.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.ObjectType == null){ p21File.Write("$"); }
						else if (this.ObjectType.IsDerived){ p21File.Write("*");}
						else { this.ObjectType.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.TaskId == null){ p21File.Write("$"); }
						else if (this.TaskId.IsDerived){ p21File.Write("*");}
						else { this.TaskId.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.Status == null){ p21File.Write("$"); }
						else if (this.Status.IsDerived){ p21File.Write("*");}
						else { this.Status.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.WorkMethod == null){ p21File.Write("$"); }
						else if (this.WorkMethod.IsDerived){ p21File.Write("*");}
						else { this.WorkMethod.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.IsMilestone == null){ p21File.Write("$"); }
						else if (this.IsMilestone.IsDerived){ p21File.Write("*");}
						else { this.IsMilestone.WriteToP21(p21File); };
						p21File.Write(",");
						if (this.Priority == null){ p21File.Write("$"); }
						else if (this.Priority.IsDerived){ p21File.Write("*");}
						else { this.Priority.WriteToP21(p21File); };
						p21File.Write(",");
						// MoveFrom and MoveTo are spatial structure entities. They are written as
						// "#" references to their own records and never inline.
						if (this.MoveFrom == null){ p21File.Write("$"); }
						else if (this.MoveFrom.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.MoveFrom.EIN); };
						p21File.Write(",");
						if (this.MoveTo == null){ p21File.Write("$"); }
						else if (this.MoveTo.IsDerived){ p21File.Write("*");}
						else { p21File.Write("#" + this.MoveTo.EIN); };
						p21File.Write(",");
						// PunchList is a list of text values. It goes through the list helper,
						// like Relaxations, and closes the record without a trailing comma.
						ListExtensions.WriteToP21(this.PunchList, p21File);
						p21File.Write(")");
			}

    }
    #endregion
}

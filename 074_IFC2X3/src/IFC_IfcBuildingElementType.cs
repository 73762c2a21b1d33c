using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
    /// Entity IfcElectricGeneratorType 4.3.2.20.1.
	/// </summary>
    /// <remarks>
    /// Definition from IAI: A type object defines a particular type that may be assigned to instances of IfcElectricGeneratorType.
    /// The type object typically shares common properties and material definitions among its occurrences.
    /// 
    /// HISTORY New type definition in this release.
    /// </remarks>
	public class IfcElectricGeneratorType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The constructor leaves every field null, so a new object writes "$" for each guarded
		/// attribute until it is filled in. The unguarded lists are the exception.
		/// </summary>
		public IfcElectricGeneratorType () {}

		[ImmediateAttribute] 
		public IfcElectricGeneratorTypeEnum PredefinedType;  //:OPTIONAL IfcElectricGeneratorTypeEnum; 
		public override void WriteToP21(StreamWriter p21File) 
		{
			// The record keyword comes from the runtime class name in upper case, so a subclass
			// that inherits this method writes its own name, not this class's. Renaming a class
			// changes what goes into the file.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			// Each attribute takes one of three forms: "$" when unset, "*" when the value is
			// flagged as derived, or its own P21 text. The check order matters: testing IsDerived
			// before the null check would throw on an unset attribute.
			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			// OwnerHistory is written as a reference "#" plus its EIN, not inline, so the owner
			// history record has to be written to the same file under that number for the
			// reference to resolve.
			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (ApplicableOccurrence == null)
				p21File.Write("$");
			else if (ApplicableOccurrence.IsDerived == true)
				p21File.Write("*");
			else ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");

			// HasPropertySets is written with no null check, so this call throws if the list was
			// never set; each type object needs it assigned, even when it is empty, before it is
			// written.
			HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");

			// RepresentationMaps has no null guard either and must be assigned before writing,
			// like HasPropertySets.
			RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");

			if (Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived == true)
				p21File.Write("*");
			else Tag.WriteToP21(p21File);
			p21File.Write(",");

			if (ElementType == null)
				p21File.Write("$");
			else if (ElementType.IsDerived == true)
				p21File.Write("*");
			else ElementType.WriteToP21(p21File);
			p21File.Write(",");

			// PredefinedType is the last attribute, so no comma follows it. A comma after it would
			// leave an empty slot before ")".
			if (PredefinedType == null)
				p21File.Write("$");
			else if (PredefinedType.IsDerived == true)
				p21File.Write("*");
			else PredefinedType.WriteToP21(p21File);


			// Attributes go out in the fixed order of the schema declaration: the inherited ones
			// first, then this type's own. Reordering or dropping one shifts every later value
			// into the wrong slot for a reader.
			p21File.Write(")");     //end of entity def
		}

	}
    
    /// <summary>
    /// Entity IfcElectricHeaterType 4.3.2.21.1.
	/// </summary>
    /// <remarks>
    /// Definition from IAI: A type object defines a particular type that may be assigned to instances of IfcElectricHeaterType.
    /// The type object typically shares common properties and material definitions among its occurrences.
    /// 
    /// NOTE The attribute ElementType should be used as a text string label to further differentiate between standard types of Electric Heaters.
    /// 
    /// UO Fabrication Note: Fabrication type identifier is used to identify supplier specific tray types.  This would be used to indicate things style and/or color, or other unique attribute that requires a code to specify when ordering.
    /// 
    /// HISTORY New type definition in this release; It is to replace IfcDistributionFlowElementType removed in this release.
    /// </remarks>
	public class IfcElectricHeaterType : IfcFlowTerminalType
	{
		/// <summary>
		/// All fields start null, as in the other types here, and HasPropertySets and
		/// RepresentationMaps must be assigned before WriteToP21 is called.
		/// </summary>
		public IfcElectricHeaterType () {}

		[ImmediateAttribute] 
		public IfcElectricHeaterTypeEnum PredefinedType;  //:OPTIONAL IfcElectricHeaterTypeEnum; 
		public override void WriteToP21(StreamWriter p21File) 
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (ApplicableOccurrence == null)
				p21File.Write("$");
			else if (ApplicableOccurrence.IsDerived == true)
				p21File.Write("*");
			else ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");

			HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");

			RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");

			if (Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived == true)
				p21File.Write("*");
			else Tag.WriteToP21(p21File);
			p21File.Write(",");

			if (ElementType == null)
				p21File.Write("$");
			else if (ElementType.IsDerived == true)
				p21File.Write("*");
			else ElementType.WriteToP21(p21File);
			p21File.Write(",");

			// No comma follows this last attribute. The record then closes with ")".
			if (PredefinedType == null)
				p21File.Write("$");
			else if (PredefinedType.IsDerived == true)
				p21File.Write("*");
			else PredefinedType.WriteToP21(p21File);


			p21File.Write(")");     //end of entity def
		}

	}
    
    /// <summary>
    /// Entity IfcElectricMotorType 4.3.2.22.1.
	/// </summary>
    /// <remarks>
    /// Definition from IAI: A type object defines a particular type that may be assigned to instances of IfcElectricMotorType.
    /// The type object typically shares common properties and material definitions among its occurrences.
    /// 
    /// NOTE The attribute ElementType should be used as a text string label to further differentiate between standard types of Electric Motors.
    /// 
    /// HISTORY New type definition in this release.
    /// </remarks>
	public class IfcElectricMotorType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// All fields start null. The unguarded HasPropertySets and RepresentationMaps have to be
		/// set before writing.
		/// </summary>
		public IfcElectricMotorType () {}

		[ImmediateAttribute] 
		public IfcElectricMotorTypeEnum PredefinedType;  //:OPTIONAL IfcElectricMotorTypeEnum; 
		public override void WriteToP21(StreamWriter p21File) 
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (ApplicableOccurrence == null)
				p21File.Write("$");
			else if (ApplicableOccurrence.IsDerived == true)
				p21File.Write("*");
			else ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");

			HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");

			RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");

			if (Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived == true)
				p21File.Write("*");
			else Tag.WriteToP21(p21File);
			p21File.Write(",");

			if (ElementType == null)
				p21File.Write("$");
			else if (ElementType.IsDerived == true)
				p21File.Write("*");
			else ElementType.WriteToP21(p21File);
			p21File.Write(",");

			// No comma follows this last attribute. The record then closes with ")".
			if (PredefinedType == null)
				p21File.Write("$");
			else if (PredefinedType.IsDerived == true)
				p21File.Write("*");
			else PredefinedType.WriteToP21(p21File);


			p21File.Write(")");     //end of entity def
		}

	}
    
    /// <summary>
    /// Entity IfcElectricTimeControlType 4.3.2.30.1.
	/// </summary>
    /// <remarks>
    /// Definition from IAI: A type object defines a particular type that may be assigned to instances of IfcElectricTimeControlType.
    /// The type object typically shares common properties and material definitions among its occurrences.
    /// 
    /// NOTE The attribute ElementType should be used as a text string label to further differentiate between standard types of Electric Time Controls.
    /// 
    /// UO Fabrication Note: Fabrication type identifier is used to identify supplier specific Electric Time Control types.  This would be used to indicate things style and/or color, or other unique attribute that requires a code to specify when ordering.
    /// 
    /// HISTORY New type definition in this release; It is to replace IfcDistributionControlElementType removed in this release.
    /// </remarks>
	public class IfcElectricTimeControlType : IfcFlowControllerType
	{
		/// <summary>
		/// All fields start null. The unguarded HasPropertySets and RepresentationMaps have to be
		/// set before writing.
		/// </summary>
		public IfcElectricTimeControlType () {}

		[ImmediateAttribute] 
		public IfcElectricTimeControlTypeEnum PredefinedType;  //:OPTIONAL IfcElectricTimeControlTypeEnum; 
		public override void WriteToP21(StreamWriter p21File) 
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (ApplicableOccurrence == null)
				p21File.Write("$");
			else if (ApplicableOccurrence.IsDerived == true)
				p21File.Write("*");
			else ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");

			HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");

			RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");

			if (Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived == true)
				p21File.Write("*");
			else Tag.WriteToP21(p21File);
			p21File.Write(",");

			if (ElementType == null)
				p21File.Write("$");
			else if (ElementType.IsDerived == true)
				p21File.Write("*");
			else ElementType.WriteToP21(p21File);
			p21File.Write(",");

			// No comma follows this last attribute. The record then closes with ")".
			if (PredefinedType == null)
				p21File.Write("$");
			else if (PredefinedType.IsDerived == true)
				p21File.Write("*");
			else PredefinedType.WriteToP21(p21File);


			p21File.Write(")");     //end of entity def
		}

	}
    
    /// <summary>
    /// Entity IfcElectricalBaseProperties 4.3.2.23.1.
	/// </summary>
    /// <remarks>
    /// Definition from IAI: Used to define an electrical load.
    /// 
    /// HISTORY new entity in IFC1.5.1
    /// 
    /// IFC2x PORT Added ElectricCurrentType, InputVoltage, InputFrequency, FullLoadCurrent,
    /// MinimumCircuitCurrent, MaximumPowerInput, RatedPowerInput and InputPhase.
    /// </remarks>
	public class IfcElectricalBaseProperties : IfcEnergyProperties
	{
		public IfcElectricalBaseProperties () {}

		[ImmediateAttribute] 
		public IfcElectricCurrentEnum ElectricCurrentType;  //:IfcElectricCurrentEnum; 
		[ImmediateAttribute] 
		public IfcElectricVoltageMeasure InputVoltage;  //:IfcElectricVoltageMeasure; 
		[ImmediateAttribute] 
		public IfcFrequencyMeasure InputFrequency;  //:IfcFrequencyMeasure; 
		[ImmediateAttribute] 
		public IfcElectricCurrentMeasure FullLoadCurrent;  //:OPTIONAL IfcElectricCurrentMeasure; 
		[ImmediateAttribute] 
		public IfcElectricCurrentMeasure MinimumCircuitCurrent;  //:OPTIONAL IfcElectricCurrentMeasure; 
		[ImmediateAttribute] 
		public IfcPowerMeasure MaximumPowerInput;  //:OPTIONAL IfcPowerMeasure; 
		[ImmediateAttribute] 
		public IfcPowerMeasure RatedPowerInput;  //:OPTIONAL IfcPowerMeasure; 
		[ImmediateAttribute] 
		public INTEGER InputPhase;  //: IfcInteger; 
		/// <summary>
		/// The record holds the inherited property-set fields, then EnergySequence and
		/// UserDefinedEnergySequence from IfcEnergyProperties, then this class's eight fields in
		/// declared order, for fourteen slots in all.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File) 
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			// OwnerHistory is written as a "#" reference built from its EIN, so the record it
			// points to has to be in the same file.
			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (EnergySequence == null)
				p21File.Write("$");
			else if (EnergySequence.IsDerived == true)
				p21File.Write("*");
			else EnergySequence.WriteToP21(p21File);
			p21File.Write(",");

			if (UserDefinedEnergySequence == null)
				p21File.Write("$");
			else if (UserDefinedEnergySequence.IsDerived == true)
				p21File.Write("*");
			else UserDefinedEnergySequence.WriteToP21(p21File);
			p21File.Write(",");

			// ElectricCurrentType, InputVoltage and InputFrequency carry no OPTIONAL mark, yet
			// they are written as "$" when null like the optional ones. The writer does not
			// require them to be set.
			if (ElectricCurrentType == null)
				p21File.Write("$");
			else if (ElectricCurrentType.IsDerived == true)
				p21File.Write("*");
			else ElectricCurrentType.WriteToP21(p21File);
			p21File.Write(",");

			if (InputVoltage == null)
				p21File.Write("$");
			else if (InputVoltage.IsDerived == true)
				p21File.Write("*");
			else InputVoltage.WriteToP21(p21File);
			p21File.Write(",");

			if (InputFrequency == null)
				p21File.Write("$");
			else if (InputFrequency.IsDerived == true)
				p21File.Write("*");
			else InputFrequency.WriteToP21(p21File);
			p21File.Write(",");

			if (FullLoadCurrent == null)
				p21File.Write("$");
			else if (FullLoadCurrent.IsDerived == true)
				p21File.Write("*");
			else FullLoadCurrent.WriteToP21(p21File);
			p21File.Write(",");

			if (MinimumCircuitCurrent == null)
				p21File.Write("$");
			else if (MinimumCircuitCurrent.IsDerived == true)
				p21File.Write("*");
			else MinimumCircuitCurrent.WriteToP21(p21File);
			p21File.Write(",");

			if (MaximumPowerInput == null)
				p21File.Write("$");
			else if (MaximumPowerInput.IsDerived == true)
				p21File.Write("*");
			else MaximumPowerInput.WriteToP21(p21File);
			p21File.Write(",");

			if (RatedPowerInput == null)
				p21File.Write("$");
			else if (RatedPowerInput.IsDerived == true)
				p21File.Write("*");
			else RatedPowerInput.WriteToP21(p21File);
			p21File.Write(",");

			// InputPhase is the last slot, so no comma follows it. Its field comment names
			// IfcInteger, but the field type is INTEGER, and that type's own writer formats the
			// value.
			if (InputPhase == null)
				p21File.Write("$");
			else if (InputPhase.IsDerived == true)
				p21File.Write("*");
			else InputPhase.WriteToP21(p21File);


			p21File.Write(")");     //end of entity def
		}

	}
    
    /// <summary>
    /// Entity IfcEnergyProperties 4.3.2.24.1.
	/// </summary>
    /// <remarks>
    /// Definition from IAI: The properties that are attached to energy objects.
    /// 
    /// HISTORY New base class introduced in IFC1.5.1
    /// </remarks>
	public class IfcEnergyProperties : IfcPropertySetDefinition
	{
		public IfcEnergyProperties () {}

		[ImmediateAttribute] 
		public IfcEnergySequenceEnum EnergySequence;  //:OPTIONAL IfcEnergySequenceEnum; 
		[ImmediateAttribute] 
		public IfcLabel UserDefinedEnergySequence;  //:OPTIONAL IfcLabel; 
		/// <summary>
		/// IfcElectricalBaseProperties overrides this method and writes these same six leading
		/// fields itself, so a change to the shared fields has to be made in both methods.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File) 
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (EnergySequence == null)
				p21File.Write("$");
			else if (EnergySequence.IsDerived == true)
				p21File.Write("*");
			else EnergySequence.WriteToP21(p21File);
			p21File.Write(",");

			if (UserDefinedEnergySequence == null)
				p21File.Write("$");
			else if (UserDefinedEnergySequence.IsDerived == true)
				p21File.Write("*");
			else UserDefinedEnergySequence.WriteToP21(p21File);


			p21File.Write(")");     //end of entity def
		}

	}
    
    /// <summary>
    /// Entity IfcElectricalCircuit 4.3.2.25.1.
	/// </summary>
    /// <remarks>
    /// Definition from IAI: Types of electrical power circuits.  The actual grouping of objects assigned to the circuit is handled by the IfcRelAssignsToGroup, which assigns instances of IfcDistributionPort contained in devices or cable objects (IfcCable).
    /// 
    /// UO Fabrication note: May include a tab or schedule name for identification.
    /// </remarks>
	public class IfcElectricalCircuit : IfcSystem
	{
		public IfcElectricalCircuit () {}

		/// <summary>
		/// Only the five fields inherited from IfcSystem are written, since this class adds no
		/// attribute of its own. Its output differs from IfcSystem's only in the record keyword.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File) 
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (ObjectType == null)
				p21File.Write("$");
			else if (ObjectType.IsDerived == true)
				p21File.Write("*");
			else ObjectType.WriteToP21(p21File);


			p21File.Write(")");     //end of entity def
		}

	}
    
    /// <summary>
    /// Entity IfcSystem 4.2.4.2.8.1.
	/// </summary>
    /// <remarks>
    /// Definition from ISO/CD 10303-44: An IfcSystem is used to assign objects to a group that according to non-physical relationship belong together. An object can be assigned to several systems. It is because of this fact that the &quot;Decomposes&quot; relationship can not be used to organize systems. That is also the reason why assignments to systems can only make use of the &quot;HasAssignments&quot; relationship, therefore only instances of subtype of IfcProduct can be grouped through the instances of IfcSystem.
    /// 
    /// Specific characteristics of an IfcSystem are detailed by its property sets. It is advisable to display these property sets when an IfcSystem is to be shown. Therefore instances of IfcSystem should be presented in tree-type controls with the ability to expand the property sets via expansion node or similar controls.
    /// 
    /// Definition from IAI: The construct &quot;System&quot; represents the collection of connected ducts, pipes, cable or similar. It typically represents a piece of infrastructure that is commodity, like the supply lighting system that supplies light to only one type of room. A building system name could be &quot;lighting&quot;, &quot;power&quot;, &quot;cold water&quot;, &quot;HVAC&quot;, etc.
    /// 
    /// HISTORY: IfcSystem was introduced in IFC1.5
    /// </remarks>
	public class IfcSystem : IfcGroup
	{
		public IfcSystem () {}

		/// <summary>
		/// ServicesBuildings is an inverse attribute, filled from the relationships that point at
		/// this system, so it is never written into this record.
		/// </summary>
		[InverseAttribute] 
		public List<IfcRelServicesBuildings> ServicesBuildings;  //gets inverse values for ServicesBuildings
		/// <summary>
		/// The record ends after ObjectType. Inverse lists such as ServicesBuildings stay out of
		/// the file, because the reader rebuilds them from the relationship records.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File) 
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");

			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived == true)
				p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");

			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived == true)
				p21File.Write("*");
			else p21File.Write("#"+OwnerHistory.EIN);
			p21File.Write(",");

			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived == true)
				p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");

			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived == true)
				p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");

			if (ObjectType == null)
				p21File.Write("$");
			else if (ObjectType.IsDerived == true)
				p21File.Write("*");
			else ObjectType.WriteToP21(p21File);


			p21File.Write(")");     //end of entity def
		}

	}
    
}

/*
 * Seven type classes each add a PredefinedType field to a flow base type and write themselves as
 * one ISO 10303-21 (STEP Part 21) entity instance. Each WriteToP21 writes the upper-cased runtime
 * type name, then ten positional attributes in parentheses: nine inherited ones from GlobalId
 * through ElementType, then PredefinedType. A null attribute becomes "$" and one flagged IsDerived
 * becomes "*". OwnerHistory is written as a "#" reference to its EIN, and every other value writes
 * itself through its own WriteToP21. The classes share no state, and each call only appends text
 * to the given writer.
 */
namespace IFC2X3;
using System;
using System.IO;
using EbInstanceModel;

/// <summary>
/// Extends IfcFlowTerminalType with one value of its own, which the serializer emits as the tenth
/// and last attribute.
/// </summary>
public class IfcFireSuppressionTerminalType : IfcFlowTerminalType
{
    /// <summary>
    /// The only field this class declares. WriteToP21 writes it after the nine inherited
    /// attributes.
    /// </summary>
    [ImmediateAttribute]
    public IfcFireSuppressionTerminalTypeEnum PredefinedType;
    /// <summary>
    /// Sets nothing itself, so every attribute starts at whatever the base constructors and field
    /// defaults give it.
    /// </summary>
    public IfcFireSuppressionTerminalType () : base() { }
    
	/// <summary>
	/// Writes a single instance of the form NAME(a1,...,a10) and nothing around it. The instance
	/// number, equals sign and closing semicolon are left for the caller to write before and after.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		// GetType() returns the runtime type, so a subclass of this class would be written under
		// its own upper-cased name.
		p21File.Write(this.GetType().Name.ToUpper());
		p21File.Write("(");

        // Every checked attribute follows one three-way pattern: null writes "$", IsDerived writes
        // "*", and otherwise the value writes itself. The null test has to come first, because
        // IsDerived cannot be read through a null reference.
        if (this.GlobalId == null)
		    p21File.Write("$");
        else if (this.GlobalId.IsDerived)
	        p21File.Write("*");
        else
		    this.GlobalId.WriteToP21(p21File);
		// Commas go only between attributes, so there are nine for ten values. An extra or missing
		// comma would shift every later value into the wrong position for a reader.
		p21File.Write(",");
        // OwnerHistory is written as a reference rather than inline. With EIN 12 the output is
        // "#12", so the referenced instance has to appear elsewhere in the same output under that
        // number.
        if (this.OwnerHistory == null)
		    p21File.Write("$");
        else if (this.OwnerHistory.IsDerived)
	        p21File.Write("*");
        else
		    p21File.Write("#"+this.OwnerHistory.EIN.ToString());
		p21File.Write(",");
        if (this.Name == null)
		    p21File.Write("$");
        else if (this.Name.IsDerived)
	        p21File.Write("*");
        else
		    this.Name.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Description == null)
		    p21File.Write("$");
        else if (this.Description.IsDerived)
	        p21File.Write("*");
        else
		    this.Description.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ApplicableOccurrence == null)
		    p21File.Write("$");
        else if (this.ApplicableOccurrence.IsDerived)
	        p21File.Write("*");
        else
		    this.ApplicableOccurrence.WriteToP21(p21File);
		p21File.Write(",");
		// HasPropertySets and RepresentationMaps are written without the null and IsDerived checks
		// the other attributes get, so both must be set before this method runs.
		this.HasPropertySets.WriteToP21(p21File);
		p21File.Write(",");
		this.RepresentationMaps.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Tag == null)
		    p21File.Write("$");
        else if (this.Tag.IsDerived)
	        p21File.Write("*");
        else
		    this.Tag.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ElementType == null)
		    p21File.Write("$");
        else if (this.ElementType.IsDerived)
	        p21File.Write("*");
        else
		    this.ElementType.WriteToP21(p21File);
		p21File.Write(",");
        // The class's own attribute comes last because STEP attributes are positional, with
        // supertype attributes listed before subtype ones.
        if (this.PredefinedType == null)
		    p21File.Write("$");
        else if (this.PredefinedType.IsDerived)
	        p21File.Write("*");
        else
		    this.PredefinedType.WriteToP21(p21File);
		// Closes the attribute list. If an earlier call throws, whatever was already written stays
		// in the writer as a partial instance.
		p21File.Write(")");
    }
}

/// <summary>
/// Derives from IfcFlowControllerType rather than IfcFlowTerminalType. It still writes the same ten
/// attributes in the same order, because the inherited fields it reads are available on both bases.
/// </summary>
public class IfcFlowMeterType : IfcFlowControllerType
{
    [ImmediateAttribute]
    public IfcFlowMeterTypeEnum PredefinedType;
    public IfcFlowMeterType () : base() { }
    
	/// <summary>
	/// Example of the output: if every checked attribute is null, the line reads
	/// IFCFLOWMETERTYPE($,$,$,$,$,&lt;sets&gt;,&lt;maps&gt;,$,$,$), where the two list slots hold
	/// whatever the lists write.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(this.GetType().Name.ToUpper());
		p21File.Write("(");

        if (this.GlobalId == null)
		    p21File.Write("$");
        else if (this.GlobalId.IsDerived)
	        p21File.Write("*");
        else
		    this.GlobalId.WriteToP21(p21File);
		p21File.Write(",");
        // A derived OwnerHistory writes "*" here, and its EIN is then not used.
        if (this.OwnerHistory == null)
		    p21File.Write("$");
        else if (this.OwnerHistory.IsDerived)
	        p21File.Write("*");
        else
		    p21File.Write("#"+this.OwnerHistory.EIN.ToString());
		p21File.Write(",");
        if (this.Name == null)
		    p21File.Write("$");
        else if (this.Name.IsDerived)
	        p21File.Write("*");
        else
		    this.Name.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Description == null)
		    p21File.Write("$");
        else if (this.Description.IsDerived)
	        p21File.Write("*");
        else
		    this.Description.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ApplicableOccurrence == null)
		    p21File.Write("$");
        else if (this.ApplicableOccurrence.IsDerived)
	        p21File.Write("*");
        else
		    this.ApplicableOccurrence.WriteToP21(p21File);
		p21File.Write(",");
		this.HasPropertySets.WriteToP21(p21File);
		p21File.Write(",");
		this.RepresentationMaps.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Tag == null)
		    p21File.Write("$");
        else if (this.Tag.IsDerived)
	        p21File.Write("*");
        else
		    this.Tag.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ElementType == null)
		    p21File.Write("$");
        else if (this.ElementType.IsDerived)
	        p21File.Write("*");
        else
		    this.ElementType.WriteToP21(p21File);
		p21File.Write(",");
        if (this.PredefinedType == null)
		    p21File.Write("$");
        else if (this.PredefinedType.IsDerived)
	        p21File.Write("*");
        else
		    this.PredefinedType.WriteToP21(p21File);
		p21File.Write(")");
    }
}

/// <summary>
/// Same shape as the flow meter type: a controller-based type adding only PredefinedType.
/// </summary>
public class IfcProtectiveDeviceType : IfcFlowControllerType
{
    [ImmediateAttribute]
    public IfcProtectiveDeviceTypeEnum PredefinedType;
    public IfcProtectiveDeviceType () : base() { }
    
	/// <summary>
	/// Built the same way as the other serializers in this file. They share no helper, so any
	/// change to the attribute format has to be repeated in each class.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		// For an instance of exactly this class this writes IFCPROTECTIVEDEVICETYPE.
		p21File.Write(this.GetType().Name.ToUpper());
		p21File.Write("(");

        if (this.GlobalId == null)
		    p21File.Write("$");
        else if (this.GlobalId.IsDerived)
	        p21File.Write("*");
        else
		    this.GlobalId.WriteToP21(p21File);
		p21File.Write(",");
        if (this.OwnerHistory == null)
		    p21File.Write("$");
        else if (this.OwnerHistory.IsDerived)
	        p21File.Write("*");
        else
		    p21File.Write("#"+this.OwnerHistory.EIN.ToString());
		p21File.Write(",");
        if (this.Name == null)
		    p21File.Write("$");
        else if (this.Name.IsDerived)
	        p21File.Write("*");
        else
		    this.Name.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Description == null)
		    p21File.Write("$");
        else if (this.Description.IsDerived)
	        p21File.Write("*");
        else
		    this.Description.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ApplicableOccurrence == null)
		    p21File.Write("$");
        else if (this.ApplicableOccurrence.IsDerived)
	        p21File.Write("*");
        else
		    this.ApplicableOccurrence.WriteToP21(p21File);
		p21File.Write(",");
		this.HasPropertySets.WriteToP21(p21File);
		p21File.Write(",");
		this.RepresentationMaps.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Tag == null)
		    p21File.Write("$");
        else if (this.Tag.IsDerived)
	        p21File.Write("*");
        else
		    this.Tag.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ElementType == null)
		    p21File.Write("$");
        else if (this.ElementType.IsDerived)
	        p21File.Write("*");
        else
		    this.ElementType.WriteToP21(p21File);
		p21File.Write(",");
        if (this.PredefinedType == null)
		    p21File.Write("$");
        else if (this.PredefinedType.IsDerived)
	        p21File.Write("*");
        else
		    this.PredefinedType.WriteToP21(p21File);
		p21File.Write(")");
    }
}

/// <summary>
/// Another controller-based type whose own contribution is the final PredefinedType slot.
/// </summary>
public class IfcSwitchingDeviceType : IfcFlowControllerType
{
    [ImmediateAttribute]
    public IfcSwitchingDeviceTypeEnum PredefinedType;
    public IfcSwitchingDeviceType () : base() { }
    
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(this.GetType().Name.ToUpper());
		p21File.Write("(");

        if (this.GlobalId == null)
		    p21File.Write("$");
        else if (this.GlobalId.IsDerived)
	        p21File.Write("*");
        else
		    this.GlobalId.WriteToP21(p21File);
		p21File.Write(",");
        // The "#" prefix is what marks a reference instead of an inline value. OwnerHistory is the
        // only attribute written this way; every other non-null value delegates to its own
        // WriteToP21.
        if (this.OwnerHistory == null)
		    p21File.Write("$");
        else if (this.OwnerHistory.IsDerived)
	        p21File.Write("*");
        else
		    p21File.Write("#"+this.OwnerHistory.EIN.ToString());
		p21File.Write(",");
        if (this.Name == null)
		    p21File.Write("$");
        else if (this.Name.IsDerived)
	        p21File.Write("*");
        else
		    this.Name.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Description == null)
		    p21File.Write("$");
        else if (this.Description.IsDerived)
	        p21File.Write("*");
        else
		    this.Description.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ApplicableOccurrence == null)
		    p21File.Write("$");
        else if (this.ApplicableOccurrence.IsDerived)
	        p21File.Write("*");
        else
		    this.ApplicableOccurrence.WriteToP21(p21File);
		p21File.Write(",");
		this.HasPropertySets.WriteToP21(p21File);
		p21File.Write(",");
		this.RepresentationMaps.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Tag == null)
		    p21File.Write("$");
        else if (this.Tag.IsDerived)
	        p21File.Write("*");
        else
		    this.Tag.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ElementType == null)
		    p21File.Write("$");
        else if (this.ElementType.IsDerived)
	        p21File.Write("*");
        else
		    this.ElementType.WriteToP21(p21File);
		p21File.Write(",");
        // A PredefinedType flagged IsDerived writes "*", telling a reader the value is computed
        // rather than stored in this slot.
        if (this.PredefinedType == null)
		    p21File.Write("$");
        else if (this.PredefinedType.IsDerived)
	        p21File.Write("*");
        else
		    this.PredefinedType.WriteToP21(p21File);
		p21File.Write(")");
    }
}

/// <summary>
/// Controller-based type with the same ten-attribute output as the three classes above it.
/// </summary>
public class IfcValveType : IfcFlowControllerType
{
    /// <summary>
    /// Written in the tenth slot. Leaving it null yields "$" there.
    /// </summary>
    [ImmediateAttribute]
    public IfcValveTypeEnum PredefinedType;
    public IfcValveType () : base() { }
    
	/// <summary>
	/// Produces IFCVALVETYPE(...). A reader matches values to attributes by position alone, so this
	/// order is the contract with any consumer.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(this.GetType().Name.ToUpper());
		p21File.Write("(");

        if (this.GlobalId == null)
		    p21File.Write("$");
        else if (this.GlobalId.IsDerived)
	        p21File.Write("*");
        else
		    this.GlobalId.WriteToP21(p21File);
		p21File.Write(",");
        if (this.OwnerHistory == null)
		    p21File.Write("$");
        else if (this.OwnerHistory.IsDerived)
	        p21File.Write("*");
        else
		    p21File.Write("#"+this.OwnerHistory.EIN.ToString());
		p21File.Write(",");
        if (this.Name == null)
		    p21File.Write("$");
        else if (this.Name.IsDerived)
	        p21File.Write("*");
        else
		    this.Name.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Description == null)
		    p21File.Write("$");
        else if (this.Description.IsDerived)
	        p21File.Write("*");
        else
		    this.Description.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ApplicableOccurrence == null)
		    p21File.Write("$");
        else if (this.ApplicableOccurrence.IsDerived)
	        p21File.Write("*");
        else
		    this.ApplicableOccurrence.WriteToP21(p21File);
		p21File.Write(",");
		this.HasPropertySets.WriteToP21(p21File);
		p21File.Write(",");
		this.RepresentationMaps.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Tag == null)
		    p21File.Write("$");
        else if (this.Tag.IsDerived)
	        p21File.Write("*");
        else
		    this.Tag.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ElementType == null)
		    p21File.Write("$");
        else if (this.ElementType.IsDerived)
	        p21File.Write("*");
        else
		    this.ElementType.WriteToP21(p21File);
		p21File.Write(",");
        if (this.PredefinedType == null)
		    p21File.Write("$");
        else if (this.PredefinedType.IsDerived)
	        p21File.Write("*");
        else
		    this.PredefinedType.WriteToP21(p21File);
		p21File.Write(")");
    }
}

/// <summary>
/// Uses a third base type, IfcFlowFittingType, and its output keeps the same ten-attribute layout.
/// </summary>
public class IfcJunctionBoxType : IfcFlowFittingType
{
    [ImmediateAttribute]
    public IfcJunctionBoxTypeEnum PredefinedType;
    public IfcJunctionBoxType () : base() { }
    
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(this.GetType().Name.ToUpper());
		p21File.Write("(");

        if (this.GlobalId == null)
		    p21File.Write("$");
        else if (this.GlobalId.IsDerived)
	        p21File.Write("*");
        else
		    this.GlobalId.WriteToP21(p21File);
		p21File.Write(",");
        if (this.OwnerHistory == null)
		    p21File.Write("$");
        else if (this.OwnerHistory.IsDerived)
	        p21File.Write("*");
        else
		    p21File.Write("#"+this.OwnerHistory.EIN.ToString());
		p21File.Write(",");
        if (this.Name == null)
		    p21File.Write("$");
        else if (this.Name.IsDerived)
	        p21File.Write("*");
        else
		    this.Name.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Description == null)
		    p21File.Write("$");
        else if (this.Description.IsDerived)
	        p21File.Write("*");
        else
		    this.Description.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ApplicableOccurrence == null)
		    p21File.Write("$");
        else if (this.ApplicableOccurrence.IsDerived)
	        p21File.Write("*");
        else
		    this.ApplicableOccurrence.WriteToP21(p21File);
		p21File.Write(",");
		// The two lists always occupy slots six and seven whatever they contain. How an empty list
		// appears is decided by the lists' own WriteToP21.
		this.HasPropertySets.WriteToP21(p21File);
		p21File.Write(",");
		this.RepresentationMaps.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Tag == null)
		    p21File.Write("$");
        else if (this.Tag.IsDerived)
	        p21File.Write("*");
        else
		    this.Tag.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ElementType == null)
		    p21File.Write("$");
        else if (this.ElementType.IsDerived)
	        p21File.Write("*");
        else
		    this.ElementType.WriteToP21(p21File);
		p21File.Write(",");
        // The same null/derived/value choice applies to this class's enumeration value as to the
        // inherited attributes.
        if (this.PredefinedType == null)
		    p21File.Write("$");
        else if (this.PredefinedType.IsDerived)
	        p21File.Write("*");
        else
		    this.PredefinedType.WriteToP21(p21File);
		p21File.Write(")");
    }
}

/// <summary>
/// The second fitting-based type, also adding only PredefinedType.
/// </summary>
public class IfcPipeFittingType : IfcFlowFittingType
{
    [ImmediateAttribute]
    public IfcPipeFittingTypeEnum PredefinedType;
    public IfcPipeFittingType () : base() { }
    
	/// <summary>
	/// Trace: with GlobalId set, OwnerHistory at EIN 3 and everything else null apart from the
	/// lists, the output is
	/// IFCPIPEFITTINGTYPE(&lt;GlobalId&gt;,#3,$,$,$,&lt;sets&gt;,&lt;maps&gt;,$,$,$).
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(this.GetType().Name.ToUpper());
		p21File.Write("(");

        if (this.GlobalId == null)
		    p21File.Write("$");
        else if (this.GlobalId.IsDerived)
	        p21File.Write("*");
        else
		    this.GlobalId.WriteToP21(p21File);
		p21File.Write(",");
        if (this.OwnerHistory == null)
		    p21File.Write("$");
        else if (this.OwnerHistory.IsDerived)
	        p21File.Write("*");
        else
		    p21File.Write("#"+this.OwnerHistory.EIN.ToString());
		p21File.Write(",");
        if (this.Name == null)
		    p21File.Write("$");
        else if (this.Name.IsDerived)
	        p21File.Write("*");
        else
		    this.Name.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Description == null)
		    p21File.Write("$");
        else if (this.Description.IsDerived)
	        p21File.Write("*");
        else
		    this.Description.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ApplicableOccurrence == null)
		    p21File.Write("$");
        else if (this.ApplicableOccurrence.IsDerived)
	        p21File.Write("*");
        else
		    this.ApplicableOccurrence.WriteToP21(p21File);
		p21File.Write(",");
		this.HasPropertySets.WriteToP21(p21File);
		p21File.Write(",");
		this.RepresentationMaps.WriteToP21(p21File);
		p21File.Write(",");
        if (this.Tag == null)
		    p21File.Write("$");
        else if (this.Tag.IsDerived)
	        p21File.Write("*");
        else
		    this.Tag.WriteToP21(p21File);
		p21File.Write(",");
        if (this.ElementType == null)
		    p21File.Write("$");
        else if (this.ElementType.IsDerived)
	        p21File.Write("*");
        else
		    this.ElementType.WriteToP21(p21File);
		p21File.Write(",");
        // The last attribute is followed by no comma, only the closing parenthesis below.
        if (this.PredefinedType == null)
		    p21File.Write("$");
        else if (this.PredefinedType.IsDerived)
	        p21File.Write("*");
        else
		    this.PredefinedType.WriteToP21(p21File);
		// Ends the instance. Separating it from the next one is the caller's job.
		p21File.Write(")");
    }
}

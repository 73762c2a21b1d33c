/*
 * Models IFC2X3 connection-geometry, constraint, constraint-relationship and
 * construction-equipment-resource entities, and lets each one write itself as a single STEP Part
 * 21 instance record. Every WriteToP21 writes the upper-cased runtime type name and "(". It then
 * writes the attributes in a fixed positional order, separated by commas, and closes with ")".
 * Each attribute follows the same three-way rule: null becomes "$", a value flagged IsDerived
 * becomes "*", and anything else is written by the value's own WriteToP21 or as "#" plus the
 * referenced instance's EIN. No leading instance label or trailing ";" is written here, so the
 * caller supplies whatever surrounds the record.
 */
#pragma warning disable 1591

using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using IFCBase;
using EbInstanceModel;

namespace IFC2X3
{
public partial class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
{
	public IfcConnectionSurfaceGeometry() : base() {}
	/// <summary>
	/// Select-typed attributes such as this one hold a chosen value inside a wrapper. The writer
	/// tests emptiness and derivation through .Value rather than on the field reference itself.
	/// </summary>
	[EbInstanceModel.Immediate]
	public IfcSurfaceOrFaceSurface SurfaceOnRelatingElement;
	[EbInstanceModel.Immediate]
	public IfcSurfaceOrFaceSurface SurfaceOnRelatedElement;
	/// <summary>
	/// Writes two positional attributes, relating surface first and related surface second. With
	/// both selects empty, the output is "IFCCONNECTIONSURFACEGEOMETRY($,$)".
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			// The name comes from GetType() rather than a literal, so it reflects the runtime type
			// of the instance being written.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
// The order of the checks matters: "$" for no value takes precedence over "*", and only a present,
// non-derived value writes itself.
if (SurfaceOnRelatingElement.Value == null)
p21File.Write("$");
else if (SurfaceOnRelatingElement.Value.IsDerived)
p21File.Write("*");
else SurfaceOnRelatingElement.WriteToP21(p21File);
			p21File.Write(",");
if (SurfaceOnRelatedElement.Value == null)
p21File.Write("$");
else if (SurfaceOnRelatedElement.Value.IsDerived)
p21File.Write("*");
else SurfaceOnRelatedElement.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
{
	public IfcConnectionPointEccentricity() : base() {}
	/// <summary>
	/// The three eccentricity fields are written after the two point attributes, in X, Y, Z order.
	/// </summary>
	[EbInstanceModel.Immediate]
	public IfcLengthMeasure EccentricityInX;
	[EbInstanceModel.Immediate]
	public IfcLengthMeasure EccentricityInY;
	[EbInstanceModel.Immediate]
	public IfcLengthMeasure EccentricityInZ;
	/// <summary>
	/// Writes five positional attributes. The first two, PointOnRelatingElement and
	/// PointOnRelatedElement, come from the base class and are written before this class's own
	/// eccentricities. If only EccentricityInX is set, the output is
	/// "IFCCONNECTIONPOINTECCENTRICITY($,$,x,$,$)", where x is whatever EccentricityInX.WriteToP21
	/// produces.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (PointOnRelatingElement.Value == null)
p21File.Write("$");
else if (PointOnRelatingElement.Value.IsDerived)
p21File.Write("*");
else PointOnRelatingElement.WriteToP21(p21File);
			p21File.Write(",");
if (PointOnRelatedElement.Value == null)
p21File.Write("$");
else if (PointOnRelatedElement.Value.IsDerived)
p21File.Write("*");
else PointOnRelatedElement.WriteToP21(p21File);
			p21File.Write(",");
// Measure-typed fields are tested for null directly on the field, unlike the select-typed point
// attributes above, which are tested through .Value.
if (EccentricityInX == null)
p21File.Write("$");
else if (EccentricityInX.IsDerived)
p21File.Write("*");
else EccentricityInX.WriteToP21(p21File);
			p21File.Write(",");
if (EccentricityInY == null)
p21File.Write("$");
else if (EccentricityInY.IsDerived)
p21File.Write("*");
else EccentricityInY.WriteToP21(p21File);
			p21File.Write(",");
if (EccentricityInZ == null)
p21File.Write("$");
else if (EccentricityInZ.IsDerived)
p21File.Write("*");
else EccentricityInZ.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcConstraint : P21Instance
{
	public IfcConstraint() : base() {}
	[EbInstanceModel.Immediate]
	public IfcLabel Name;
	[EbInstanceModel.Immediate]
	public IfcText Description;
	[EbInstanceModel.Immediate]
	public IfcConstraintEnum ConstraintGrade;
	[EbInstanceModel.Immediate]
	public IfcLabel ConstraintSource;
	[EbInstanceModel.Immediate]
	public IfcActorSelect CreatingActor;
	[EbInstanceModel.Immediate]
	public IfcDateTimeSelect CreationTime;
	[EbInstanceModel.Immediate]
	public IfcLabel UserDefinedGrade;
	/// <summary>
	/// The six inverse lists are never written by WriteToP21, which emits only the seven immediate
	/// attributes. Adding an immediate field therefore requires a matching write step, but adding
	/// an inverse list does not.
	/// </summary>
	[EbInstanceModel.Inverse]
	public List<IfcConstraintClassificationRelationship> ClassifiedAs;
	[EbInstanceModel.Inverse]
	public List<IfcConstraintRelationship> RelatesConstraints;
	[EbInstanceModel.Inverse]
	public List<IfcConstraintRelationship> IsRelatedWith;
	[EbInstanceModel.Inverse]
	public List<IfcPropertyConstraintRelationship> PropertiesForConstraint;
	[EbInstanceModel.Inverse]
	public List<IfcConstraintAggregationRelationship> Aggregates;
	[EbInstanceModel.Inverse]
	public List<IfcConstraintAggregationRelationship> IsAggregatedIn;
	/// <summary>
	/// Writes seven positional attributes in declaration order. CreatingActor and CreationTime are
	/// selects, so their presence is tested through .Value.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (Name == null)
p21File.Write("$");
else if (Name.IsDerived)
p21File.Write("*");
else Name.WriteToP21(p21File);
			p21File.Write(",");
if (Description == null)
p21File.Write("$");
else if (Description.IsDerived)
p21File.Write("*");
else Description.WriteToP21(p21File);
			p21File.Write(",");
if (ConstraintGrade == null)
p21File.Write("$");
else if (ConstraintGrade.IsDerived)
p21File.Write("*");
else ConstraintGrade.WriteToP21(p21File);
			p21File.Write(",");
if (ConstraintSource == null)
p21File.Write("$");
else if (ConstraintSource.IsDerived)
p21File.Write("*");
else ConstraintSource.WriteToP21(p21File);
			p21File.Write(",");
if (CreatingActor.Value == null)
p21File.Write("$");
else if (CreatingActor.Value.IsDerived)
p21File.Write("*");
else CreatingActor.WriteToP21(p21File);
			p21File.Write(",");
if (CreationTime.Value == null)
p21File.Write("$");
else if (CreationTime.Value.IsDerived)
p21File.Write("*");
else CreationTime.WriteToP21(p21File);
			p21File.Write(",");
if (UserDefinedGrade == null)
p21File.Write("$");
else if (UserDefinedGrade.IsDerived)
p21File.Write("*");
else UserDefinedGrade.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcMetric : IfcConstraint
{
	public IfcMetric() : base() {}
	[EbInstanceModel.Immediate]
	public IfcBenchmarkEnum Benchmark;
	[EbInstanceModel.Immediate]
	public IfcLabel ValueSource;
	[EbInstanceModel.Immediate]
	public IfcMetricValueSelect DataValue;
	/// <summary>
	/// Does not call the base writer. It repeats all seven IfcConstraint attributes in the same
	/// order and then appends Benchmark, ValueSource and DataValue, ten positions in all. Any
	/// change to the attributes written by IfcConstraint has to be mirrored here, or the positions
	/// will shift.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (Name == null)
p21File.Write("$");
else if (Name.IsDerived)
p21File.Write("*");
else Name.WriteToP21(p21File);
			p21File.Write(",");
if (Description == null)
p21File.Write("$");
else if (Description.IsDerived)
p21File.Write("*");
else Description.WriteToP21(p21File);
			p21File.Write(",");
if (ConstraintGrade == null)
p21File.Write("$");
else if (ConstraintGrade.IsDerived)
p21File.Write("*");
else ConstraintGrade.WriteToP21(p21File);
			p21File.Write(",");
if (ConstraintSource == null)
p21File.Write("$");
else if (ConstraintSource.IsDerived)
p21File.Write("*");
else ConstraintSource.WriteToP21(p21File);
			p21File.Write(",");
if (CreatingActor.Value == null)
p21File.Write("$");
else if (CreatingActor.Value.IsDerived)
p21File.Write("*");
else CreatingActor.WriteToP21(p21File);
			p21File.Write(",");
if (CreationTime.Value == null)
p21File.Write("$");
else if (CreationTime.Value.IsDerived)
p21File.Write("*");
else CreationTime.WriteToP21(p21File);
			p21File.Write(",");
if (UserDefinedGrade == null)
p21File.Write("$");
else if (UserDefinedGrade.IsDerived)
p21File.Write("*");
else UserDefinedGrade.WriteToP21(p21File);
			p21File.Write(",");
if (Benchmark == null)
p21File.Write("$");
else if (Benchmark.IsDerived)
p21File.Write("*");
else Benchmark.WriteToP21(p21File);
			p21File.Write(",");
if (ValueSource == null)
p21File.Write("$");
else if (ValueSource.IsDerived)
p21File.Write("*");
else ValueSource.WriteToP21(p21File);
			p21File.Write(",");
// DataValue is a select, so unlike the other attributes of this class, its emptiness is checked
// through .Value.
if (DataValue.Value == null)
p21File.Write("$");
else if (DataValue.Value.IsDerived)
p21File.Write("*");
else DataValue.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcObjective : IfcConstraint
{
	public IfcObjective() : base() {}
	[EbInstanceModel.Immediate]
	public IfcMetric BenchmarkValues;
	[EbInstanceModel.Immediate]
	public IfcMetric ResultValues;
	[EbInstanceModel.Immediate]
	public IfcObjectiveEnum ObjectiveQualifier;
	[EbInstanceModel.Immediate]
	public IfcLabel UserDefinedQualifier;
	/// <summary>
	/// Like IfcMetric, this method writes the seven inherited constraint attributes itself and then
	/// four of its own, eleven positions in total.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (Name == null)
p21File.Write("$");
else if (Name.IsDerived)
p21File.Write("*");
else Name.WriteToP21(p21File);
			p21File.Write(",");
if (Description == null)
p21File.Write("$");
else if (Description.IsDerived)
p21File.Write("*");
else Description.WriteToP21(p21File);
			p21File.Write(",");
if (ConstraintGrade == null)
p21File.Write("$");
else if (ConstraintGrade.IsDerived)
p21File.Write("*");
else ConstraintGrade.WriteToP21(p21File);
			p21File.Write(",");
if (ConstraintSource == null)
p21File.Write("$");
else if (ConstraintSource.IsDerived)
p21File.Write("*");
else ConstraintSource.WriteToP21(p21File);
			p21File.Write(",");
if (CreatingActor.Value == null)
p21File.Write("$");
else if (CreatingActor.Value.IsDerived)
p21File.Write("*");
else CreatingActor.WriteToP21(p21File);
			p21File.Write(",");
if (CreationTime.Value == null)
p21File.Write("$");
else if (CreationTime.Value.IsDerived)
p21File.Write("*");
else CreationTime.WriteToP21(p21File);
			p21File.Write(",");
if (UserDefinedGrade == null)
p21File.Write("$");
else if (UserDefinedGrade.IsDerived)
p21File.Write("*");
else UserDefinedGrade.WriteToP21(p21File);
			p21File.Write(",");
// BenchmarkValues and ResultValues are entity references, so they are written as "#" followed by
// the referenced metric's EIN rather than inlined. For example, a metric whose EIN is 42 appears
// as "#42".
if (BenchmarkValues == null)
p21File.Write("$");
else if (BenchmarkValues.IsDerived)
p21File.Write("*");
else p21File.Write("#" + BenchmarkValues.EIN);
			p21File.Write(",");
if (ResultValues == null)
p21File.Write("$");
else if (ResultValues.IsDerived)
p21File.Write("*");
else p21File.Write("#" + ResultValues.EIN);
			p21File.Write(",");
if (ObjectiveQualifier == null)
p21File.Write("$");
else if (ObjectiveQualifier.IsDerived)
p21File.Write("*");
else ObjectiveQualifier.WriteToP21(p21File);
			p21File.Write(",");
if (UserDefinedQualifier == null)
p21File.Write("$");
else if (UserDefinedQualifier.IsDerived)
p21File.Write("*");
else UserDefinedQualifier.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcConstraintAggregationRelationship : P21Instance
{
	public IfcConstraintAggregationRelationship() : base() {}
	[EbInstanceModel.Immediate]
	public IfcLabel Name;
	[EbInstanceModel.Immediate]
	public IfcText Description;
	[EbInstanceModel.Immediate]
	public IfcConstraint RelatingConstraint;
	[EbInstanceModel.Immediate]
	public List<IfcConstraint> RelatedConstraints;
	[EbInstanceModel.Immediate]
	public IfcLogicalOperatorEnum LogicalAggregator;
	/// <summary>
	/// Writes five positional attributes: two text values, one entity reference, one list and one
	/// enumeration.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (Name == null)
p21File.Write("$");
else if (Name.IsDerived)
p21File.Write("*");
else Name.WriteToP21(p21File);
			p21File.Write(",");
if (Description == null)
p21File.Write("$");
else if (Description.IsDerived)
p21File.Write("*");
else Description.WriteToP21(p21File);
			p21File.Write(",");
// RelatingConstraint is an entity, so it is written as a "#" reference to its EIN, not serialized
// inline.
if (RelatingConstraint == null)
p21File.Write("$");
else if (RelatingConstraint.IsDerived)
p21File.Write("*");
else p21File.Write("#" + RelatingConstraint.EIN);
			p21File.Write(",");
// The list attribute goes through none of the null or derived checks used for the other
// attributes. The list's own WriteToP21 call produces the entire aggregate text at this position.
RelatedConstraints.WriteToP21(p21File);
			p21File.Write(",");
if (LogicalAggregator == null)
p21File.Write("$");
else if (LogicalAggregator.IsDerived)
p21File.Write("*");
else LogicalAggregator.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcConstraintClassificationRelationship : P21Instance
{
	public IfcConstraintClassificationRelationship() : base() {}
	[EbInstanceModel.Immediate]
	public IfcConstraint ClassifiedConstraint;
	[EbInstanceModel.Immediate]
	public List<IfcClassificationNotationSelect> RelatedClassifications;
	/// <summary>
	/// Writes two positional attributes: the classified constraint as a "#" reference and the
	/// classifications as a list.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (ClassifiedConstraint == null)
p21File.Write("$");
else if (ClassifiedConstraint.IsDerived)
p21File.Write("*");
else p21File.Write("#" + ClassifiedConstraint.EIN);
			p21File.Write(",");
// RelatedClassifications is passed straight to its WriteToP21 with no null or derived check, just
// like the constraint lists in the relationship classes.
RelatedClassifications.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcConstraintRelationship : P21Instance
{
	public IfcConstraintRelationship() : base() {}
	[EbInstanceModel.Immediate]
	public IfcLabel Name;
	[EbInstanceModel.Immediate]
	public IfcText Description;
	[EbInstanceModel.Immediate]
	public IfcConstraint RelatingConstraint;
	[EbInstanceModel.Immediate]
	public List<IfcConstraint> RelatedConstraints;
	/// <summary>
	/// Same layout as IfcConstraintAggregationRelationship without the final LogicalAggregator
	/// position, giving four attributes in total.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (Name == null)
p21File.Write("$");
else if (Name.IsDerived)
p21File.Write("*");
else Name.WriteToP21(p21File);
			p21File.Write(",");
if (Description == null)
p21File.Write("$");
else if (Description.IsDerived)
p21File.Write("*");
else Description.WriteToP21(p21File);
			p21File.Write(",");
if (RelatingConstraint == null)
p21File.Write("$");
else if (RelatingConstraint.IsDerived)
p21File.Write("*");
else p21File.Write("#" + RelatingConstraint.EIN);
			p21File.Write(",");
// The related constraints are written as one aggregate with no null or derived check, so this
// position is never "$" or "*" as produced by this method.
RelatedConstraints.WriteToP21(p21File);
			p21File.Write(")");
	}
}
public partial class IfcConstructionEquipmentResource : IfcConstructionResource
{
	public IfcConstructionEquipmentResource() : base() {}
	/// <summary>
	/// Declares no fields of its own and writes nine attributes inherited through
	/// IfcConstructionResource, from GlobalId to BaseQuantity. OwnerHistory and BaseQuantity are
	/// entity references written as "#" plus EIN, and every other attribute writes itself.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
if (GlobalId == null)
p21File.Write("$");
else if (GlobalId.IsDerived)
p21File.Write("*");
else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
// OwnerHistory appears in the second position as a reference such as "#7". If it is null, this
// method writes "$".
if (OwnerHistory == null)
p21File.Write("$");
else if (OwnerHistory.IsDerived)
p21File.Write("*");
else p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
if (Name == null)
p21File.Write("$");
else if (Name.IsDerived)
p21File.Write("*");
else Name.WriteToP21(p21File);
			p21File.Write(",");
if (Description == null)
p21File.Write("$");
else if (Description.IsDerived)
p21File.Write("*");
else Description.WriteToP21(p21File);
			p21File.Write(",");
if (ObjectType == null)
p21File.Write("$");
else if (ObjectType.IsDerived)
p21File.Write("*");
else ObjectType.WriteToP21(p21File);
			p21File.Write(",");
if (ResourceIdentifier == null)
p21File.Write("$");
else if (ResourceIdentifier.IsDerived)
p21File.Write("*");
else ResourceIdentifier.WriteToP21(p21File);
			p21File.Write(",");
if (ResourceGroup == null)
p21File.Write("$");
else if (ResourceGroup.IsDerived)
p21File.Write("*");
else ResourceGroup.WriteToP21(p21File);
			p21File.Write(",");
if (ResourceConsumption == null)
p21File.Write("$");
else if (ResourceConsumption.IsDerived)
p21File.Write("*");
else ResourceConsumption.WriteToP21(p21File);
			p21File.Write(",");
// BaseQuantity is the last of the nine positions, so the ")" written after it closes the record.
if (BaseQuantity == null)
p21File.Write("$");
else if (BaseQuantity.IsDerived)
p21File.Write("*");
else p21File.Write("#" + BaseQuantity.EIN);
			p21File.Write(")");
	}
}
}

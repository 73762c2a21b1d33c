using EbInstanceModel;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace IFC2X3
{
	/// <summary>
	/// local time of day, with optional zone and daylight saving offset
	/// </summary>
	public class IfcLocalTime : P21Instance 
	{
		public IfcLocalTime(){}
	
		[ImmediateAttribute()]
		public IfcHourInDay HourComponent;
		[ImmediateAttribute()]
		public IfcMinuteInHour MinuteComponent;
		[ImmediateAttribute()]
		public IfcSecondInMinute SecondComponent;
		[ImmediateAttribute()]
		public IfcCoordinatedUniversalTimeOffset Zone;
		[ImmediateAttribute()]
		public IfcDaylightSavingHour DaylightSavingOffset;
		/// <summary>
		/// the hour in the day [ 0 ? hour &lt; 24 ];
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			// Each record is positional. Attributes are written in declaration order, separated by
			// commas and without names. Reordering these blocks changes which field a reader
			// fills. Only the keyword and the parenthesised list are written here; this method
			// writes no instance number and no terminator.
			p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			// Null is tested before IsDerived, so an unset field becomes "$" without touching the
			// object. A set field flagged as derived becomes "*", and its value is not written at
			// all.
			if(HourComponent == null)
				p21File.Write("$");
			else if(HourComponent.IsDerived)
				p21File.Write("*");
			else
			HourComponent.WriteToP21(p21File);
			p21File.Write(",");
			if(MinuteComponent == null)
				p21File.Write("$");
			else if(MinuteComponent.IsDerived)
				p21File.Write("*");
			else
			MinuteComponent.WriteToP21(p21File);
			p21File.Write(",");
			if(SecondComponent == null)
				p21File.Write("$");
			else if(SecondComponent.IsDerived)
				p21File.Write("*");
			else
			SecondComponent.WriteToP21(p21File);
			p21File.Write(",");
			// Zone is an entity, so it is written as "#" followed by its EIN rather than inline; a
			// zone with EIN 7 appears as "#7". The hour, minute, second and daylight offset are
			// values and are written inline by their own WriteToP21.
			if(Zone == null)
				p21File.Write("$");
			else if(Zone.IsDerived)
				p21File.Write("*");
			else
			p21File.Write("#" + Zone.EIN);
			p21File.Write(",");
			// DaylightSavingOffset is the fifth and last field, so no comma follows it.
			if(DaylightSavingOffset == null)
				p21File.Write("$");
			else if(DaylightSavingOffset.IsDerived)
				p21File.Write("*");
			else
			DaylightSavingOffset.WriteToP21(p21File);
			p21File.Write(")");
		}
	};
	/// <summary>
	/// A poly loop is consistent of three or more cartesian points.
	/// </summary>
	public class IfcPolyLoop : IfcLoop 
	{
		public IfcPolyLoop(){}
	
		[ImmediateAttribute()]
		public List<IfcCartesianPoint> Polygon;
	/// <summary>
	/// The Polygon is an ordered set of three or more IfcCartesianPoint.
	/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		// Polygon is handed whole to the list's WriteToP21, which writes the points in list order.
		// This method adds no "$" or "*" handling for the list itself.
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		Polygon.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// The IfcVertexLoop is defined by one single vertex.
/// </summary>
public class IfcVertexLoop : IfcLoop 
{
	public IfcVertexLoop(){}
	
	[ImmediateAttribute()]
	public IfcVertex LoopVertex;
/// <summary>
/// LoopVertex specifies one single vertex by which the loop is defined.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		// The vertex is written as a reference, so the record holds a single field such as "#5".
		if(LoopVertex == null)
			p21File.Write("$");
		else if(LoopVertex.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + LoopVertex.EIN);
		p21File.Write(")");
	}
}
/// <summary>
/// The mapped item replaces the coordinate space used by the representation item and thus allows to place one item into various target locations.
/// </summary>
public class IfcMappedItem : IfcRepresentationItem 
{
	public IfcMappedItem(){}
	
	[ImmediateAttribute()]
	public IfcRepresentationMap MappingSource;
	[ImmediateAttribute()]
	public IfcCartesianTransformationOperator MappingTarget;
	public override void WriteToP21(StreamWriter p21File)
	{
		// For example, a MappingSource with EIN 12 and a null MappingTarget give
		// "IFCMAPPEDITEM(#12,$)". Both fields are references, and the source always comes before
		// the target.
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		if(MappingSource == null)
			p21File.Write("$");
		else if(MappingSource.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + MappingSource.EIN);
		p21File.Write(",");
		if(MappingTarget == null)
			p21File.Write("$");
		else if(MappingTarget.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + MappingTarget.EIN);
		p21File.Write(")");
	}
}
/// <summary>
/// A material is used to add additional information about the elements to which it is assigned
/// </summary>
public class IfcMaterial : P21Instance 
{
	public IfcMaterial(){}
	
	[ImmediateAttribute()]
	public IfcLabel Name;
	/// <summary>
	/// Inverse attributes are not part of the record. WriteToP21 writes neither HasRepresentation
	/// nor ClassifiedAs, so the record holds Name alone.
	/// </summary>
	[InverseAttribute()]
	public List<IfcMaterialDefinitionRepresentation> HasRepresentation;
	[InverseAttribute()]
	public List<IfcMaterialClassificationRelationship> ClassifiedAs;
	/// <summary>
	/// The material name, by which the material is identified within a project.
	/// </summary>
/// <summary>
/// Representations of type material definition representation, which have this material as a representation.NOTE - In IFC Release 1.5 the implicit inverse attribute HAS_REPRESENTATIONS is renamed to HasRepresentation.
/// </summary>
/// <summary>
/// The classification inverse attribute allows to link zero, one or many classifications to a given material.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		// Name is written inline by IfcLabel, not as a reference.
		if(Name == null)
			p21File.Write("$");
		else if(Name.IsDerived)
			p21File.Write("*");
		else
			Name.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// This entity allows to assign a material classification to a material. Several classifications can be assigned to a given material.
/// </summary>
public class IfcMaterialClassificationRelationship : P21Instance 
{
	public IfcMaterialClassificationRelationship(){}
	
	[ImmediateAttribute()]
	public List<IfcClassificationNotationSelect> MaterialClassifications;
	[ImmediateAttribute()]
	public IfcMaterial ClassifiedMaterial;
/// <summary>
/// Identification of the material classifications that have been assigned to the classified material.
/// </summary>
/// <summary>
/// Material, which is being classified.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		// The list of classifications comes first and the classified material second. The list is
		// written by its own WriteToP21, with no "$" or "*" check here.
		MaterialClassifications.WriteToP21(p21File);
		p21File.Write(",");
		if(ClassifiedMaterial == null)
			p21File.Write("$");
		else if(ClassifiedMaterial.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + ClassifiedMaterial.EIN);
		p21File.Write(")");
	}
}
/// <summary>
/// Material representation, that allows to indicate the association of a material with a shape representation.
/// </summary>
public class IfcMaterialDefinitionRepresentation : IfcProductRepresentation 
{
	public IfcMaterialDefinitionRepresentation(){}
	
	[ImmediateAttribute()]
	public IfcMaterial RepresentedMaterial;
	public override void WriteToP21(StreamWriter p21File)
	{
		// The keyword comes from the runtime type, so it reads
		// IFCMATERIALDEFINITIONREPRESENTATION. The three inherited attributes Name, Description
		// and Representations are written first, and the class's own RepresentedMaterial last,
		// giving four fields. This block has to stay in step with the supertype's WriteToP21.
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		if(Name == null)
			p21File.Write("$");
		else if(Name.IsDerived)
			p21File.Write("*");
		else
			Name.WriteToP21(p21File);
		p21File.Write(",");
		if(Description == null)
			p21File.Write("$");
		else if(Description.IsDerived)
			p21File.Write("*");
		else
			Description.WriteToP21(p21File);
		p21File.Write(",");
		Representations.WriteToP21(p21File);
		p21File.Write(",");
		if(RepresentedMaterial == null)
			p21File.Write("$");
		else if(RepresentedMaterial.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + RepresentedMaterial.EIN);
		p21File.Write(")");
	}
}
/// <summary>
/// Product representation, that allows an undefined number of IfcRepresentations to be assigned to that representation.
/// </summary>
public class IfcProductRepresentation : P21Instance 
{
	public IfcProductRepresentation(){}
	
	[ImmediateAttribute()]
	public IfcLabel Name;
	[ImmediateAttribute()]
	public IfcText Description;
	[ImmediateAttribute()]
	public List<IfcRepresentation> Representations;
	/// <summary>
	/// Name given to the product representation.
	/// </summary>
/// <summary>
/// User defined description of the product representation.
/// </summary>
/// <summary>
/// Set of representations associated with a product. IfcShapeRepresentation is the basic representation type. But this class can be further sub-typed to serve as a basis for particular construction elements representations, as e.g. IfcProductDefinitionShape
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		// A subtype that overrides this method has to repeat these three fields in the same order
		// before adding its own.
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		if(Name == null)
			p21File.Write("$");
		else if(Name.IsDerived)
			p21File.Write("*");
		else
			Name.WriteToP21(p21File);
		p21File.Write(",");
		if(Description == null)
			p21File.Write("$");
		else if(Description.IsDerived)
			p21File.Write("*");
		else
			Description.WriteToP21(p21File);
		p21File.Write(",");
		// Representations is written as one list through its own WriteToP21. Its order is the
		// order in which the representations appear in the file.
		Representations.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// A material layer as a part of a material layer set defines the material and thickness of a particular layer, as well as its potential to have air gaps.
/// </summary>
public class IfcMaterialLayer : P21Instance 
{
	public IfcMaterialLayer(){}
	
	[ImmediateAttribute()]
	public IfcMaterial Material;
	[ImmediateAttribute()]
	public IfcPositiveLengthMeasure LayerThickness;
	[ImmediateAttribute()]
	public IfcLogical IsVentilated;
	/// <summary>
	/// ToMaterialLayerSet is an inverse attribute and is not written, so the record has three
	/// fields: material reference, thickness and ventilation flag.
	/// </summary>
	[InverseAttribute()]
	public IfcMaterialLayerSet ToMaterialLayerSet;
	/// <summary>
/// The material used for a particular material layer.
/// </summary>
/// <summary>
/// The thichness of the material layer.
/// </summary>
/// <summary>
/// Designates whether the layer is ventiliated or not. A ventilated layer has an air gap between this layer and all adjacent layers.
/// </summary>
/// <summary>
/// Inverse reference to the material layer set in which the material layer participates.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		if(Material == null)
			p21File.Write("$");
		else if(Material.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + Material.EIN);
		p21File.Write(",");
		if(LayerThickness == null)
			p21File.Write("$");
		else if(LayerThickness.IsDerived)
			p21File.Write("*");
		else
			LayerThickness.WriteToP21(p21File);
		p21File.Write(",");
		// A null IsVentilated gives "$". Whatever value a set logical holds is written by its own
		// WriteToP21.
		if(IsVentilated == null)
			p21File.Write("$");
		else if(IsVentilated.IsDerived)
			p21File.Write("*");
		else
			IsVentilated.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// A set of material layers is used to indicate, which materials are used and in what order (direction) with respect to a particular line.
/// </summary>
public class IfcMaterialLayerSet : P21Instance 
{
	public IfcMaterialLayerSet(){}
	
	[ImmediateAttribute()]
	public List<IfcMaterialLayer> MaterialLayers;
	[ImmediateAttribute()]
	public IfcLabel LayerSetName;
	/// <summary>
/// The material layers that belong to this set. The layers are order from one side of the layer set to the other, along the direction that is refereced by \ref{schema_IfcMaterialLayerSetUsage LayerSetDirection} in \ref{schema_IfcMaterialLayerSetUsage}, or \ref{schema_IfcMaterialLayerSetUsage BiDirectionalLayerSetDirection} in \ref{schema_IfcFlowSegment} and \ref{schema_IfcFlowFitting}.
/// </summary>
/// <summary>
/// A user defined name for the material layer set. This name is optional.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		// MaterialLayers is written in list order, and that order is the layer order from one side
		// of the set to the other. Sorting or deduplicating the list changes the build-up the file
		// describes.
		MaterialLayers.WriteToP21(p21File);
		p21File.Write(",");
		if(LayerSetName == null)
			p21File.Write("$");
		else if(LayerSetName.IsDerived)
			p21File.Write("*");
		else
			LayerSetName.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// Usage of a material layer set by an element, with the direction, sense and offset of the layers.
/// </summary>
public class IfcMaterialLayerSetUsage : P21Instance 
{
	public IfcMaterialLayerSetUsage(){}
	
	[ImmediateAttribute()]
	public IfcMaterialLayerSet ForLayerSet;
	[ImmediateAttribute()]
	public IfcLayerSetDirectionEnum LayerSetDirection;
	[ImmediateAttribute()]
	public IfcDirectionSenseEnum DirectionSense;
	[ImmediateAttribute()]
	public IfcLengthMeasure OffsetFromReferenceLine;
	/// <summary>
/// The material layer set that is being used for the representation item in a specific position.
/// </summary>
/// <summary>
/// Defines the direction along which the members of this material layer set (and the seams of joined representation items) are ordered, valid values are AXIS2 (i.e. along the individual representation items) and AXIS3 (i.e. normal to the individual representation items). For example, the layers in a layer set on an IfcWallStandardCase (being a wall with homogenious cross-sections) are ordered along the x-axis of the wall, therefore for an IfcWallStandardCase, the LayerSetDirection is set to AXIS2, wheras for a slab (comprising a layer set, too) the LayerSetDirection is set to AXIS3, since the layers in the layer set are stacked along the z-axis of the local placement of an IfcSlab. This attribute is usually used for for rectangular shaped representations only (linear functions of the individual extrusion distances).
/// </summary>
/// <summary>
/// Defines the position of the layer set along the other coordinate axis of the represented entity that is not defined by LayerSetDirection (which is the positive axis or the negative axis). This attribute affects the positioning of various layer sets that are used in forming joins rather than actually positioning the layer set. For example a layer set with a LayerSetDirection set to AXIS3, set to POSITIVE, is positioned on the positive side of an element (e.g. the top of a slab) whereas with NEGATIVE if would be positioned on the negative side of the slab. Interior finishing layers e.g. would be rather set to POSITIVE then to NEGATIVE. This attribute is of particular importance for IfcSlab, IfcCovering and for IfcMember when the JOINT_AXIS direction is AXIS3.
/// </summary>
/// <summary>
/// Defines the position of the layer set along the other coordinate axis of the represented entity that is not defined by LayerSetDirection (which is left or right of the axis). This attribute affects the positioning of various layer sets and is measured from the reference line of the element (i.e. its local placement). For example a wall with a value of 15mm for the OffsetFromReferenceLine is made of a layer set that has each layer offset in the direction away of the left side of. A value of minus 15mm would have the layer set on the negative side. A positive offset is measured in the positive direction of the Axis perpendicular to the LayerSetDirection axis direction and the OffsetMeasure; x-axis if y is ordinal i.e. Axis 2D or z-axis. This attribute is of particular importance for IfcWall.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		if(ForLayerSet == null)
			p21File.Write("$");
		else if(ForLayerSet.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + ForLayerSet.EIN);
		p21File.Write(",");
		// The direction and sense are enumeration values written inline. Only ForLayerSet, an
		// entity, is written as a "#" reference.
		if(LayerSetDirection == null)
			p21File.Write("$");
		else if(LayerSetDirection.IsDerived)
			p21File.Write("*");
		else
			LayerSetDirection.WriteToP21(p21File);
		p21File.Write(",");
		if(DirectionSense == null)
			p21File.Write("$");
		else if(DirectionSense.IsDerived)
			p21File.Write("*");
		else
			DirectionSense.WriteToP21(p21File);
		p21File.Write(",");
		// OffsetFromReferenceLine is a signed length, so a negative value is written as it is.
		// Only null turns it into "$".
		if(OffsetFromReferenceLine == null)
			p21File.Write("$");
		else if(OffsetFromReferenceLine.IsDerived)
			p21File.Write("*");
		else
			OffsetFromReferenceLine.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// The material list combines a number (at least 1) of materials into a single component list.
/// </summary>
public class IfcMaterialList : P21Instance 
{
	public IfcMaterialList(){}
	
	[ImmediateAttribute()]
	public List<IfcMaterial> Materials;
/// <summary>
/// This characteristic gives the references to all materials that build a list of materials. List of materials can be used to indicate the materials of a composite structures.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		// Materials is written as one list, and its order is the component order of the material
		// list.
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		Materials.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// The mechanical material properties are related to elasticity, and therefore contain properties e.g. as Young's modulus (also known as modulus of elasticity), Poisson's ratio and shear modulus.
/// </summary>
public class IfcMechanicalMaterialProperties : IfcMaterialProperties 
{
	public IfcMechanicalMaterialProperties(){}
	
	[ImmediateAttribute()]
	public IfcDynamicViscosityMeasure DynamicViscosity;
	[ImmediateAttribute()]
	public IfcModulusOfElasticityMeasure YoungModulus;
	[ImmediateAttribute()]
	public IfcModulusOfElasticityMeasure ShearModulus;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure PoissonRatio;
	[ImmediateAttribute()]
	public IfcThermalExpansionCoefficientMeasure ThermalExpansionCoefficient;
	/// <summary>
	/// Measure of internal friction between fluid layers of the fluid.
	/// </summary>
/// <summary>
/// Also known as modulus of elasticity. The ration of stress to strain for a material that deeps and shortens with axial loading.
/// </summary>
/// <summary>
/// Relativ change in length to relativ change in axial width for a material with axial loading.
/// </summary>
/// <summary>
/// Ratio of shear stress to shear strain (also called the modulus of rigidity).
/// </summary>
/// <summary>
/// Indicates the tendency of a material to change in size (expand or contract) when the temperature is changed, determined for a unit length.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		// Material is not declared in this class, so it comes from IfcMaterialProperties. It is
		// written first, as a reference, ahead of the five attributes declared here, giving six
		// fields in all.
		if(Material == null)
			p21File.Write("$");
		else if(Material.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + Material.EIN);
		p21File.Write(",");
		if(DynamicViscosity == null)
			p21File.Write("$");
		else if(DynamicViscosity.IsDerived)
			p21File.Write("*");
		else
			DynamicViscosity.WriteToP21(p21File);
		p21File.Write(",");
		if(YoungModulus == null)
			p21File.Write("$");
		else if(YoungModulus.IsDerived)
			p21File.Write("*");
		else
			YoungModulus.WriteToP21(p21File);
		p21File.Write(",");
		// The write order is YoungModulus, ShearModulus, PoissonRatio, following the field
		// declarations rather than the order of the comments above them.
		if(ShearModulus == null)
			p21File.Write("$");
		else if(ShearModulus.IsDerived)
			p21File.Write("*");
		else
			ShearModulus.WriteToP21(p21File);
		p21File.Write(",");
		if(PoissonRatio == null)
			p21File.Write("$");
		else if(PoissonRatio.IsDerived)
			p21File.Write("*");
		else
			PoissonRatio.WriteToP21(p21File);
		p21File.Write(",");
		if(ThermalExpansionCoefficient == null)
			p21File.Write("$");
		else if(ThermalExpansionCoefficient.IsDerived)
			p21File.Write("*");
		else
			ThermalExpansionCoefficient.WriteToP21(p21File);
		p21File.Write(")");
	}
}
/// <summary>
/// The optical material properties are related to visual and thermal light transmittance, and to visual and solar reflectance.
/// </summary>
public class IfcOpticalMaterialProperties : IfcMaterialProperties 
{
	public IfcOpticalMaterialProperties(){}
	
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure VisibleTransmittance;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure SolarTransmittance;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure ThermalIrTransmittance;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure ThermalIrEmissivityBack;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure ThermalIrEmissivityFront;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure VisibleReflectanceBack;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure VisibleReflectanceFront;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure SolarReflectanceFront;
	[ImmediateAttribute()]
	public IfcPositiveRatioMeasure SolarReflectanceBack;
/// <summary>
/// Ratio of visible light passing through a transparent or semi-transparent material to total visible light.
/// </summary>
/// <summary>
/// Ratio of solar light passing through a transparent or semi-transparent material to total solar light.
/// </summary>
/// <summary>
/// Ratio of infrared/thermal radiant energy passing through a transparent/translucent material to total incident infrared/thermal radiant energy.
/// </summary>
/// <summary>
/// Ratio of thermal radiant energy emitted from a unit area of the material to thermal radiant energy emitted by a blackbody radiator at the same temperature, on the back side relative to the center of the building space.
/// </summary>
/// <summary>
/// Ratio of thermal radiant energy emitted from a unit area of the material to thermal radiant energy emitted by a blackbody radiator at the same temperature, on the front side relative to the center of building space .
/// </summary>
/// <summary>
/// Ratio of visible radiant energy reflected off the material to total incident visible radiant energy, where the hemisphere of reflection contains all of the angles in the back direction (away from the center of the building space).
/// </summary>
/// <summary>
/// Ratio of visible radiant energy reflected off the material to total incident visible radiant energy, where the hemisphere of reflection contains all of the angles in the front direction (towards the center of the building space).
/// </summary>
/// <summary>
/// Ratio of solar radiant energy reflected off the material to total incident solar radiant energy in a direction normal to the surface. Results are normalized to a unit quantity of incident solar radiant energy.
/// </summary>
/// <summary>
/// Ratio of solar radiant energy reflected off the material to total incident solar radiant energy in a direction normal to the surface. Results are normalized to a unit quantity of incident solar radiant energy.
/// </summary>
	public override void WriteToP21(StreamWriter p21File)
	{
		p21File.Write(GetType().Name.ToUpper());
		p21File.Write("(");
		// As with the mechanical properties, the inherited Material reference comes first. It is
		// followed by the nine ratios declared here, making ten fields.
		if(Material == null)
			p21File.Write("$");
		else if(Material.IsDerived)
			p21File.Write("*");
		else
		p21File.Write("#" + Material.EIN);
		p21File.Write(",");
		if(VisibleTransmittance == null)
			p21File.Write("$");
		else if(VisibleTransmittance.IsDerived)
			p21File.Write("*");
		else
			VisibleTransmittance.WriteToP21(p21File);
		p21File.Write(",");
		if(SolarTransmittance == null)
			p21File.Write("$");
		else if(SolarTransmittance.IsDerived)
			p21File.Write("*");
		else
			SolarTransmittance.WriteToP21(p21File);
		p21File.Write(",");
		if(ThermalIrTransmittance == null)
			p21File.Write("$");
		else if(ThermalIrTransmittance.IsDerived)
			p21File.Write("*");
		else
			ThermalIrTransmittance.WriteToP21(p21File);
		p21File.Write(",");
		if(ThermalIrEmissivityBack == null)
			p21File.Write("$");
		else if(ThermalIrEmissivityBack.IsDerived)
			p21File.Write("*");
		else
			ThermalIrEmissivityBack.WriteToP21(p21File);
		p21File.Write(",");
		if(ThermalIrEmissivityFront == null)
			p21File.Write("$");
		else if(ThermalIrEmissivityFront.IsDerived)
			p21File.Write("*");
		else
			ThermalIrEmissivityFront.WriteToP21(p21File);
		p21File.Write(",");
		// The visible reflectances are written back first, then front.
		if(VisibleReflectanceBack == null)
			p21File.Write("$");
		else if(VisibleReflectanceBack.IsDerived)
			p21File.Write("*");
		else
			VisibleReflectanceBack.WriteToP21(p21File);
		p21File.Write(",");
		if(VisibleReflectanceFront == null)
			p21File.Write("$");
		else if(VisibleReflectanceFront.IsDerived)
			p21File.Write("*");
		else
			VisibleReflectanceFront.WriteToP21(p21File);
		p21File.Write(",");
		// The solar reflectances are written front first, then back, which is the reverse of the
		// visible pair above. This follows the field declarations; swapping the two blocks to
		// match the visible pair would exchange the values a reader sees.
		if(SolarReflectanceFront == null)
			p21File.Write("$");
		else if(SolarReflectanceFront.IsDerived)
			p21File.Write("*");
		else
			SolarReflectanceFront.WriteToP21(p21File);
		p21File.Write(",");
		if(SolarReflectanceBack == null)
			p21File.Write("$");
		else if(SolarReflectanceBack.IsDerived)
			p21File.Write("*");
		else
			SolarReflectanceBack.WriteToP21(p21File);
		p21File.Write(")");
	}
}
}

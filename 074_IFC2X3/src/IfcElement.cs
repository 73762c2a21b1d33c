using System;
using EbInstanceModel;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime;
namespace IFC2X3
{
	/// <summary>
	///An element is a discrete object that is treated as a single aspect when it is manufactured or constructed, for example, a column, a beam, a slab, a window, and a furniture object.
	/// </summary>
	/// <remarks>
	///Definition from ISO/CD 10303-218: An element is a discrete object that is treated as a single aspect when it is manufactured or constructed, for example, a column, a beam, a slab, a window, and a furniture object.
	/// </remarks>
	/// <note type="HISTORY">
	/// New type for IFC2x. An element is measured and costed as a discrete part of a building.
	/// </note>
	/// <note type="CHANGE">
	/// The optional attribute Tag is added to establish the identification of individual occurrences. Often the Tag value corresponds to the mark, a label that is applied in the actual building to identify each element uniquely. Whereas, for example, identical windows would have the same type, the Tag value easily supports to discriminate individual instances of elements.
	/// </note>
	/// <note type="CHANGE">
	/// The previously optional attribute PlacementRelTo has been removed at the subtype IfcElement. IfcElement as an abstract supertype defines the general case that each element can be placed relative to another element. The previously mandatory and derived attribute Height is removed and instead an optional and inverse attribute IsDecomposedBy added. Height is reintroduced at subtypes, where it is required.
	/// </note>
	/// <note type="CHANGE">
	/// The following attributes are moved from IfcElement to the supertype IfcProduct: Name, Description, ObjectType, ObjectPlacement, Representation.
	/// </note>
	public class IfcElement : IfcProduct 
	{
		/// <summary>
		/// The part number or code of the object as given by the manufacturer.
		/// </summary>
		/// <remarks>
		/// The identifying tag is assigned to a particular occurrence of an element, for example, a door. Whereas a window type is used for any number of window tokens, each door may have its unique tag that identifies the door in a specific project in a worldwide unique manner. This allows the direct reference to objects having specific additional properties.
		/// The missing tag value does not constitute an erroneous situation. IFC objects may be identified uniquely by their GlobalId, which in particular has the advantage to be auto generated and being supported throughout the integrated project life cycle. Additionally the entity has the inherited Name attribute, a label that is primarily indended to be shown to an end user.
		/// </remarks>
		/// 
		[ImmediateAttribute()]    
        
		public IfcIdentifier Tag;
		/// <summary>
		/// Inverse relationship to the definition of the type specific connection relationships between a structural element (provided by an instance of the type IfcRelConnectsStructuralElements linking an instance of the type IfcStructuralConnection with the instance of IfcElement).
		/// </summary>
		/// <remarks>
		/// The use of this inverse relationship allows to define up to two structural links that originate from the IfcElement (has at most two IfcRelConnectsStructuralElements; if there are openings in a structural wall, more then two may be given). The structural item connection allows to reference several alternatives of behaviour types of structural connections (e.g. pinned, moment, slider, etc.) that may apply at one end of the structural linear item. If several structural item connections are provided, they are alternatives of behaviours (e.g. 'ideal hinge' for the analysis run, 'welded' for detailing). The analysis model types allow for reference in which the actual behaviour type is not defined, but instead a structural member connection type is defined (which is used by the structural analysis software to create a behaviour definition depending on the structural member types being connected). 
		/// </remarks>
		[InverseAttribute()]
		public List<IfcRelConnectsStructuralElement> HasStructuralMember;
		/// <summary>
		/// Inverse relationship to the definition of the relationship by which this element fills an opening (provided by an instance of the type IfcRelFillsElement).
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelFillsElement> FillsVoids;
		/// <summary>
		/// Inverse relationship to the definition of the connection relationship between two IfcElement (only those that are connected along their Axis, provided by an instance of the type IfcRelConnectsElements linking two instances of IfcElement).
		/// </summary>
		/// <remarks>
		/// In IFC2x Edition 2 the IfcRelConnectsElements have been generalized to be used for non-structural relationships as well (e.g. not only those between building elements that connect along their axis, but also for space boundaries, path connections, etc). The older, and still supported, explicit relationship linking two element along their axis (that is described by a structural analysis curve) is now defined by the IfcRelConnectsPathElements (a subtype of IfcRelConnectsElements).
		/// </remarks>
        [InverseAttribute()]
		public List<IfcRelConnectsElements> ConnectedTo;
		/// <summary>
		/// Inverse relationship to the definition of the relationship to IfcCovering providing the visual surface of a building element (provided by an instance of the type IfcRelCoversBldgElements linking an instance of IfcCovering to the covered instance of IfcElement).
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelCoversBldgElements> HasCoverings;
		/// <summary>
		/// Inverse relationship to the definition of the relationship to IfcFeatureElementAddition elements that project from the element and that are related to the element at SELF (provided by an instance of the type IfcRelProjectsElements linking an IfcFeatureElementAddition to the instance of IfcElement).
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelProjectsElement> HasProjections;
		/// <summary>
		/// Inverse relationship to the definition of the spatial structure relationship between an element and spatial structure at any level that the element is referenced in (but not contained in), as provided by an instance of the type IfcRelReferencedInSpatialStructure linking instances of IfcElement with instances of IfcSpatialStructureElement or one of its subtypes.
		/// </summary>
		/// <remarks>
		/// An element might be assigned to several spatial structure elements only one of which may be declared as the container for the particular occurrence. All other assignments to the spatial structure are given through this inverse relationship of the element.
		/// </remarks>
        [InverseAttribute()]
		public List<IfcRelReferencedInSpatialStructure> ReferencedInStructures;
		/// <summary>
		/// Inverse relationship to the definition of the connection relationship between an IfcElement and its IfcPort instances (provided by instances of the type IfcRelConnectsPortToElement).
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelConnectsPortToElement> HasPorts;
		/// <summary>
		/// Inverse relationship to the definition of the relationship to IfcOpeningElement elements that create holes into the element and that are related to the element at SELF (provided by an instance of the type IfcRelVoidsElements linking an IfcOpeningElement to the instance of IfcElement).
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelVoidsElement> HasOpenings;
		/// <summary>
		/// Inverse relationship to the definition of connection realization relationship between an element and connection geometry, that has been used to define the connection between the element and other elements as provided by an instance of the type IfcRelConnectsWithRealizingElements that links the instance of an IfcElement with instances of IfcElement that realize the connection.
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelConnectsWithRealizingElements> IsConnectionRealization;
		/// <summary>
		/// Inverse relationship to the definition of the space boundary relationship between a space and elements (provided by an instance of the type IfcRelSpaceBoundary linking instances of IfcElement with instances of IfcSpace). 
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelSpaceBoundary> ProvidesBoundaries;
		
		/// <summary>
		/// Inverse relationship to the definition of the type specific connection relationship between two instances of IfcElement (provided by an instance of the type IfcRelConnectsElements linking the other connected IfcElement with the referencing IfcElement instance).
		/// </summary>
        [InverseAttribute()]
		public List<IfcRelConnectsElements> ConnectedFrom;

		/// <summary>
		/// Inverse relationship to the spatial structure element that contains this element.
		/// </summary>
		/// <remarks>
		/// The explicit inverse attribute that establishes the relationship to the instance of the spatial structure relationship IfcRelContainedInSpatialStructure.
		/// The inverse relationship is useful for supporting, for example, selecting the elements that are located with a given storey.
		/// </remarks>
		[InverseAttribute()]
		public List<IfcRelContainedInSpatialStructure> ContainedInStructure;

		/// <summary>
		/// Instances start with every attribute null and every inverse list null; callers fill the
		/// fields after construction, and any attribute left null is written as "$" by WriteToP21.
		/// </summary>
		public IfcElement()
		{
		}
		/// <summary>
		/// Writes one STEP Part 21 entity body, the upper-cased class name followed by a
		/// parenthesized list of eight attributes in schema order. Subclasses override this rather
		/// than calling it, so the whole attribute list is repeated in each type.
		/// </summary>
		public override void WriteToP21( StreamWriter p21File)
		{
			///skip writing a base class

			p21File.Write(GetType().Name.ToUpper() + "(");
			// Each attribute follows one rule: null gives "$" (unset), a value flagged IsDerived
			// gives "*" (derived by the schema), otherwise the value itself. The null check must
			// come first, because IsDerived is read from the value.
			if (GlobalId == null) p21File.Write("$"); else 
				if (GlobalId.IsDerived )p21File.Write("*");  else
				{
					// GlobalId, Name, Description, ObjectType and Tag are simple values that
					// serialize themselves. Entity references are written instead as "#" plus the
					// instance number.
					GlobalId.WriteToP21(p21File);
				}
			// Commas separate attributes, with none before the first or after the last. Every
			// attribute writes exactly one token, so the positions stay aligned with the schema
			// even when values are missing.
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$"); else 
				if (OwnerHistory.IsDerived )p21File.Write("*");  else
				{
					// Only the instance number EIN is written here, not the referenced entity.
					// That entity must be written elsewhere in the file under the same number, or
					// the reference will dangle.
					p21File.Write("#" + OwnerHistory.EIN);
				}
			p21File.Write(",");
			if (Name == null) p21File.Write("$"); else 
				if (Name.IsDerived )p21File.Write("*");  else
				{
					Name.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (Description == null) p21File.Write("$"); else 
				if (Description.IsDerived )p21File.Write("*");  else
				{
					Description.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (ObjectType == null) p21File.Write("$"); else 
				if (ObjectType.IsDerived )p21File.Write("*");  else
				{
					ObjectType.WriteToP21(p21File);
				}
			p21File.Write(",");
			if (ObjectPlacement == null) p21File.Write("$"); else 
				if (ObjectPlacement.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + ObjectPlacement.EIN);
				}
			p21File.Write(",");
			if (Representation == null) p21File.Write("$"); else 
				if (Representation.IsDerived )p21File.Write("*");  else
				{
					p21File.Write("#" + Representation.EIN);
				}
			p21File.Write(",");
			// Tag is the only attribute IfcElement adds to the seven inherited ones. The inverse
			// lists are not written, because inverse attributes are never stored in a Part 21
			// record.
			if (Tag == null) p21File.Write("$"); else 
				if (Tag.IsDerived )p21File.Write("*");  else
				{
					Tag.WriteToP21(p21File);
				}
			// Closes the attribute list only. The leading "#n=" and the trailing ";" of the record
			// are not written by this method.
			p21File.Write(")");
		}

	}
}

/*
 * Serializes IFC2X3 relationship entities as records in the STEP Part 21 text format. Each class
 * holds its schema attributes as public fields, and its WriteToP21 override writes the uppercased
 * runtime type name followed by a parenthesized, comma-separated list of those attributes.
 * Inherited root attributes come first, then the class's own attributes. Fields that refer to
 * other entities are written as "#" plus the target's EIN, while values, selects and lists call
 * their own WriteToP21. A null field becomes "$" and a derived one becomes "*".
 */
using System;
using System.IO; 
using System.Collections.Generic;
using System.ComponentModel;

using EbInstanceModel;


namespace IFC2X3
{
    /// <summary>
    /// Relationship that ties profile properties to the objects in RelatedObjects, with an optional
    /// section location and orientation.
    /// </summary>
    public class IfcRelAssociatesProfileProperties :  IfcRelAssociates
	{

		
        [ImmediateAttribute] 
		public IfcProfileProperties RelatingProfileProperties;
		
        [ImmediateAttribute] 
		public IfcShapeAspect ProfileSectionLocation;
		
        /// <summary>
        /// A select-typed field whose wrapped object is held in Value, so the writer tests Value
        /// rather than the field itself.
        /// </summary>
        [ImmediateAttribute] 
		public IfcOrientationSelect ProfileOrientation;

        
		
		public IfcRelAssociatesProfileProperties() 
        { 
        }
        

		/// <summary>
		/// Writes eight positional attributes in schema order: GlobalId, OwnerHistory, Name,
		/// Description, RelatedObjects, then this class's three fields. Part 21 attributes are
		/// matched by position, so reordering these blocks or dropping a comma would misalign every
		/// attribute that follows.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			// The name comes from the runtime type, so an instance of this class starts its record
			// as "IFCRELASSOCIATESPROFILEPROPERTIES(".
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			// Part 21 writes "$" for an unset value and "*" for a derived one; any other value
			// writes itself through its own WriteToP21.
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			// OwnerHistory is an entity reference, so only its instance number is written; an EIN
			// of 42 gives "#42".
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			// Unlike the other attributes, the list has no "$" or "*" branch and is handed
			// straight to its writer, so RelatedObjects has to be set before this method runs.
			p21File.Write(","); 
			RelatedObjects.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (RelatingProfileProperties == null)
			  p21File.Write("$");
			else if (RelatingProfileProperties.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatingProfileProperties.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (ProfileSectionLocation == null)
			  p21File.Write("$");
			else if (ProfileSectionLocation.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + ProfileSectionLocation.EIN.ToString()); 	
			
			p21File.Write(","); 
			// The select delegates to its own WriteToP21 with no "#" prefix added here, so any
			// reference formatting is left to the select.
			if (ProfileOrientation.Value== null)
			  p21File.Write("$");
			else if (ProfileOrientation.Value.IsDerived)
			  p21File.Write("*");
			else
			  ProfileOrientation.WriteToP21(p21File);
						// Only the name and attribute list are written here, with no "#n=" label
						// before them and no semicolon after.
						p21File.Write(")");
		}
	}


    /// <summary>
    /// Base for connection relationships, adding no fields of its own; its writer emits only the
    /// four inherited root attributes.
    /// </summary>
    public class IfcRelConnects :  IfcRelationship
	{
		
		public IfcRelConnects() 
        { 
        }
        

		/// <summary>
		/// Writes GlobalId, OwnerHistory, Name and Description. Each subclass in this document
		/// overrides this method, so its own attributes follow these four in the record.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
						p21File.Write(")");
		}
	}

    /// <summary>
    /// Connects two elements, with optional geometry describing where they meet.
    /// </summary>
    public class IfcRelConnectsElements :  IfcRelConnects
	{

		
        [ImmediateAttribute] 
		public IfcConnectionGeometry ConnectionGeometry;
		
        [ImmediateAttribute] 
		public IfcElement RelatingElement;
		
        [ImmediateAttribute] 
		public IfcElement RelatedElement;

        
		
		public IfcRelConnectsElements() 
        { 
        }
        

		/// <summary>
		/// Writes seven attributes: the four root ones, then ConnectionGeometry, RelatingElement
		/// and RelatedElement, all three as references.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			p21File.Write(","); 
			// With a null Name and Description, a geometry with EIN 7 and elements with EINs 12
			// and 13, the tail of the record reads ",$,$,#7,#12,#13)".
			if (ConnectionGeometry == null)
			  p21File.Write("$");
			else if (ConnectionGeometry.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + ConnectionGeometry.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (RelatingElement == null)
			  p21File.Write("$");
			else if (RelatingElement.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatingElement.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (RelatedElement == null)
			  p21File.Write("$");
			else if (RelatedElement.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatedElement.EIN.ToString()); 	
						p21File.Write(")");
		}
	}

    /// <summary>
    /// Connects two ports, with an optional element that realizes the connection.
    /// </summary>
    public class IfcRelConnectsPorts :  IfcRelConnects
	{

		
        [ImmediateAttribute] 
		public IfcPort RelatingPort;
		
        [ImmediateAttribute] 
		public IfcPort RelatedPort;
		
        [ImmediateAttribute] 
		public IfcElement RealizingElement;

        
		
		public IfcRelConnectsPorts() 
        { 
        }
        

		/// <summary>
		/// Writes seven attributes. RelatingPort and RelatedPort come before RealizingElement, the
		/// same order as the field declarations.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (RelatingPort == null)
			  p21File.Write("$");
			else if (RelatingPort.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatingPort.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (RelatedPort == null)
			  p21File.Write("$");
			else if (RelatedPort.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatedPort.EIN.ToString()); 	
			
			p21File.Write(","); 
			// A null realizing element gives "$" in the last position, so the count of seven
			// attributes stays fixed.
			if (RealizingElement == null)
			  p21File.Write("$");
			else if (RealizingElement.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RealizingElement.EIN.ToString()); 	
						p21File.Write(")");
		}
	}

    /// <summary>
    /// Links one port to one element.
    /// </summary>
    public class IfcRelConnectsPortToElement :  IfcRelConnects
	{

		
        [ImmediateAttribute] 
		public IfcPort RelatingPort;
		
        [ImmediateAttribute] 
		public IfcElement RelatedElement;

        
		
		public IfcRelConnectsPortToElement() 
        { 
        }
	
        

		/// <summary>
		/// Writes six attributes: the four root ones, then RelatingPort and RelatedElement, each as
		/// a reference.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (RelatingPort == null)
			  p21File.Write("$");
			else if (RelatingPort.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatingPort.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (RelatedElement == null)
			  p21File.Write("$");
			else if (RelatedElement.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatedElement.EIN.ToString()); 	
						p21File.Write(")");
		}
	}

    /// <summary>
    /// Assigns a structural activity to an element given through a select type.
    /// </summary>
    public class IfcRelConnectsStructuralActivity :  IfcRelConnects
	{

		
        [ImmediateAttribute] 
		public IfcStructuralActivityAssignmentSelect RelatingElement;
		
        [ImmediateAttribute] 
		public IfcStructuralActivity RelatedStructuralActivity;

        
		
		public IfcRelConnectsStructuralActivity() 
        { 
        }
        

		/// <summary>
		/// Writes six attributes: the four root ones, the RelatingElement select, then
		/// RelatedStructuralActivity as a reference.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			p21File.Write(","); 
			// Like other select fields, it is tested through Value, and the select then writes
			// itself without a "#" prefix added here.
			if (RelatingElement.Value == null)
			  p21File.Write("$");
			else if (RelatingElement.Value.IsDerived)
			  p21File.Write("*");
			else
			  RelatingElement.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (RelatedStructuralActivity == null)
			  p21File.Write("$");
			else if (RelatedStructuralActivity.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatedStructuralActivity.EIN.ToString()); 	
						p21File.Write(")");
		}
	}

    /// <summary>
    /// Links a building element to the structural member that models it.
    /// </summary>
    public class IfcRelConnectsStructuralElement :  IfcRelConnects
	{

		
        [ImmediateAttribute] 
		public IfcElement RelatingElement;
		
        [ImmediateAttribute] 
		public IfcStructuralMember RelatedStructuralMember;

        
		
		public IfcRelConnectsStructuralElement() 
        { 
        }
        

		/// <summary>
		/// Writes six attributes: the four root ones, then RelatingElement and
		/// RelatedStructuralMember as references.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (RelatingElement == null)
			  p21File.Write("$");
			else if (RelatingElement.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatingElement.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (RelatedStructuralMember == null)
			  p21File.Write("$");
			else if (RelatedStructuralMember.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatedStructuralMember.EIN.ToString()); 	
						p21File.Write(")");
		}
	}

    /// <summary>
    /// Connects a structural member to a structural connection, with optional boundary conditions,
    /// supported length and local coordinate system.
    /// </summary>
    public class IfcRelConnectsStructuralMember :  IfcRelConnects
	{

		
        [ImmediateAttribute] 
		public IfcStructuralMember RelatingStructuralMember;
		
        [ImmediateAttribute] 
		public IfcStructuralConnection RelatedStructuralConnection;
		
        [ImmediateAttribute] 
		public IfcBoundaryCondition AppliedCondition;
		
        [ImmediateAttribute] 
		public IfcStructuralConnectionCondition AdditionalConditions;
		
        [ImmediateAttribute] 
		public IfcLengthMeasure SupportedLength;
		
        [ImmediateAttribute] 
		public IfcAxis2Placement3D ConditionCoordinateSystem;

        
		
		public IfcRelConnectsStructuralMember() 
        { 
        }
        

		/// <summary>
		/// Writes ten attributes, the most in this document: the four root ones, then six of this
		/// class's own fields in declaration order.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (RelatingStructuralMember == null)
			  p21File.Write("$");
			else if (RelatingStructuralMember.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatingStructuralMember.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (RelatedStructuralConnection == null)
			  p21File.Write("$");
			else if (RelatedStructuralConnection.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatedStructuralConnection.EIN.ToString()); 	
			
			p21File.Write(","); 
			// AppliedCondition and AdditionalConditions are both entity references, so a set value
			// writes "#" plus its EIN, and an unset one writes "$".
			if (AppliedCondition == null)
			  p21File.Write("$");
			else if (AppliedCondition.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + AppliedCondition.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (AdditionalConditions == null)
			  p21File.Write("$");
			else if (AdditionalConditions.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + AdditionalConditions.EIN.ToString()); 	
			
			p21File.Write(","); 
			// SupportedLength is a measure value rather than an entity, so it writes its own
			// literal instead of a "#" reference.
			if (SupportedLength == null)
			  p21File.Write("$");
			else if (SupportedLength.IsDerived)
			  p21File.Write("*");
			else
			  SupportedLength.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (ConditionCoordinateSystem == null)
			  p21File.Write("$");
			else if (ConditionCoordinateSystem.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + ConditionCoordinateSystem.EIN.ToString()); 	
						p21File.Write(")");
		}
	}

    /// <summary>
    /// Places a set of products inside a single spatial structure element.
    /// </summary>
    public class IfcRelContainedInSpatialStructure :  IfcRelConnects
	{

		
        [ImmediateAttribute] 
		public List<IfcProduct> RelatedElements;
		
        [ImmediateAttribute] 
		public IfcSpatialStructureElement RelatingStructure;

        
		
		public IfcRelContainedInSpatialStructure() 
        { 
        }
        

		/// <summary>
		/// Writes six attributes: the four root ones, the RelatedElements list, then
		/// RelatingStructure.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper()); 
						p21File.Write("(");
			if (GlobalId == null)
			  p21File.Write("$");
			else if (GlobalId.IsDerived)
			  p21File.Write("*");
			else
			  GlobalId.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (OwnerHistory == null)
			  p21File.Write("$");
			else if (OwnerHistory.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + OwnerHistory.EIN.ToString()); 	
			
			p21File.Write(","); 
			if (Name == null)
			  p21File.Write("$");
			else if (Name.IsDerived)
			  p21File.Write("*");
			else
			  Name.WriteToP21(p21File);
			
			p21File.Write(","); 
			if (Description == null)
			  p21File.Write("$");
			else if (Description.IsDerived)
			  p21File.Write("*");
			else
			  Description.WriteToP21(p21File);
			
			p21File.Write(","); 
			// As with RelatedObjects, the list goes straight to its writer with no "$" or "*"
			// branch, so RelatedElements must be set before writing.
			RelatedElements.WriteToP21(p21File);
			
			p21File.Write(","); 
			// RelatingStructure is written last as a reference; an EIN of 3 gives ",#3)" at the
			// end of the record.
			if (RelatingStructure == null)
			  p21File.Write("$");
			else if (RelatingStructure.IsDerived)
			  p21File.Write("*");
			else
			  p21File.Write("#" + RelatingStructure.EIN.ToString()); 	
						p21File.Write(")");
		}
	}
}

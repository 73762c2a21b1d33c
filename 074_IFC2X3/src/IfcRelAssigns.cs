using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
    /// <summary>
	/// <para>IFC Entity: IfcRelAssigns</para>
    /// <para>Definition from IAI: It is a container for the subtypes of the IfcRelAssigns</para>
    /// </summary>
    public class IfcRelAssigns : IfcRelationship
    {
        /// <summary>
        /// This instance attribute indicates the IfcObjectDefinition entities to which the assignment relationship is established, including the IfcObjectDefinition STEP ID.
        /// <para>Example: RelatedObjects:(#1920) </para>
        /// </summary>
        [ImmediateAttribute] public List<IfcObjectDefinition> RelatedObjects;
        /// <summary>
        /// This UML attribute for internal use in the schema only (marked as hidden) to allow the GUI designer to control the presentation of specific related objects via a predefined type.
        /// </summary>
        [ImmediateAttribute] public IfcObjectTypeEnum RelatedObjectsType;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssigns() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Fields are written in inherited order: the four root attributes, then
            // RelatedObjects, then RelatedObjectsType. Subtypes repeat this sequence and append
            // their own fields.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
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
           // The list is written with no null guard, unlike every other attribute, so
           // RelatedObjects must be assigned before writing.
           RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            // The enumeration writes its own value form through WriteToP21 rather than a "#"
            // reference, because it is a value and not a separate instance.
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            // The line closes after six values. A subtype writing more attributes must override
            // the whole method, since this one cannot be extended by appending.
            p21File.Write(")");
        }
    }
}

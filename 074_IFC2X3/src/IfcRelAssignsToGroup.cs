using System;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
    /// <summary>
	/// <para>IFC Entity: IfcRelAssignsToGroup</para>
    /// <para>Definition from IAI: It is a container for those specialized relationships that represent specific assignments of an object to a group with an assignment type.</para>
    /// </summary>
    public class IfcRelAssignsToGroup : IfcRelAssigns
    {
        /// <summary>
        /// Instance attribute indicates the group entity and its STEP ID to which the process or resource is assigned.
        /// </summary>
        [ImmediateAttribute] public IfcGroup RelatingGroup;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssignsToGroup() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The parent attribute sequence is repeated here, then RelatingGroup is appended as
            // the seventh value, e.g. IFCRELASSIGNSTOGROUP('...',#5,$,$,(#20),$,#30).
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
            // No null guard, so RelatedObjects must be set before writing.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            p21File.Write(",");
            // A null group writes "$", so the record is still written without a group.
            if (RelatingGroup == null) p21File.Write("$");
            else if (RelatingGroup.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingGroup.EIN);
            p21File.Write(")");
        }
    }
}

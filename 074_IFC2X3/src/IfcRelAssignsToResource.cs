using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelAssignsToResource</para>
    /// <para>Definition from IAI: It is a container for those specialized relationships that represent specific assignments of a task to a resource with an assignment type.</para>
    /// </summary>
    public class IfcRelAssignsToResource : IfcRelAssigns
    {
        /// <summary>
        /// Instance attribute indicates the resource entity and its STEP ID to which the process or other resources are assigned.
        /// </summary>
        [ImmediateAttribute] public IfcResource RelatingResource;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssignsToResource() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The parent order is repeated here with RelatingResource appended last. Edits to the
            // shared part must stay in step with IfcRelAssigns and its other subtypes.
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
            // RelatedObjects must be non-null, because this call has no guard.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            p21File.Write(",");
            // "$" for null, "*" for derived, otherwise "#" with the instance number of the
            // resource.
            if (RelatingResource == null) p21File.Write("$");
            else if (RelatingResource.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingResource.EIN);
            p21File.Write(")");
        }
    }
}

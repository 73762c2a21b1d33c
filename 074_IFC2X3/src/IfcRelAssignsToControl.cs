using System;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelAssignsToControl</para>
    /// <para>Definiton from IAI: It is a container for those specialized relationships that represent specific assignments of an object to a control with an assignment type.</para>
    /// </summary>
    public class IfcRelAssignsToControl : IfcRelAssigns
    {
        /// <summary>
        /// Instance attribute indicates the control entity and its STEP ID to which the process or resource is assigned.
        /// </summary>
        [ImmediateAttribute] public IfcControl RelatingControl;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssignsToControl() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The inherited six attributes are written again here in the same order as the parent,
            // then RelatingControl as the seventh. Reordering would shift every value a reader
            // expects.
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
            // An unassigned list throws here and leaves the line unfinished.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            p21File.Write(",");
            // Only the instance number is written, so the control must appear as its own record in
            // the file for the reference to resolve.
            if (RelatingControl == null) p21File.Write("$");
            else if (RelatingControl.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingControl.EIN);
            p21File.Write(")");
        }
    }
}

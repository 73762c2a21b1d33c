using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelAssignsTasks</para>
    /// <para>Definition from IAI: It is a container for those specialized relationships that represent specific assignments of a process to a control with an assignment type.</para>
    /// </summary>
    public class IfcRelAssignsTasks : IfcRelAssignsToControl
    {
        /// <summary>
        /// Instance attribute where an IfcScheduleTimeControl STEP ID is established for a task.
        /// </summary>
        [ImmediateAttribute] public IfcScheduleTimeControl TimeForTask;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssignsTasks() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The record holds eight values: the seven of IfcRelAssignsToControl, then
            // TimeForTask. The whole sequence is restated because the parent method writes ")".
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
            // An unassigned RelatedObjects throws here.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatingControl == null) p21File.Write("$");
            else if (RelatingControl.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingControl.EIN);
            p21File.Write(",");
            // The schedule control is referenced by its instance number, so it needs its own line
            // in the same file. Null writes "$".
            if (TimeForTask == null) p21File.Write("$");
            else if (TimeForTask.IsDerived) p21File.Write("*");
            else p21File.Write("#" + TimeForTask.EIN);
            p21File.Write(")");
        }
    }
}

using System;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelAssignsToProcess</para>
    /// <para>Definition from IAI: It is a container for those specialized relationships that represent specific assignments of a task to a process with an assignment type.</para>
    /// </summary>
    public class IfcRelAssignsToProcess : IfcRelAssigns
    {
        /// <summary>
        /// Instance attribute indicates the process entity and its STEP ID to which the process or resource is assigned.
        /// <para>Example: RelatingProcess:#1875 </para>
        /// </summary>
        [ImmediateAttribute] public IfcProcess RelatingProcess;
        /// <summary>
        /// Instance attribute indicates the process entity and its total cost value to which the process or resource is assigned.
        /// </summary>
        [ImmediateAttribute] public IfcMeasureWithUnit QuantityInProcess;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssignsToProcess() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The record holds eight values: the six inherited ones, RelatingProcess, then
            // QuantityInProcess. Both trailing values are references written as "#" plus EIN.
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
            // An unassigned RelatedObjects throws here, partway through the record.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatingProcess == null) p21File.Write("$");
            else if (RelatingProcess.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingProcess.EIN);
            p21File.Write(",");
            // The quantity is a separate instance referenced by number, not an inline value. Its
            // own line must therefore be written too, or the reference dangles.
            if (QuantityInProcess == null) p21File.Write("$");
            else if (QuantityInProcess.IsDerived) p21File.Write("*");
            else p21File.Write("#" + QuantityInProcess.EIN);
            // A missing process and a missing quantity both give "$" independently, so either may
            // be absent without shifting the later position.
            p21File.Write(")");
        }
    }
}

/*
 * Describes a task and writes it as a Part 21 record of ten values. These are the IfcRoot four,
 * ObjectType, then TaskId, Status, WorkMethod, IsMilestone and Priority. Each value is written as
 * '$' if null, '*' if flagged derived, or else through its own writer; only OwnerHistory becomes a
 * '#'+EIN reference. IfcOrderAction repeats this sequence inline and appends ActionID, so an
 * attribute added or moved here must be mirrored there to keep positions aligned.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcTask : IfcProcess
    {
        [ImmediateAttribute]
        public IfcIdentifier TaskId;
        [ImmediateAttribute]
        public IfcLabel Status;
        [ImmediateAttribute]
        public IfcLabel WorkMethod;
        /// <summary>
        /// IsMilestone and Priority use the BOOLEAN and INTEGER wrapper types rather than bool and
        /// int, so they can be null and written as '$' or flagged derived and written as '*'.
        /// </summary>
        [ImmediateAttribute]
        public BOOLEAN IsMilestone;
        [ImmediateAttribute]
        public INTEGER Priority;
        public IfcTask() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // For an IfcOrderAction instance this would read IFCORDERACTION, but that class
            // overrides this method with its own eleven-value writer.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.GlobalId == null) p21File.Write('$');
            else if (this.GlobalId.IsDerived) { p21File.Write('*'); } 
            else this.GlobalId.WriteToP21(p21File);
            p21File.Write(',');
            if (this.OwnerHistory == null) p21File.Write('$');
            else if (this.OwnerHistory.IsDerived) { p21File.Write('*'); } 
            else p21File.Write("#" +this.OwnerHistory.EIN);
            p21File.Write(',');
            if (this.Name == null) p21File.Write('$');
            else if (this.Name.IsDerived) { p21File.Write('*'); } 
            else this.Name.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Description == null) p21File.Write('$');
            else if (this.Description.IsDerived) { p21File.Write('*'); } 
            else this.Description.WriteToP21(p21File);
            p21File.Write(',');
            if (this.ObjectType == null) p21File.Write('$');
            else if (this.ObjectType.IsDerived) { p21File.Write('*'); } 
            else this.ObjectType.WriteToP21(p21File);
            p21File.Write(',');
            if (this.TaskId == null) p21File.Write('$');
            else if (this.TaskId.IsDerived) { p21File.Write('*'); } 
            else this.TaskId.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Status == null) p21File.Write('$');
            else if (this.Status.IsDerived) { p21File.Write('*'); } 
            else this.Status.WriteToP21(p21File);
            p21File.Write(',');
            if (this.WorkMethod == null) p21File.Write('$');
            else if (this.WorkMethod.IsDerived) { p21File.Write('*'); } 
            else this.WorkMethod.WriteToP21(p21File);
            p21File.Write(',');
            if (this.IsMilestone == null) p21File.Write('$');
            else if (this.IsMilestone.IsDerived) { p21File.Write('*'); } 
            else this.IsMilestone.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Priority == null) p21File.Write('$');
            else if (this.Priority.IsDerived) { p21File.Write('*'); } 
            else this.Priority.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}

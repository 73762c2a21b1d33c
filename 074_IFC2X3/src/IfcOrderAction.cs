/*
 * Writes an order action as a Part 21 record: the upper-cased type name, then eleven
 * comma-separated values in a fixed order. These are the four IfcRoot attributes, ObjectType, the
 * five task attributes, and ActionID last. Each value is written as '$' if null, '*' if its
 * IsDerived flag is set, or otherwise by its own WriteToP21. The one exception is OwnerHistory,
 * which is written as a '#' reference by EIN. The whole sequence is repeated here instead of
 * calling the base writer, because IfcTask's writer already closes the parenthesis after Priority.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcOrderAction : IfcTask
    {
        [ImmediateAttribute]
        public IfcIdentifier ActionID;
        public IfcOrderAction() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.GlobalId == null) p21File.Write('$');
            else if (this.GlobalId.IsDerived) { p21File.Write('*'); } 
            else this.GlobalId.WriteToP21(p21File);
            p21File.Write(',');
            // OwnerHistory is an entity, so it is written as a reference rather than inline; an
            // owner history with EIN 5 puts #5 in this slot.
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
            p21File.Write(',');
            // ActionID takes the eleventh and final slot; moving any block above it would shift
            // every later value into the wrong position for a reader that matches by order.
            if (this.ActionID == null) p21File.Write('$');
            else if (this.ActionID.IsDerived) { p21File.Write('*'); } 
            else this.ActionID.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}

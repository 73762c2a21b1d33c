/*
 * Holds a cost schedule's own attributes on top of the five inherited from IfcControl, and writes
 * them all as one Part 21 record. WriteToP21 emits the inherited slots first, then the eight
 * declared here in declaration order, separated by commas. The order matters because Part 21
 * attributes are positional and a reader maps each slot by index. Single values and select values
 * follow the $, * or value rule, while the TargetUsers list is handed whole to its own writer.
 */
using EbInstanceModel;

using IfcBase;

using System;

using System.IO;

using System.Collections.Generic;



namespace IFC2X3 {
    public class IfcCostSchedule : IfcControl {
        /// <summary>
        /// The actor and date fields are select types: the chosen value sits behind Value, and
        /// WriteToP21 checks that value rather than the select object.
        /// </summary>
        [Immediate]
        public IfcActorSelect SubmittedBy;
        [Immediate]
        public IfcActorSelect PreparedBy;
        [Immediate]
        public IfcDateTimeSelect SubmittedOn;
        [Immediate]
        public IfcLabel Status;
        [Immediate]
        public List<IfcActorSelect> TargetUsers;
        [Immediate]
        public IfcDateTimeSelect UpdateDate;
        [Immediate]
        public IfcIdentifier ID;
        [Immediate]
        public IfcCostScheduleTypeEnum PredefinedType;
        public IfcCostSchedule() {
        }

        /// <summary>
        /// Writes thirteen slots in all. Adding, removing or reordering a slot shifts every later
        /// attribute for anyone reading the file.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$");
            else  if (GlobalId.IsDerived) p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$");
            else  if (OwnerHistory.IsDerived) p21File.Write("*");
            else p21File.Write("#" + OwnerHistory.EIN);
            ;
            p21File.Write(",");
            if (Name == null) p21File.Write("$");
            else  if (Name.IsDerived) p21File.Write("*");
            else Name.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else  if (Description.IsDerived) p21File.Write("*");
            else Description.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (ObjectType == null) p21File.Write("$");
            else  if (ObjectType.IsDerived) p21File.Write("*");
            else ObjectType.WriteToP21(p21File);
            ;
            p21File.Write(",");
            // The test goes through Value, so an unset choice gives $ and a derived chosen value
            // gives *. Otherwise the select writes its chosen value.
            if (SubmittedBy.Value == null) p21File.Write("$");
            else  if (SubmittedBy.Value.IsDerived) p21File.Write("*");
            else SubmittedBy.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (PreparedBy.Value == null) p21File.Write("$");
            else  if (PreparedBy.Value.IsDerived) p21File.Write("*");
            else PreparedBy.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (SubmittedOn.Value == null) p21File.Write("$");
            else  if (SubmittedOn.Value.IsDerived) p21File.Write("*");
            else SubmittedOn.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (Status == null) p21File.Write("$");
            else  if (Status.IsDerived) p21File.Write("*");
            else Status.WriteToP21(p21File);
            ;
            p21File.Write(",");
            // The list gets no $ or * check here, so its own WriteToP21 decides how it is
            // rendered. The commas on both sides are written unconditionally.
            TargetUsers.WriteToP21(p21File);
            p21File.Write(",");
            if (UpdateDate.Value == null) p21File.Write("$");
            else  if (UpdateDate.Value.IsDerived) p21File.Write("*");
            else UpdateDate.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (ID == null) p21File.Write("$");
            else  if (ID.IsDerived) p21File.Write("*");
            else ID.WriteToP21(p21File);
            ;
            p21File.Write(",");
            // PredefinedType follows the same null and derived rule as the plain values and closes
            // the record as the thirteenth slot.
            if (PredefinedType == null) p21File.Write("$");
            else  if (PredefinedType.IsDerived) p21File.Write("*");
            else PredefinedType.WriteToP21(p21File);
            ;
            p21File.Write(")");
        }
    }
}

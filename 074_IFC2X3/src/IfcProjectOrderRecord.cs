/*
 * Writes a project order record as a Part 21 record with seven slots: the five IfcControl
 * attributes, then the Records list and PredefinedType. Single values use the $, * or value rule,
 * OwnerHistory becomes a # reference, and the Records list is handed to its own writer without a
 * null or derived check. Slot order is positional and must match the attribute order readers
 * expect.
 */
using EbInstanceModel;

using IfcBase;

using System;

using System.IO;

using System.Collections.Generic;



namespace IFC2X3 {
    public class IfcProjectOrderRecord : IfcControl {
        /// <summary>
        /// Records holds relationship instances, and the list is written as a whole in slot six.
        /// </summary>
        [Immediate]
        public List<IfcRelAssignsToProjectOrder> Records;
        [Immediate]
        public IfcProjectOrderRecordTypeEnum PredefinedType;
        public IfcProjectOrderRecord() {
        }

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
            // The commas around the list are written regardless of its contents, so the slot count
            // stays at seven whatever the list's writer emits.
            Records.WriteToP21(p21File);
            p21File.Write(",");
            if (PredefinedType == null) p21File.Write("$");
            else  if (PredefinedType.IsDerived) p21File.Write("*");
            else PredefinedType.WriteToP21(p21File);
            ;
            p21File.Write(")");
        }
    }
}

/*
 * Serializes a project order as one Part 21 record of eight positional slots: the five IfcControl
 * attributes, then ID, PredefinedType and Status in that order. The three declared fields share
 * the null-to-$, derived-to-* rule of the inherited ones. The write order follows the field
 * declaration order here, and readers depend on it.
 */
using EbInstanceModel;

using IfcBase;

using System;

using System.IO;




namespace IFC2X3 {
    public class IfcProjectOrder : IfcControl {
        /// <summary>
        /// The three fields below are written after the inherited attributes, in the order they are
        /// declared.
        /// </summary>
        [Immediate]
        public IfcIdentifier ID;
        [Immediate]
        public IfcProjectOrderTypeEnum PredefinedType;
        [Immediate]
        public IfcLabel Status;
        public IfcProjectOrder() {
        }

        /// <summary>
        /// Emits the type name, then eight comma-separated slots. Only OwnerHistory is written as a
        /// reference, with # and its EIN.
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
            // ID goes in slot six. With ID, PredefinedType and Status all null, the record ends
            // ,$,$,$).
            if (ID == null) p21File.Write("$");
            else  if (ID.IsDerived) p21File.Write("*");
            else ID.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (PredefinedType == null) p21File.Write("$");
            else  if (PredefinedType.IsDerived) p21File.Write("*");
            else PredefinedType.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (Status == null) p21File.Write("$");
            else  if (Status.IsDerived) p21File.Write("*");
            else Status.WriteToP21(p21File);
            ;
            p21File.Write(")");
        }
    }
}

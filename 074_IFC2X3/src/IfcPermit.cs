/*
 * Writes a permit as a Part 21 record: the five inherited IfcControl attributes, then PermitID,
 * separated by commas and wrapped in the uppercased type name and parentheses. Each single-valued
 * slot becomes $ when null, * when derived, or the value's own text, and OwnerHistory is written
 * as a # reference to another instance.
 */
using EbInstanceModel;

using IfcBase;

using System;

using System.IO;




namespace IFC2X3 {
    public class IfcPermit : IfcControl {
        /// <summary>
        /// PermitID is the sixth and final slot of the record.
        /// </summary>
        [Immediate]
        public IfcIdentifier PermitID;
        public IfcPermit() {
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
            // With PermitID unset and OwnerHistory at EIN 9, a record with no other values reads
            // IFCPERMIT($,#9,$,$,$,$).
            if (PermitID == null) p21File.Write("$");
            else  if (PermitID.IsDerived) p21File.Write("*");
            else PermitID.WriteToP21(p21File);
            ;
            p21File.Write(")");
        }
    }
}

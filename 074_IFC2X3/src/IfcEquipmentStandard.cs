/*
 * Serializes an equipment standard as a single Part 21 record made only of the five IfcControl
 * attributes. The class declares no attributes of its own, so the record has exactly five
 * comma-separated slots, in the order GlobalId, OwnerHistory, Name, Description, ObjectType, each
 * written as $, * or the value.
 */
using EbInstanceModel;

using IfcBase;

using System;

using System.IO;




namespace IFC2X3 {
    public class IfcEquipmentStandard : IfcControl {
        public IfcEquipmentStandard() {
        }

        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$");
            else  if (GlobalId.IsDerived) p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            ;
            p21File.Write(",");
            // Unlike the other slots, OwnerHistory is emitted as # and its instance number. With
            // EIN 3 and all else unset, the output reads IFCEQUIPMENTSTANDARD($,#3,$,$,$).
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
            p21File.Write(")");
        }
    }
}

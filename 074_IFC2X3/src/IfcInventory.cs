/*
 * Serializes an inventory group as an eleven-value Part 21 record: the five inherited group
 * attributes, then the inventory's own six. Labels and the type enumeration are written inline.
 * The owner history, the date and the two cost values are entity values and are written as #EIN
 * references. The jurisdiction is written through its select wrapper, and the responsible persons
 * list through the collection's WriteToP21 extension. Every value except that list becomes $ when
 * null and * when derived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcInventory : IfcGroup
    {
        [ImmediateAttribute]
        public IfcInventoryTypeEnum InventoryType;

        /// <summary>
        /// Select wrapper: WriteToP21 tests its held Value for null or derived, then lets the
        /// wrapper write the chosen member.
        /// </summary>
        [ImmediateAttribute]
        public IfcActorSelect Jurisdiction;

        /// <summary>
        /// Written through the list extension, with no $ or * check of its own.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcPerson> ResponsiblePersons;

        [ImmediateAttribute]
        public IfcCalendarDate LastUpdateDate;

        /// <summary>
        /// CurrentValue and OriginalValue are each written as their own #EIN reference. If both
        /// held the same instance numbered 9, #9 would appear in both positions.
        /// </summary>
        [ImmediateAttribute]
        public IfcCostValue CurrentValue;

        [ImmediateAttribute]
        public IfcCostValue OriginalValue;

        public IfcInventory()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else if (GlobalId.IsDerived)
                p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);

            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else if (OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN);

            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);

            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else if (Description.IsDerived)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);

            p21File.Write(",");
            if (ObjectType == null)
                p21File.Write("$");
            else if (ObjectType.IsDerived)
                p21File.Write("*");
            else
                ObjectType.WriteToP21(p21File);

            p21File.Write(",");
            // InventoryType comes first among the inventory's own attributes, straight after the
            // inherited ObjectType at position five.
            if (InventoryType == null)
                p21File.Write("$");
            else if (InventoryType.IsDerived)
                p21File.Write("*");
            else
                InventoryType.WriteToP21(p21File);

            p21File.Write(",");
            if (Jurisdiction.Value == null)
                p21File.Write("$");
            else if (Jurisdiction.Value.IsDerived)
                p21File.Write("*");
            else
                Jurisdiction.WriteToP21(p21File);

            p21File.Write(",");
            ResponsiblePersons.WriteToP21(p21File);
            p21File.Write(",");
            if (LastUpdateDate == null)
                p21File.Write("$");
            else if (LastUpdateDate.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + LastUpdateDate.EIN);

            p21File.Write(",");
            if (CurrentValue == null)
                p21File.Write("$");
            else if (CurrentValue.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + CurrentValue.EIN);

            p21File.Write(",");
            if (OriginalValue == null)
                p21File.Write("$");
            else if (OriginalValue.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + OriginalValue.EIN);

            p21File.Write(")");
        }
    }
}

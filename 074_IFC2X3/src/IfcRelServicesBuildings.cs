/*
 * Represents the link from one system to a list of the spatial structure elements it services, and
 * writes it out as one Part 21 entity. WriteToP21 writes the upper-cased type name, the four
 * inherited attributes, then RelatingSystem and RelatedBuildings, comma-separated inside
 * parentheses. Single values become $ when null, * when derived, #EIN for entities, or the value's
 * own text.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelServicesBuildings : IfcRelConnects
    {
        [ImmediateAttribute()]
        public IfcSystem RelatingSystem;
        [ImmediateAttribute()]
        public List<IfcSpatialStructureElement> RelatedBuildings;
        public IfcRelServicesBuildings()
        {
        }
        /// <summary>
        /// Emits IFCRELSERVICESBUILDINGS(...) with no label or terminator. Keeping the write order
        /// keeps each value in its slot.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
            {
                p21File.Write("$");
            }
            else if (GlobalId.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                GlobalId.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.OwnerHistory == null)
            {
                p21File.Write("$");
            }
            else if (OwnerHistory.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            }
            p21File.Write(",");
            if (this.Name == null)
            {
                p21File.Write("$");
            }
            else if (Name.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                // Name is a value type written inline, not a #reference.
                Name.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Description == null)
            {
                p21File.Write("$");
            }
            else if (Description.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                Description.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RelatingSystem == null)
            {
                p21File.Write("$");
            }
            else if (RelatingSystem.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                // A system with EIN 15 is written as #15 in slot five.
                p21File.Write("#" + RelatingSystem.EIN.ToString());
            }
            p21File.Write(",");
            // The building list fills the last slot without a null or derived check, and its text
            // comes from the list's WriteToP21.
            this.RelatedBuildings.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

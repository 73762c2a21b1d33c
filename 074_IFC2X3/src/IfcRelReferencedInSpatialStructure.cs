/*
 * Represents the referencing of a list of products by one spatial structure element and writes it
 * as one Part 21 entity. WriteToP21 writes the upper-cased type name, the four inherited
 * attributes, then RelatedElements and RelatingStructure, inside parentheses. Single values become
 * $ when null, * when derived, #EIN for entities, or the value's own text.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelReferencedInSpatialStructure : IfcRelConnects
    {
        [ImmediateAttribute()]
        public List<IfcProduct> RelatedElements;
        [ImmediateAttribute()]
        public IfcSpatialStructureElement RelatingStructure;
        public IfcRelReferencedInSpatialStructure()
        {
        }
        /// <summary>
        /// Writes IFCRELREFERENCEDINSPATIALSTRUCTURE(...) and nothing around it. The six slots
        /// follow the order of the writes below.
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
                // OwnerHistory is an entity, so only its number is written, e.g. #3.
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
            // The product list fills slot five before the structure reference. It is not checked
            // for null or derived here, and its encoding is left to the list's WriteToP21.
            this.RelatedElements.WriteToP21(p21File);
            p21File.Write(",");
            if (this.RelatingStructure == null)
            {
                p21File.Write("$");
            }
            else if (RelatingStructure.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                // A structure with EIN 21 gives #21 in the last slot.
                p21File.Write("#" + RelatingStructure.EIN.ToString());
            }
            p21File.Write(")");
        }
    }
}

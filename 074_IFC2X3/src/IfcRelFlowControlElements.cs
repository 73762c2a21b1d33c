/*
 * Represents the link between one distribution flow element and a list of control elements and
 * writes it as one Part 21 entity. WriteToP21 writes the upper-cased type name, the four inherited
 * attributes, then RelatedControlElements and RelatingFlowElement, inside parentheses. Single
 * values become $ when null, * when derived, #EIN for entities, or the value's own text.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelFlowControlElements : IfcRelConnects
    {
        [ImmediateAttribute()]
        public List<IfcDistributionControlElement> RelatedControlElements;
        [ImmediateAttribute()]
        public IfcDistributionFlowElement RelatingFlowElement;
        public IfcRelFlowControlElements()
        {
        }

        /// <summary>
        /// Output is IFCRELFLOWCONTROLELEMENTS(...,list,#flow). No label or semicolon is added.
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
            // Here the list comes before the single reference, the reverse of the covering
            // relations, so it fills the fifth slot. It has no $ or * check and relies on the
            // list's WriteToP21.
            this.RelatedControlElements.WriteToP21(p21File);
            p21File.Write(",");
            if (this.RelatingFlowElement == null)
            {
                p21File.Write("$");
            }
            else if (RelatingFlowElement.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                // A flow element with EIN 7 is written as #7, closing the sixth slot.
                p21File.Write("#" + RelatingFlowElement.EIN.ToString());
            }
            p21File.Write(")");
        }
    }
}

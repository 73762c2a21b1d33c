/*
 * Represents a link from one space to a list of coverings and writes it out as a single Part 21
 * entity line. WriteToP21 writes six comma-separated slots inside parentheses: the four inherited
 * attributes, then RelatedSpace, then RelatedCoverings. Null single values become $, derived ones
 * become *, entities become #EIN, and other values serialize themselves.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelCoversSpaces : IfcRelConnects
    {
        [ImmediateAttribute()]
        public IfcSpace RelatedSpace;
        [ImmediateAttribute()]
        public List<IfcCovering> RelatedCoverings;
        public IfcRelCoversSpaces()
        {
        }       

        /// <summary>
        /// Emits IFCRELCOVERSSPACES( ... ) in attribute order, and no label or semicolon. Adding or
        /// reordering a block shifts every later slot.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // The same three-way test is repeated for each single attribute: null gives the unset
            // marker $, and IsDerived gives *. Only a non-null, non-derived value is written in
            // full.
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
            if (this.RelatedSpace == null)
            {
                p21File.Write("$");
            }
            else if (RelatedSpace.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                // A space with EIN 12 is written as #12.
                p21File.Write("#" + RelatedSpace.EIN.ToString());
            }
            p21File.Write(",");
            // The coverings list is handed straight to its own WriteToP21 with no $ or * check
            // first.
            this.RelatedCoverings.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

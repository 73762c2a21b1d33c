/*
 * Represents a link from one building element to a list of coverings and writes it out as one STEP
 * Part 21 entity. WriteToP21 writes the upper-cased runtime type name, then the inherited
 * GlobalId, OwnerHistory, Name and Description, then RelatingBuildingElement and RelatedCoverings,
 * all comma-separated inside parentheses. Each single attribute is written as $ when null, * when
 * it is flagged derived, #EIN for an entity, or through the value's own WriteToP21.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelCoversBldgElements : IfcRelConnects
    {
        [ImmediateAttribute()]
        public IfcElement RelatingBuildingElement;
        [ImmediateAttribute()]
        public List<IfcCovering> RelatedCoverings;
        public IfcRelCoversBldgElements()
        {
        }

        /// <summary>
        /// Writes only TYPENAME(attr,...) with no instance label or trailing semicolon. A reader
        /// matches attributes by position, so the order of the blocks below decides which value
        /// sits in which slot.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // GetType() gives the runtime type, so a subclass that does not override this method
            // writes its own name. For this class the output starts IFCRELCOVERSBLDGELEMENTS(.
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
                // Entities are written as references rather than inline, so an OwnerHistory whose
                // EIN is 5 becomes #5.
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
              if (this.RelatingBuildingElement == null)
            {
                p21File.Write("$");
            }
            else if (RelatingBuildingElement.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatingBuildingElement.EIN.ToString());
            }
            p21File.Write(",");
            // Unlike the single attributes, the list gets no null or derived check here. Its text
            // comes entirely from the list's WriteToP21.
            this.RelatedCoverings.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

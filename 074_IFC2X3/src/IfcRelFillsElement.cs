/*
 * Represents the filling of an opening element by a building element and serializes it as one Part
 * 21 entity. WriteToP21 writes the upper-cased type name and six parenthesized slots: GlobalId,
 * OwnerHistory, Name and Description, which are inherited, then RelatingOpeningElement and
 * RelatedBuildingElement. Every slot is a single value that passes the same test: $ for null, *
 * for derived, #EIN for entities, or the value's own serializer.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelFillsElement : IfcRelConnects
    {
        [ImmediateAttribute()]
        public IfcOpeningElement RelatingOpeningElement;
        [ImmediateAttribute()]
        public IfcElement RelatedBuildingElement;
        public IfcRelFillsElement()
        {
        }

        /// <summary>
        /// Builds the text IFCRELFILLSELEMENT(g,o,n,d,opening,element). The six slots follow the
        /// write order exactly, so that order must stay the same for files to read back correctly.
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
                // GlobalId is a value, not an entity, so it writes its own text instead of a
                // #reference.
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
            // The opening element is written as a reference, e.g. #40 when its EIN is 40. It is
            // never written inline.
            if (this.RelatingOpeningElement == null)
            {
                p21File.Write("$");
            }
            else if (RelatingOpeningElement.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatingOpeningElement.EIN.ToString());
            }
            p21File.Write(",");
            if (this.RelatedBuildingElement == null)
            {
                p21File.Write("$");
            }
            else if (RelatedBuildingElement.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatedBuildingElement.EIN.ToString());
            }
            // Both own attributes are single entities, so this class writes no list.
            p21File.Write(")");
        }
    }
}

/*
 * Represents the projection of a feature addition from an element and serializes it as one Part 21
 * entity. WriteToP21 writes the upper-cased type name and six parenthesized, comma-separated
 * slots: the inherited GlobalId, OwnerHistory, Name and Description, then RelatingElement and
 * RelatedFeatureElement. Each slot is $ when null, * when derived, #EIN for an entity, or the
 * value's own serialized text.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelProjectsElement : IfcRelConnects
    {
        [ImmediateAttribute()]
        public IfcElement RelatingElement;
        [ImmediateAttribute()]
        public IfcFeatureElementAddition RelatedFeatureElement;
        public IfcRelProjectsElement()
        {
        }       

        /// <summary>
        /// Produces IFCRELPROJECTSELEMENT(g,o,n,d,#element,#feature) with no instance label or
        /// terminator. Slot positions come only from the order of the writes.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // A GlobalId that is null produces $. One that is marked derived produces *, even
            // though it holds a value.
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
            // The element the feature projects from takes slot five, and the feature takes slot
            // six. For example, EINs 8 and 9 give ,#8,#9).
            if (this.RelatingElement == null)
            {
                p21File.Write("$");
            }
            else if (RelatingElement.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatingElement.EIN.ToString());
            }
            p21File.Write(",");
            if (this.RelatedFeatureElement == null)
            {
                p21File.Write("$");
            }
            else if (RelatedFeatureElement.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatedFeatureElement.EIN.ToString());
            }
            // Both own attributes are single entity references, so no list is written.
            p21File.Write(")");
        }
    }
}

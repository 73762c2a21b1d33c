/*
 * Serializes an annotation as a Part 21 instance body: the upper-cased runtime type name, then
 * seven comma-separated attributes in parentheses. Value attributes are written by their own
 * WriteToP21. Owner history, placement and representation are written as #EIN references to other
 * instances. Null slots print $ and slots flagged derived print *.
 */
using EbInstanceModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
    public class IfcAnnotation : IfcProduct
    {

        /// <summary>
        /// This is an inverse relationship list. WriteToP21 never writes it, so it occupies no slot
        /// in the output record.
        /// </summary>
        [InverseAttribute()]
        public List<IfcRelContainedInSpatialStructure> ContainedInStructure;

        public IfcAnnotation() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (this.OwnerHistory == null)
                p21File.Write("$");
            else if (this.OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (this.Name == null)
                p21File.Write("$");
            else if (this.Name.IsDerived)
                p21File.Write("*");
            else
                this.Name.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Description == null)
                p21File.Write("$");
            else if (this.Description.IsDerived)
                p21File.Write("*");
            else
                this.Description.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ObjectType == null)
                p21File.Write("$");
            else if (this.ObjectType.IsDerived)
                p21File.Write("*");
            else
                this.ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            // This is an entity reference by number: a placement with EIN 7 becomes #7, and that
            // instance must appear under the same number in the file.
            if (this.ObjectPlacement == null)
                p21File.Write("$");
            else if (this.ObjectPlacement.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if (this.Representation == null)
                p21File.Write("$");
            else if (this.Representation.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.Representation.EIN.ToString());
            // The record has seven slots in all. After ObjectType come the two references and then
            // the closing parenthesis.
            p21File.Write(")");
        }
    }
}

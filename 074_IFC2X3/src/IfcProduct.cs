/*
 * Adds a placement and a product representation to an object and writes seven positional
 * attributes: the five inherited from the object (GlobalId, OwnerHistory, Name, Description,
 * ObjectType), then ObjectPlacement and Representation. The inverse ReferencedBy list is not
 * written. GlobalId and the text values are written inline by their own writers, while
 * OwnerHistory, ObjectPlacement and Representation are # references.
 */
using EbInstanceModel;
using System.IO;
using System.Collections.Generic;

namespace IFC2X3
{
    public partial class IfcProduct : IfcObject
    {
        [ImmediateAttribute()]
        public IfcObjectPlacement ObjectPlacement;
        [ImmediateAttribute()]
        public IfcProductRepresentation Representation;
        [InverseAttribute()]
        public List<IfcRelAssignsToProduct> ReferencedBy;

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            // GlobalId becomes $ when null and * when derived, the same rule every attribute here
            // follows.
            if (GlobalId == null)
                p21File.Write('$');
            else if (GlobalId.IsDerived)
                p21File.Write('*');
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(',');
            // OwnerHistory is an instance reference, written as # plus its EIN rather than inline.
            if (OwnerHistory == null)
                p21File.Write('$');
            else if (OwnerHistory.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(',');
            if (Name == null)
                p21File.Write('$');
            else if (Name.IsDerived)
                p21File.Write('*');
            else
                Name.WriteToP21(p21File);
            p21File.Write(',');
            if (Description == null)
                p21File.Write('$');
            else if (Description.IsDerived)
                p21File.Write('*');
            else
                Description.WriteToP21(p21File);
            p21File.Write(',');
            if (ObjectType == null)
                p21File.Write('$');
            else if (ObjectType.IsDerived)
                p21File.Write('*');
            else
                ObjectType.WriteToP21(p21File);
            p21File.Write(',');
            // The two attributes added here take positions six and seven, so a product with
            // neither set ends its record with ,$,$ before the closing parenthesis.
            if (ObjectPlacement == null)
                p21File.Write('$');
            else if (ObjectPlacement.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + ObjectPlacement.EIN.ToString());
            p21File.Write(',');
            if (Representation == null)
                p21File.Write('$');
            else if (Representation.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(')');
        }

    }
}

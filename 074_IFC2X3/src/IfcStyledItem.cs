/*
 * Links a representation item to a list of presentation style assignments and an optional name,
 * and writes them as three positional attributes. The subclasses shown repeat the same three
 * attributes in the same order.
 */
using EbInstanceModel;
using System.IO;
using System.Collections.Generic;

namespace IFC2X3
{
    public partial class IfcStyledItem : IfcRepresentationItem
    {
        [ImmediateAttribute()]
        public IfcRepresentationItem Item;
        [ImmediateAttribute()]
        public List<IfcPresentationStyleAssignment> Styles;
        [ImmediateAttribute()]
        public IfcLabel Name;

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (Item == null)
                p21File.Write('$');
            else if (Item.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + Item.EIN.ToString());
            p21File.Write(',');
            // Styles is handed to the list's own writer without a null or derived check.
            Styles.WriteToP21(p21File);
            p21File.Write(',');
            if (Name == null)
                p21File.Write('$');
            else if (Name.IsDerived)
                p21File.Write('*');
            else
                Name.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}

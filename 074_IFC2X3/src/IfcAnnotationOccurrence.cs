/*
 * Writes an annotation occurrence as the three attributes inherited from the styled item, Item,
 * Styles and Name, under the upper-cased name of the object's runtime type.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public partial class IfcAnnotationOccurrence : IfcStyledItem
    {

        public override void WriteToP21(StreamWriter p21File)
        {
            // Because the keyword comes from GetType, any subclass instance reaching this line
            // would be labelled with its own name, for example IFCANNOTATIONTEXTOCCURRENCE.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (Item == null)
                p21File.Write('$');
            else if (Item.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + Item.EIN.ToString());
            p21File.Write(',');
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

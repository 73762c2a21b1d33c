/*
 * Writes a surface annotation occurrence with exactly the inherited Item, Styles and Name
 * attributes and adds no fields of its own, so the record differs from its base only in the
 * upper-cased type name.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public partial class IfcAnnotationSurfaceOccurrence : IfcAnnotationOccurrence
    {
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
            // Styles is written unconditionally, with no $ or * case.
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

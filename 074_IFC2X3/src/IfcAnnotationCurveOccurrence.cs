/*
 * Serialises an annotation curve occurrence as one positional record: the upper-cased runtime type
 * name, then Item, Styles and Name in parentheses, separated by commas.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public partial class IfcAnnotationCurveOccurrence : IfcAnnotationOccurrence
    {

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            // A missing reference becomes $ and a derived one becomes *; otherwise it is written
            // as # plus the instance's EIN.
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

/*
 * Extends a symbol occurrence with the annotation curve it refers to and writes four positional
 * attributes: Item, Styles, Name and then AnnotatedCurve.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public partial class IfcTerminatorSymbol : IfcAnnotationSymbolOccurrence
    {
        [ImmediateAttribute()]
        public IfcAnnotationCurveOccurrence AnnotatedCurve;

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
            Styles.WriteToP21(p21File);
            p21File.Write(',');
            if (Name == null)
                p21File.Write('$');
            else if (Name.IsDerived)
                p21File.Write('*');
            else
                Name.WriteToP21(p21File);
            p21File.Write(',');
            // AnnotatedCurve is written as a # reference, as $ when unset and as * when derived.
            // For example, a symbol pointing to the curve with EIN 42 ends its record with ,#42).
            if (AnnotatedCurve == null)
                p21File.Write('$');
            else if (AnnotatedCurve.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + AnnotatedCurve.EIN.ToString());
            p21File.Write(')');
        }
    }
}

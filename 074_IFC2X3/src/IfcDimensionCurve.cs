/*
 * Writes a dimension curve as the three styled-item attributes Item, Styles and Name. The inverse
 * list of terminator symbols is kept on the object but not written.
 */
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
    public partial class IfcDimensionCurve : IfcAnnotationCurveOccurrence
    {

        [InverseAttribute()]
        public List<IfcTerminatorSymbol> AnnotatedBySymbols;

        public override void WriteToP21(StreamWriter p21File)
        {
            // The keyword is the runtime type name upper-cased, here IFCDIMENSIONCURVE.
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

/*
 * Extends the annotation occurrence record with a fill style target point and a global-or-local
 * flag, and writes five positional attributes: the three inherited ones first, then the two added
 * here.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public partial class IfcAnnotationFillAreaOccurrence : IfcAnnotationOccurrence
    {
        [ImmediateAttribute()]
        public IfcPoint FillStyleTarget;
        [ImmediateAttribute()]
        public IfcGlobalOrLocalEnum GlobalOrLocal;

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
            // FillStyleTarget is a point instance, so it is emitted as a # reference, or as $ when
            // unset.
            if (FillStyleTarget == null)
                p21File.Write('$');
            else if (FillStyleTarget.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + FillStyleTarget.EIN.ToString());
            p21File.Write(',');
            // GlobalOrLocal is written by its own WriteToP21 rather than as a reference; $ stands
            // for unset and * for derived.
            if (GlobalOrLocal == null)
                p21File.Write('$');
            else if (GlobalOrLocal.IsDerived)
                p21File.Write('*');
            else
                GlobalOrLocal.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}

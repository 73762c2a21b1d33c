/*
 * Serialises a linear structural action as one Part 21 instance. It repeats the full attribute
 * sequence of IfcStructuralAction, GlobalId through CausedBy, and appends ProjectedOrTrue before
 * the closing parenthesis. Every position follows the same rule: '$' for null, '*' for IsDerived,
 * '#' and the EIN for entity references, and otherwise the value's own output.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcStructuralLinearAction : IfcStructuralAction
    {
        [ImmediateAttribute]
        public IfcProjectedOrTrueLengthEnum ProjectedOrTrue;
        public IfcStructuralLinearAction() : base() { }
        /// <summary>
        /// Overrides instead of extending base.WriteToP21 because the base method writes its own
        /// closing ')'; any change to the parent's attribute sequence has to be mirrored here
        /// position for position.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // GetType() yields this class's name here, so the keyword is IFCSTRUCTURALLINEARACTION
            // for an instance of this class.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if ((GlobalId == null))  p21File.Write("$");
            else if ((GlobalId.IsDerived))  p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if ((OwnerHistory == null))  p21File.Write("$");
            else if ((OwnerHistory.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+OwnerHistory.EIN);
            p21File.Write(",");
            if ((Name == null))  p21File.Write("$");
            else if ((Name.IsDerived))  p21File.Write("*");
            else Name.WriteToP21(p21File);
            p21File.Write(",");
            if ((Description == null))  p21File.Write("$");
            else if ((Description.IsDerived))  p21File.Write("*");
            else Description.WriteToP21(p21File);
            p21File.Write(",");
            if ((ObjectType == null))  p21File.Write("$");
            else if ((ObjectType.IsDerived))  p21File.Write("*");
            else ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if ((ObjectPlacement == null))  p21File.Write("$");
            else if ((ObjectPlacement.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+ObjectPlacement.EIN);
            p21File.Write(",");
            if ((Representation == null))  p21File.Write("$");
            else if ((Representation.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+Representation.EIN);
            p21File.Write(",");
            if ((AppliedLoad == null))  p21File.Write("$");
            else if ((AppliedLoad.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+AppliedLoad.EIN);
            p21File.Write(",");
            if ((GlobalOrLocal == null))  p21File.Write("$");
            else if ((GlobalOrLocal.IsDerived))  p21File.Write("*");
            else GlobalOrLocal.WriteToP21(p21File);
            p21File.Write(",");
            if ((DestabilizingLoad == null))  p21File.Write("$");
            else if ((DestabilizingLoad.IsDerived))  p21File.Write("*");
            else DestabilizingLoad.WriteToP21(p21File);
            p21File.Write(",");
            if ((CausedBy == null))  p21File.Write("$");
            else if ((CausedBy.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+CausedBy.EIN);
            p21File.Write(",");
            // ProjectedOrTrue is the twelfth position, so exactly eleven commas come before it and
            // an unset value ends the instance with ',$)'.
            if ((ProjectedOrTrue == null))  p21File.Write("$");
            else if ((ProjectedOrTrue.IsDerived))  p21File.Write("*");
            else ProjectedOrTrue.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

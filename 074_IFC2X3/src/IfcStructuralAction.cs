/*
 * Serialises a structural action as one Part 21 instance: the upper-cased runtime type name, the
 * inherited attributes from GlobalId through GlobalOrLocal, then DestabilizingLoad and CausedBy,
 * comma-separated in that fixed order. Null values write '$' and derived ones '*'; entity
 * references write '#' and the referenced EIN, and other values write themselves.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcStructuralAction : IfcStructuralActivity
    {
        [ImmediateAttribute]
        public BOOLEAN DestabilizingLoad;
        [ImmediateAttribute]
        public IfcStructuralReaction CausedBy;
        public IfcStructuralAction() : base() { }
        /// <summary>
        /// The type name comes from GetType(), so a subclass that inherited this method without
        /// overriding it would emit its own name followed by only this class's attribute list.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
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
            // AppliedLoad and CausedBy are references, so only the EIN of the target instance is
            // written; for a CausedBy reaction with EIN 42, the last position reads '#42'.
            if ((AppliedLoad == null))  p21File.Write("$");
            else if ((AppliedLoad.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+AppliedLoad.EIN);
            p21File.Write(",");
            if ((GlobalOrLocal == null))  p21File.Write("$");
            else if ((GlobalOrLocal.IsDerived))  p21File.Write("*");
            else GlobalOrLocal.WriteToP21(p21File);
            p21File.Write(",");
            // When set, DestabilizingLoad is written through its own WriteToP21 as a value, not as
            // a '#' reference.
            if ((DestabilizingLoad == null))  p21File.Write("$");
            else if ((DestabilizingLoad.IsDerived))  p21File.Write("*");
            else DestabilizingLoad.WriteToP21(p21File);
            p21File.Write(",");
            if ((CausedBy == null))  p21File.Write("$");
            else if ((CausedBy.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+CausedBy.EIN);
            p21File.Write(")");
        }
    }
}

/*
 * Writes a mechanical fastener as a P21 instance of ten attributes: the eight element-level ones
 * from GlobalId through Tag, then NominalDiameter and NominalLength. OwnerHistory, ObjectPlacement
 * and Representation are references written as "#" plus EIN, and the rest write their own values.
 * A null attribute becomes "$" and a derived one "*", so positions stay fixed. For example, a null
 * diameter with a set length writes ",$," followed by the length.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcMechanicalFastener : IfcFastener
    {
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure NominalDiameter;
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure NominalLength;
    
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$"); else if (GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$"); else if (OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$"); else if (Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectType == null) p21File.Write("$"); else if (ObjectType.IsDerived) p21File.Write("*"); else ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectPlacement == null) p21File.Write("$"); else if (ObjectPlacement.IsDerived) p21File.Write("*"); else p21File.Write("#" + ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if (Representation == null) p21File.Write("$"); else if (Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(",");
            if (Tag == null) p21File.Write("$"); else if (Tag.IsDerived) p21File.Write("*"); else Tag.WriteToP21(p21File);
            p21File.Write(",");
            // The two nominal measures follow Tag in declared order, diameter before length.
            // Because P21 attributes are read by position, swapping these two lines would swap
            // their meaning in the output.
            if (NominalDiameter == null) p21File.Write("$"); else if (NominalDiameter.IsDerived) p21File.Write("*"); else NominalDiameter.WriteToP21(p21File);
            p21File.Write(",");
            if (NominalLength == null) p21File.Write("$"); else if (NominalLength.IsDerived) p21File.Write("*"); else NominalLength.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}

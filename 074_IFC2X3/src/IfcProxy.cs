/*
 * Writes a proxy product as a nine-slot Part 21 record: seven inherited product slots, then
 * ProxyType and Tag. Three slots (OwnerHistory, ObjectPlacement and Representation) hold entities
 * and are written as "#" references, while the rest print their own text. Each slot is "$" when
 * null and "*" when derived.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcProxy : IfcProduct
    {
        // Attributes
        [ImmediateAttribute]
        public IfcObjectTypeEnum ProxyType;

        [ImmediateAttribute]
        public IfcLabel Tag;


        public IfcProxy() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else if (GlobalId.IsDerived)
                p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else if (OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else if (Description.IsDerived)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectType == null)
                p21File.Write("$");
            else if (ObjectType.IsDerived)
                p21File.Write("*");
            else
                ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            // ObjectPlacement and Representation follow OwnerHistory's pattern and are referenced
            // by EIN. The referenced instances must appear in the same file under those numbers
            // for the references to resolve.
            if (ObjectPlacement == null)
                p21File.Write("$");
            else if (ObjectPlacement.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if (Representation == null)
                p21File.Write("$");
            else if (Representation.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(",");
            // ProxyType comes after the seven product slots. Moving it would shift every later
            // value to the wrong attribute when the file is read back.
            if (ProxyType == null)
                p21File.Write("$");
            else if (ProxyType.IsDerived)
                p21File.Write("*");
            else
                ProxyType.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null)
                p21File.Write("$");
            else if (Tag.IsDerived)
                p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            // A proxy with only GlobalId set and an OwnerHistory of EIN 5 prints
            // IFCPROXY(<id>,#5,$,$,$,$,$,$,$).
            p21File.Write(")");
        } // WriteToP21

    } // IfcProxy
}

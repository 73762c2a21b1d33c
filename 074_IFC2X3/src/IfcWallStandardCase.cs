/*
 * Writes a standard-case wall as one P21 record. It declares no attributes of its own, so it emits
 * the eight it inherits, in fixed positional order. Each value is written as $ when null and *
 * when derived. Otherwise GlobalId, Name, Description, ObjectType and Tag are written by their own
 * WriteToP21, and OwnerHistory, ObjectPlacement and Representation become # references.
 */
using System;

namespace IFC2X3
{
    public class IfcWallStandardCase : IfcWall
    {
        #region Attributes
        #endregion


        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // write the class
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if(GlobalId == null)
                p21File.Write("$");
            else if(GlobalId.IsDerived == true)
                p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // OwnerHistory, ObjectPlacement and Representation are written as # plus the
            // referenced instance's EIN rather than through WriteToP21. Only the number appears in
            // this record, not the referenced instance's contents.
            if(OwnerHistory == null)
                p21File.Write("$");
            else if(OwnerHistory.IsDerived == true)
                p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if(Name == null)
                p21File.Write("$");
            else if(Name.IsDerived == true)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if(Description == null)
                p21File.Write("$");
            else if(Description.IsDerived == true)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if(ObjectType == null)
                p21File.Write("$");
            else if(ObjectType.IsDerived == true)
                p21File.Write("*");
            else
                ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if(ObjectPlacement == null)
                p21File.Write("$");
            else if(ObjectPlacement.IsDerived == true)
                p21File.Write("*");
            else
                p21File.Write("#" + ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if(Representation == null)
                p21File.Write("$");
            else if(Representation.IsDerived == true)
                p21File.Write("*");
            else
                p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(",");
            // Tag is the eighth and last parameter. With only GlobalId and OwnerHistory (EIN 5)
            // set, the output is IFCWALLSTANDARDCASE(<id>,#5,$,$,$,$,$,$).
            if(Tag == null)
                p21File.Write("$");
            else if(Tag.IsDerived == true)
                p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

/*
 * Writes a service-life record to STEP Part 21 text. The record has a service-life type and a
 * duration. WriteToP21 first writes the five attributes inherited from IfcControl, then these two,
 * as seven comma-separated parameters. Unset attributes become "$" and derived ones "*", so a
 * default instance writes "IFCSERVICELIFE($,$,$,$,$,$,$)".
 */
using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcServiceLife : IfcControl
    {
        [ImmediateAttribute()]
        public IfcServiceLifeTypeEnum ServiceLifeType = null;
        [ImmediateAttribute()]
        public IfcTimeMeasure ServiceLifeDuration = null;


        public IfcServiceLife() { }


        /// <summary>
        /// Parameter order must match the field order expected by the reader of the output.
        /// OwnerHistory is the only attribute written as a "#" reference here.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null) p21File.Write("$");
            else if (this.GlobalId.IsDerived) p21File.Write("*");
            else this.GlobalId.WriteToP21(p21File);

            p21File.Write(",");
            if (this.OwnerHistory == null) p21File.Write("$");
            else if (this.OwnerHistory.IsDerived) p21File.Write("*");
            else p21File.Write("#" + this.OwnerHistory.EIN);

            p21File.Write(",");
            if (this.Name == null) p21File.Write("$");
            else if (this.Name.IsDerived) p21File.Write("*");
            else this.Name.WriteToP21(p21File);

            p21File.Write(",");
            if (this.Description == null) p21File.Write("$");
            else if (this.Description.IsDerived) p21File.Write("*");
            else this.Description.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ObjectType == null) p21File.Write("$");
            else if (this.ObjectType.IsDerived) p21File.Write("*");
            else this.ObjectType.WriteToP21(p21File);

            p21File.Write(",");
            // The type enum is written through its own WriteToP21, while null is written as "$".
            if (this.ServiceLifeType == null) p21File.Write("$");
            else if (this.ServiceLifeType.IsDerived) p21File.Write("*");
            else this.ServiceLifeType.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ServiceLifeDuration == null) p21File.Write("$");
            else if (this.ServiceLifeDuration.IsDerived) p21File.Write("*");
            else this.ServiceLifeDuration.WriteToP21(p21File);

            // ServiceLifeDuration is the seventh and last parameter, so the list closes here.
            p21File.Write(")");
        }
    }

}

/*
 * Serializes an air-to-air heat recovery type into a Part 21 instance body. After the upper-cased
 * runtime type name it writes, inside parentheses, the nine attributes
 * IfcEnergyConversionDeviceType writes, in the same order. PredefinedType follows as a tenth slot.
 * Null values become $, values flagged IsDerived become *, OwnerHistory becomes a #EIN reference,
 * and the rest write themselves through their own WriteToP21.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcAirToAirHeatRecoveryType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// PredefinedType is the only field this class adds. Its slot exists because this override
        /// writes it after ElementType.
        /// </summary>
        [ImmediateAttribute()]
        public IfcAirToAirHeatRecoveryTypeEnum PredefinedType;

        public IfcAirToAirHeatRecoveryType() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // The null test comes before IsDerived, so a missing value gives $ without touching
            // the object, and a present but derived one gives *.
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (this.OwnerHistory == null)
                p21File.Write("$");
            else if (this.OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (this.Name == null)
                p21File.Write("$");
            else if (this.Name.IsDerived)
                p21File.Write("*");
            else
                this.Name.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Description == null)
                p21File.Write("$");
            else if (this.Description.IsDerived)
                p21File.Write("*");
            else
                this.Description.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ApplicableOccurrence == null)
                p21File.Write("$");
            else if (this.ApplicableOccurrence.IsDerived)
                p21File.Write("*");
            else
                this.ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // These two collections are written unconditionally, so each must be non-null. Each
            // collection's own WriteToP21 decides how an empty list appears.
            this.HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            this.RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Tag == null)
                p21File.Write("$");
            else if (this.Tag.IsDerived)
                p21File.Write("*");
            else
                this.Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ElementType == null)
                p21File.Write("$");
            else if (this.ElementType.IsDerived)
                p21File.Write("*");
            else
                this.ElementType.WriteToP21(p21File);
            p21File.Write(",");
            if (this.PredefinedType == null)
                p21File.Write("$");
            else if (this.PredefinedType.IsDerived)
                p21File.Write("*");
            else
                this.PredefinedType.WriteToP21(p21File);
            // Closing the list right after PredefinedType gives ten attributes. An extra or
            // missing comma would misalign the whole record.
            p21File.Write(")");
        }
    }
}

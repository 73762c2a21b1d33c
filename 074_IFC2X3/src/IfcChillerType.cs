namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    /// <summary>
    /// <para>
    /// 4.5.3.7.2.6 Chiller
    /// </para>
    /// <para>
    /// Definition from IAI: A chiller is device that extracts heat from a fluid circulating in as attached device by delivering heat through another fluid circulating through another device.
    /// </para>
    /// <para>
    /// NOTE  Converts electricity or heat energy into cooling.
    /// </para>
    /// <para>
    /// HISTORY  New entity in IFC2x2.
    /// </para>
    /// </summary>
    public class IfcChillerType : IfcEnergyConversionDeviceType
    {

        /// Predefined generic types for a chiller
        [ImmediateAttribute] 
        public IfcChillerTypeEnum PredefinedType;

        /// <returns>
        /// *
        /// </returns>
        public IfcChillerType()
        {
        }
        
        /// <summary>
        /// *
        /// </summary>
        /// <param name="p21File">
        /// *
        /// </param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Entity name in upper case opens the record, so a subclass writing through this
            // method gets its own keyword rather than CHILLERTYPE.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Each optional attribute follows one rule: null writes "$" (unset), a derived value
            // writes "*", and anything else writes its own value.
            if (this.GlobalId == null) p21File.Write("$");
            else if (this.GlobalId.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.GlobalId.WriteToP21(p21File);
            }
            // The comma separators must match the attribute order of the inherited chain exactly;
            // a reader maps fields by position, not by name.
            p21File.Write(",");
            if (this.OwnerHistory == null) p21File.Write("$");
            else if (this.OwnerHistory.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // Entity references are written as "#" plus the instance number, so OwnerHistory
                // must already have its EIN set when this record is written.
                p21File.Write("#" + this.OwnerHistory.EIN.ToString());
            }
            p21File.Write(",");
            if (this.Name == null) p21File.Write("$");
            else if (this.Name.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Name.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Description == null) p21File.Write("$");
            else if (this.Description.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Description.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.ApplicableOccurrence == null) p21File.Write("$");
            else if (this.ApplicableOccurrence.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ApplicableOccurrence.WriteToP21(p21File);
            }
            p21File.Write(",");
            // Lists are written with no null check, so HasPropertySets and RepresentationMaps must
            // be non-null here or the write throws.
            this.HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            this.RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Tag == null) p21File.Write("$");
            else if (this.Tag.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Tag.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.ElementType == null) p21File.Write("$");
            else if (this.ElementType.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ElementType.WriteToP21(p21File);
            }
            p21File.Write(",");
            // PredefinedType is the last field, after the nine inherited ones, giving ten
            // comma-separated values in all.
            if (this.PredefinedType == null) p21File.Write("$");
            else if (this.PredefinedType.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.PredefinedType.WriteToP21(p21File);
            }
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcChillerType
} //namespace IFC2X3

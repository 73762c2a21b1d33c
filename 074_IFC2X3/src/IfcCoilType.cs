namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    /// <summary>
    /// <para>
    /// 4.5.3.7.2.19 Coil
    /// </para>
    /// <para>
    /// Definition from IAI: A coil is device that extracts heat from a fluid circulating in as attached device by delivering heat through another fluid circulating through another device.
    /// </para>
    /// <para>
    /// NOTE  Converts fuel or electricity into heat energy.
    /// </para>
    /// <para>
    /// HISTORY  New entity in IFC2x.
    ///  Attribute Object Type deprecated in IFC2x2.
    /// </para>
    /// </summary>
    public class IfcCoilType : IfcEnergyConversionDeviceType
    {

        /// Predefined generic types for a coil
        [ImmediateAttribute] 
        public IfcCoilTypeEnum PredefinedType;

        /// <returns>
        /// *
        /// </returns>
        public IfcCoilType()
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
            // Same ten-field layout as the chiller type, with PredefinedType holding the coil
            // enumeration.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null) p21File.Write("$");
            else if (this.GlobalId.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.GlobalId.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.OwnerHistory == null) p21File.Write("$");
            else if (this.OwnerHistory.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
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
            // PredefinedType comes last, after the nine fields inherited from the type chain.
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

    } //public class IfcCoilType
} //namespace IFC2X3

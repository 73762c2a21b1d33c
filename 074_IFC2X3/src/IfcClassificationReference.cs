namespace IFC2X3
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 3.3.3.3 IfcClassificationReference
    /// </para>
    /// <para>
    /// IfcClassificationReference references an external classification from a classification system.
    /// It is only a reference to an external classification, the actual system may be bigger. Only the referenced part (classification code), and its location is kept in the entity.
    /// EXAMPLE  In the Swiss classification SN 521 500 the building and room parts are encoded as follows: 
    /// A ARC    Architecture 
    /// AV Office and administration building, entire 
    /// AV1 Office and administration building, building section 
    /// AV11 Floor 
    /// AV11 -2+1 Below ground floor - Above ground floor 
    /// AV15 Special rooms 
    /// AV15 -2+1 Below ground floor - Above ground floor 
    /// AV15 +20 15 WC, washing cloak rooms, bathrooms, changing rooms
    /// </para>
    /// </summary>
    public class IfcClassificationReference : IfcExternalReference
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcClassificationReference()
        {
        }
        
        /// The reference to the classification into which this location reference refers to. The source must be an IfcClassification.
        [ImmediateAttribute] 
        public IfcClassification ReferencedSource;
        
        /// <summary>
        /// *
        /// </summary>
        /// <param name="p21File">
        /// *
        /// </param>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // The first three fields repeat the base external reference record, so
            // ReferencedSource becomes the fourth field.
            if (this.Location == null) p21File.Write("$");
            else if (this.Location.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Location.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.ItemReference == null) p21File.Write("$");
            else if (this.ItemReference.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ItemReference.WriteToP21(p21File);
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
            if (this.ReferencedSource == null) p21File.Write("$");
            else if (this.ReferencedSource.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // ReferencedSource is written as a "#" reference to the classification record.
                p21File.Write("#" + this.ReferencedSource.EIN.ToString());
            }
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcClassificationReference
} //namespace IFC2X3

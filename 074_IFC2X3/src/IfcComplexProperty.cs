/*
 * Groups other properties under a usage name and writes the group as one Part 21 entity record.
 * WriteToP21 writes the inherited Name and Description first, then UsageName and HasProperties,
 * comma-separated inside parentheses. Each scalar attribute is written as $ when null, * when
 * derived, or else its own value.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    /// <summary>
    /// <para>
    /// 5.3.1.2 IfcComplexProperty
    /// </para>
    /// <para>
    /// HISTORY: New Entity in IFC Release 2.0
    /// </para>
    /// </summary>
    public class IfcComplexProperty : IfcProperty
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcComplexProperty()
        {
        }
        
        [ImmediateAttribute] 
        public IfcIdentifier UsageName;
        
        /// <summary>
        /// Written with no null or derived check, so unlike the scalar attributes it is never
        /// emitted as $ or *.
        /// </summary>
        [ImmediateAttribute] 
        public List<IfcProperty> HasProperties;
        
        /// <summary>
        /// *
        /// </summary>
        /// <param name="p21File">
        /// *
        /// </param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The name comes from the runtime type, so an instance of this class starts its record
            // with IFCCOMPLEXPROPERTY(.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Name == null) p21File.Write("$");
            else if (this.Name.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Name.WriteToP21(p21File);
            }
            // Attributes are positional, so this order must match the entity's attribute order.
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
            if (this.UsageName == null) p21File.Write("$");
            else if (this.UsageName.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.UsageName.WriteToP21(p21File);
            }
            p21File.Write(",");
            this.HasProperties.WriteToP21(p21File);
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcComplexProperty
} //namespace IFC2X3

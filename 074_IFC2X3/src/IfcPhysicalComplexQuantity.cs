/*
 * Holds a named group of physical quantities together with optional labels for its source, quality
 * and usage, and writes it as one ISO 10303-21 entity record. The record lists Name and
 * Description, declared on IfcPhysicalQuantity, then HasQuantities, Discrimination, Quality and
 * Usage, in that fixed positional order. Scalar attributes follow the usual rule: $ for null, *
 * for a derived value, and the value's own text otherwise.
 */
namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcPhysicalComplexQuantity
    /// Subtype of IfcPhysicalQuantity
    /// </summary>
    public class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
    {
        
        /// <remarks>
        /// IfcPhysicalComplexQuantity.HasQuantities : LIST [1:?] OF IfcPhysicalQuantity: List of physical quantities grouped together
        /// by this complex quantity.
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcPhysicalQuantity> HasQuantities;
        
        /// <remarks>
        /// IfcPhysicalComplexQuantity.Discrimination : optional : IfcLabel: Source of origin, e.g. year of revision.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel Discrimination;
        
        /// <remarks>
        /// IfcPhysicalComplexQuantity.Quality : optional : IfcLabel: Quality of source, for example provided by owner, assigned by quantity surveyor.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel Quality;
        
        /// <remarks>
        /// IfcPhysicalComplexQuantity.Usage : optional : IfcLabel: Usage of quantities in cost calculations (e.g. original
        /// budget, current working budget).
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel Usage;
        
        /// <summary>
        /// Leaves HasQuantities and the three labels null until the caller assigns them, so an
        /// untouched label writes $.
        /// </summary>
        public IfcPhysicalComplexQuantity() : 
                base()
        {
        }
        
        /// <summary>
        /// Emits six comma-separated arguments between parentheses after the upper-cased type name,
        /// with no instance number or terminator. If every scalar attribute is null, the output is
        /// IFCPHYSICALCOMPLEXQUANTITY($,$,X,$,$,$), where X is whatever the list writer produces.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((this.Name == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Name.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.Description == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Description.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // The list is handed to its own WriteToP21 with no null or derived test here, so how a
            // null or empty HasQuantities is written rests entirely on that method. Its items are
            // typed as IfcPhysicalQuantity, so they may themselves be complex quantities.
            this.HasQuantities.WriteToP21(p21File);
            p21File.Write(",");
            // Discrimination, Quality and Usage are all labels written inline by their own
            // WriteToP21, not as # references.
            if ((this.Discrimination == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Discrimination.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Discrimination.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.Quality == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Quality.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Quality.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.Usage == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Usage.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Usage.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}

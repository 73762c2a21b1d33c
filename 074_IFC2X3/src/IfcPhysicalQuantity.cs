namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcPhysicalQuantity
    /// ABSTRACT SUPERTYPE OF (ONEOF(IfcPhysicalComplexQuantity, IfcPhysicalSimpleQuantity))
    /// </summary>
    public class IfcPhysicalQuantity : P21Instance
    {
        
        /// <remarks>
        /// IfcPhysicalQuantity.Name : IfcLabel: Name given to quantity value in a property set (e.g. Area, NetArea,
        /// GrossArea, SizeValue, Mass, ActualMass, OperationalWeight).
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel Name;
        
        /// <remarks>
        /// IfcPhysicalQuantity.Description : optional : IfcText: Description of the physical quantity.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcText Description;
        
        /// <remarks>
        /// IfcPhysicalQuantity.PartOfComplex : SET [0:1] OF IfcPhysicalComplexQuantity FOR HasQuantities
        /// </remarks>
        [InverseAttribute()]
        public List<IfcPhysicalComplexQuantity> PartOfComplex;
        
        public IfcPhysicalQuantity() : 
                base()
        {
        }
        
        /// <summary>
        /// Writes only Name and Description. PartOfComplex is an inverse attribute and is never
        /// written, because it is rebuilt from the HasQuantities lists of complex quantities.
        /// Subclasses override this method and repeat these two fields at the front of their own
        /// records.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Name is required by the schema, but a null Name is still written as "$".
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
            p21File.Write(")");
        }
    }
}

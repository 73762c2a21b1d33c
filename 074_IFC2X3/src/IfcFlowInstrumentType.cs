/*
 * Describes a flow instrument type and writes it as a STEP Part 21 entity record. It adds
 * PredefinedType to the attributes of IfcDistributionControlElementType. WriteToP21 writes the
 * nine inherited type attributes and then PredefinedType as the tenth and last value. As in the
 * other type writers, HasPropertySets and RepresentationMaps go straight to their own writers,
 * while the remaining values use $ for null, * for derived, or write themselves.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EbInstanceModel;

namespace IFC2X3
{  
    //ENTITY IfcFlowInstrumentType
    public class IfcFlowInstrumentType : IfcDistributionControlElementType // Supertypes: IfcDistributionControlElementType
    {
        /// <summary>
        /// The instrument variant is written last in the record, after a null and IsDerived test.
        /// </summary>
        [ImmediateAttribute]
        public IfcFlowInstrumentTypeEnum PredefinedType;
    	
        //IFC2X3 EntityConstructor
        public IfcFlowInstrumentType():base(){}

        // WriteToP21
        public override void WriteToP21(StreamWriter p21File)
        {
            // Declared Type
            p21File.Write(this.GetType().Name.ToUpper());
            // The record opens with IFCFLOWINSTRUMENTTYPE(, a name taken from GetType() rather
            // than from a literal.
            p21File.Write("(");
                
            // GlobalId
            if(this.GlobalId == null)
                p21File.Write("$");
            else if(this.GlobalId.IsDerived)
                p21File.Write("*");
            else
               this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");

            // OwnerHistory
            if(this.OwnerHistory == null)
                p21File.Write("$");
            else if(this.OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#"+ OwnerHistory.EIN.ToString());
            p21File.Write(",");

            // Name
            if(this.Name == null)
                p21File.Write("$");
            else if(this.Name.IsDerived)
                p21File.Write("*");
            else
               this.Name.WriteToP21(p21File);
            p21File.Write(",");

            // Description
            if(this.Description == null)
                p21File.Write("$");
            else if(this.Description.IsDerived)
                p21File.Write("*");
            else
               this.Description.WriteToP21(p21File);
            p21File.Write(",");

            // ApplicableOccurrence
            if(this.ApplicableOccurrence == null)
                p21File.Write("$");
            else if(this.ApplicableOccurrence.IsDerived)
                p21File.Write("*");
            else
               this.ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");

            // HasPropertySets
            this.HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");

            // RepresentationMaps
            this.RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");

            // Tag
            if(this.Tag == null)
                p21File.Write("$");
            else if(this.Tag.IsDerived)
                p21File.Write("*");
            else
               this.Tag.WriteToP21(p21File);
            p21File.Write(",");

            // ElementType
            if(this.ElementType == null)
                p21File.Write("$");
            else if(this.ElementType.IsDerived)
                p21File.Write("*");
            else
               this.ElementType.WriteToP21(p21File);
            // This comma separates ElementType from PredefinedType; ten values need nine commas.
            p21File.Write(",");

            // PredefinedType
            if(this.PredefinedType == null)
                p21File.Write("$");
            else if(this.PredefinedType.IsDerived)
                p21File.Write("*");
            else
               this.PredefinedType.WriteToP21(p21File);
            // Trace with only the two collections set: $,$,$,$,$,<property sets>,<maps>,$,$,$
            // inside the parentheses, where the final $ is PredefinedType.
            p21File.Write(")");
        }
    } // IfcFlowInstrumentType
} // IFC2X3

/*
 * Describes a sensor type and writes it as one STEP Part 21 entity record. The layout matches
 * IfcFlowInstrumentType: nine inherited type attributes from IfcDistributionControlElementType,
 * then PredefinedType of IfcSensorTypeEnum as the tenth. Null values print $ and derived ones *.
 * OwnerHistory prints as #EIN, the two collections are written without a null test, and the
 * remaining values write themselves.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EbInstanceModel;

namespace IFC2X3
{  
    //ENTITY IfcSensorType
    public class IfcSensorType : IfcDistributionControlElementType // Supertypes: IfcDistributionControlElementType
    {
        /// <summary>
        /// Holds the sensor variant; the writer tests it for null and IsDerived before asking it to
        /// write itself.
        /// </summary>
        [ImmediateAttribute]
        public IfcSensorTypeEnum PredefinedType;
    	
        //IFC2X3 EntityConstructor
        public IfcSensorType():base(){}

        // WriteToP21
        public override void WriteToP21(StreamWriter p21File)
        {
            // Declared Type
            p21File.Write(this.GetType().Name.ToUpper());
            // The record begins IFCSENSORTYPE(. A subclass relying on this method would print its
            // own name with the same ten values.
            p21File.Write("(");
                
            // GlobalId
            if(this.GlobalId == null)
                p21File.Write("$");
            else if(this.GlobalId.IsDerived)
                p21File.Write("*");
            else
               this.GlobalId.WriteToP21(p21File);
            // GlobalId writes itself, so its quoting and format come from its own WriteToP21, not
            // from this method.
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
            p21File.Write(",");

            // PredefinedType
            if(this.PredefinedType == null)
                p21File.Write("$");
            else if(this.PredefinedType.IsDerived)
                p21File.Write("*");
            else
               this.PredefinedType.WriteToP21(p21File);
            // PredefinedType is the final value, so the record closes here with no trailing comma,
            // semicolon or newline.
            p21File.Write(")");
        }
    } // IfcSensorType
} // IFC2X3

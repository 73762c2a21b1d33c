/*
 * Writes a distribution element type as one STEP Part 21 entity record of nine positional
 * attributes from its IfcElementType ancestry. Scalar values follow the usual pattern: $ for null,
 * * for derived, otherwise the value writes itself. HasPropertySets and RepresentationMaps are
 * handed straight to their own writers. No type-specific field is added here.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EbInstanceModel;

namespace IFC2X3
{  
    //ENTITY IfcDistributionElementType
    public class IfcDistributionElementType : IfcElementType // Supertypes: IfcElementType
    {
    	
        //IFC2X3 EntityConstructor
        public IfcDistributionElementType():base(){}

        // WriteToP21
        public override void WriteToP21(StreamWriter p21File)
        {
            // Declared Type
            p21File.Write(this.GetType().Name.ToUpper());
            // The record opens with the upper-cased runtime type name, for example
            // IFCDISTRIBUTIONELEMENTTYPE(. Subclasses that reuse this method therefore keep their
            // own name.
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
            // HasPropertySets above is written with no null or derived test, so it must be
            // non-null before this call. How an empty set appears is decided by the collection's
            // own writer.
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
            // ElementType is the ninth value and closes the record; nothing is written after the
            // parenthesis.
            p21File.Write(")");
        }
    } // IfcDistributionElementType
} // IFC2X3

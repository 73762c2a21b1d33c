/*
 * Writes a storage device type as a single Part 21 record with ten positional attributes instead
 * of the eight that occurrences use. The shared slots follow the same "$", "*" or value rule, and
 * OwnerHistory is written as "#" and EIN. HasPropertySets and RepresentationMaps are written
 * without a null or derived check, by delegating directly to their own WriteToP21. ElementType
 * comes last, after Tag.
 */
using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowStorageDeviceType
    /// The type of a storage device defines attributes and behavior associated with a particular class of storage device occurrences.
    /// </summary>
    public class IfcFlowStorageDeviceType : IfcDistributionFlowElementType
    {
        #region Constructor
        public IfcFlowStorageDeviceType() : base() { }
        #endregion

        /// <summary>
        /// Writes the record body only. Because slots are positional, the ten-attribute order here
        /// must stay as written.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // For this class the runtime name upper-cases to IFCFLOWSTORAGEDEVICETYPE.
    	    p21File.Write(this.GetType().Name.ToUpper());
      
     	    p21File.Write("(");
            if(GlobalId != null)
    	    {
                if(GlobalId.IsDerived)
                    p21File.Write("*");
                else
    		        GlobalId.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(OwnerHistory != null)
    	    {
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
                else
                    p21File.Write("#" + OwnerHistory.EIN.ToString());
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(Name != null)
    	    {
                if(Name.IsDerived)
                    p21File.Write("*");
                else
    		        Name.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(Description != null)
    	    {
                if(Description.IsDerived)
                    p21File.Write("*");
                else
    		        Description.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            // ApplicableOccurrence is a simple value and writes itself, unlike OwnerHistory, which
            // is written as a reference.
            if(ApplicableOccurrence != null)
    	    {
                if(ApplicableOccurrence.IsDerived)
                    p21File.Write("*");
                else
    		        ApplicableOccurrence.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            // Called without a null check, so HasPropertySets must be set before writing. Its own
            // WriteToP21 decides how an empty collection appears.
            HasPropertySets.WriteToP21(p21File);
       	    p21File.Write(",");
            // RepresentationMaps has the same precondition as HasPropertySets: it must be non-null
            // when this method runs.
            RepresentationMaps.WriteToP21(p21File);
       	    p21File.Write(",");
            if(Tag != null)
    	    {
                if(Tag.IsDerived)
                    p21File.Write("*");
                else
    		        Tag.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            // ElementType takes the tenth slot and follows the "$", "*" or value rule like the
            // earlier simple attributes.
            if(ElementType != null)
    	    {
                if(ElementType.IsDerived)
                    p21File.Write("*");
                else
    		        ElementType.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
      	    // Closes the ten-slot list, which has nine separating commas.
      	    p21File.Write(")");
        }
    }
}

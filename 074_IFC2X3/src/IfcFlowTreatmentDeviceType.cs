/*
 * Produces the Part 21 record for a treatment device type. The capitalised class name is followed
 * by ten comma-separated attributes in parentheses. Nullable attributes become "$" when unset and
 * "*" when derived. OwnerHistory is written as "#" plus EIN, and other simple values write
 * themselves. The two collection attributes, HasPropertySets and RepresentationMaps, are always
 * delegated to their own WriteToP21, so they need to be non-null before the call.
 */
using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowTreatmentDeviceType
    /// The type of a treatment device defines attributes and behavior associated with a particular class of treatment device occurrences.
    /// </summary>
    public class IfcFlowTreatmentDeviceType : IfcDistributionFlowElementType
    {
        #region Constructor
        /// <summary>
        /// Only calls the base constructor; the collection attributes' initial values come from
        /// there.
        /// </summary>
        public IfcFlowTreatmentDeviceType() : base() { }
        #endregion

        /// <summary>
        /// Writes the body without a leading instance label or a trailing semicolon.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // For this class the runtime name upper-cases to IFCFLOWTREATMENTDEVICETYPE.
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
            // This slot can never be "$" or "*" from this method. Its content comes entirely from
            // the collection's WriteToP21.
            HasPropertySets.WriteToP21(p21File);
       	    p21File.Write(",");
            // Like the slot before it, this slot is written unconditionally, so RepresentationMaps
            // must not be null.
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
            // ElementType is the final slot, after Tag; moving it would misplace both values for a
            // reader.
            if(ElementType != null)
    	    {
                if(ElementType.IsDerived)
                    p21File.Write("*");
                else
    		        ElementType.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
      	    // Example with only ApplicableOccurrence null and everything else unset:
      	    // IFCFLOWTREATMENTDEVICETYPE($,$,$,$,$,P,R,$,$), where P and R are what the two
      	    // collections write.
      	    p21File.Write(")");
        }
    }
}

/*
 * Converts a storage-device occurrence to one Part 21 entity record. It writes the runtime class
 * name in upper case, then a parenthesised list of eight attributes in fixed order. Each attribute
 * is "$" when null and "*" when derived. Otherwise it is the value written by the attribute
 * itself, or "#" plus the EIN for OwnerHistory, ObjectPlacement and Representation. Entity
 * references rely on the referenced instances having their EIN set before this method runs.
 */
using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowStorageDevice
    /// A distribution flow element that is used to hold a flow in a reservoir or a container.
    /// </summary>
    public class IfcFlowStorageDevice : IfcDistributionFlowElement
    {
        #region Constructor
        /// <summary>
        /// Calls only the base constructor; attributes are filled in afterwards through the
        /// inherited properties.
        /// </summary>
        public IfcFlowStorageDevice() : base() { }
        #endregion

        /// <summary>
        /// Writes only the entity body; no instance label precedes it and no semicolon follows it.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // For this class the runtime name upper-cases to IFCFLOWSTORAGEDEVICE.
    	    p21File.Write(this.GetType().Name.ToUpper());
      
     	    p21File.Write("(");
            // GlobalId is the first slot. "$" marks it unset, while "*" marks a value flagged as
            // derived, whose content is then not written.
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
            if(ObjectType != null)
    	    {
                if(ObjectType.IsDerived)
                    p21File.Write("*");
                else
    		        ObjectType.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(ObjectPlacement != null)
    	    {
                if (ObjectPlacement.IsDerived)
                    p21File.Write("*");
                else
                    p21File.Write("#" + ObjectPlacement.EIN.ToString());
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(Representation != null)
    	    {
                if (Representation.IsDerived)
                    p21File.Write("*");
                else
                    p21File.Write("#" + Representation.EIN.ToString());
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            // Tag is the eighth and last slot, so no comma follows it.
            if(Tag != null)
    	    {
                if(Tag.IsDerived)
                    p21File.Write("*");
                else
    		        Tag.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
      	    // Example with OwnerHistory EIN 7 and ObjectPlacement EIN 9:
      	    // IFCFLOWSTORAGEDEVICE($,#7,$,$,$,#9,$,$).
      	    p21File.Write(")");
        }
    }
}

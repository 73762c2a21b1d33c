using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowTreatmentDevice
    /// A flow element that is used to transform a provided flow upon its passage through the device. This transformation may result in a modification to the flow (air in -> air out, but cooled), a modification to its state (water in -> water out but now filtered), or even a complete transformation (liquid in -> gas out).
    /// </summary>
    public class IfcFlowTreatmentDevice : IfcDistributionFlowElement
    {
        #region Constructor
        public IfcFlowTreatmentDevice() : base() { }
        #endregion

        /// <summary>
        /// Writes one STEP record for this treatment device: the upper-cased class name and eight
        /// attributes in schema order inside parentheses.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // Because the name comes from GetType, a subclass that does not override this method
    	    // writes its own entity name.
    	    p21File.Write(this.GetType().Name.ToUpper());
      
     	    p21File.Write("(");
            // Absent attributes become "$" and derived ones "*", so every position is always
            // filled and the comma count stays fixed.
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
            // References are written as "#" plus the EIN of the target, for example "#15", and
            // need the target written under that label.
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
            // Tag is the last of the eight fields; reordering these blocks would misplace values
            // for readers.
            if(Tag != null)
    	    {
                if(Tag.IsDerived)
                    p21File.Write("*");
                else
    		        Tag.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
      	    // The terminating semicolon is left to the caller.
      	    p21File.Write(")");
        }
    }
}

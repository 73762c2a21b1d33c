/*
 * Writes a structural surface member with varying thickness as a single STEP Part 21 instance: the
 * upper-cased runtime type name, then eleven comma-separated attributes in parentheses. The first
 * nine are inherited. SubsequentThickness and VaryingThicknessLocation, declared here, fill the
 * last two slots. Scalar and link attributes go through the usual choice of $, *, # plus EIN, or
 * the value's own WriteToP21. The thickness list instead hands its whole slot to its own writer.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcStructuralSurfaceMemberVarying:IfcStructuralSurfaceMember
    {
        /// <summary>
        /// A list, not a single value. Its slot text comes entirely from the list's WriteToP21
        /// call.
        /// </summary>
        [Immediate]
        public List<IfcPositiveLengthMeasure> SubsequentThickness;
        /// <summary>
        /// A linked instance, written as # plus its EIN rather than by content.
        /// </summary>
        [Immediate]
        public IfcShapeAspect VaryingThicknessLocation;
        /// <summary>
        /// Both fields declared here start null, so VaryingThicknessLocation writes $ until it is
        /// assigned.
        /// </summary>
        public IfcStructuralSurfaceMemberVarying()
        :base()
        {
        }
        /// <summary>
        /// Output is positional and must keep this order of eleven slots. For example, with
        /// OwnerHistory at EIN 3, VaryingThicknessLocation at EIN 20 and every other scalar unset,
        /// the text reads IFCSTRUCTURALSURFACEMEMBERVARYING($,#3,$,$,$,$,$,$,$, then the list's own
        /// text, then ,#20).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {            
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
                    if(this.GlobalId==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.GlobalId.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.GlobalId.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.OwnerHistory==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.OwnerHistory.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // A reference slot: only # and the linked object's EIN are written. ObjectPlacement
             // and Representation below follow the same form.
             p21File.Write("#"+this.OwnerHistory.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Name==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Name.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.Name.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Description==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Description.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.Description.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ObjectType==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ObjectType.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ObjectType.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ObjectPlacement==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ObjectPlacement.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.ObjectPlacement.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Representation==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Representation.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.Representation.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.PredefinedType==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.PredefinedType.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               // PredefinedType and Thickness are values, so their own WriteToP21 produces the
               // slot text.
               this.PredefinedType.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Thickness==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Thickness.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.Thickness.WriteToP21(p21File);
            }
            }
        
        
            // This comma closes slot 9, so the list that follows takes slot 10.
            p21File.Write(",");
            // No $ or * branch surrounds this call. Whatever SubsequentThickness.WriteToP21 emits
            // fills the slot as it stands.
            this.SubsequentThickness.WriteToP21(p21File);
            p21File.Write(",");
                    if(this.VaryingThicknessLocation==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.VaryingThicknessLocation.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // VaryingThicknessLocation is written by reference, so the shape aspect must be
             // written elsewhere under this EIN.
             p21File.Write("#"+this.VaryingThicknessLocation.EIN);
            }
            }
        
        
            // Closes the eleventh slot. No instance label or terminator is added here.
            p21File.Write(")");
            
        }
    }
}

/*
 * Writes a linearly extruded surface as a single STEP Part 21 instance: the upper-cased runtime
 * type name, then four attributes in parentheses. It repeats the two inherited swept-surface slots
 * itself instead of calling the base writer. It then appends ExtrudedDirection as a # reference
 * and Depth as a self-printing value.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcSurfaceOfLinearExtrusion:IfcSweptSurface
    {
        /// <summary>
        /// ExtrudedDirection is written by reference in slot 3, and Depth is written by value in
        /// slot 4.
        /// </summary>
        [Immediate]
        public IfcDirection ExtrudedDirection;
        [Immediate]
        public IfcLengthMeasure Depth;
        public IfcSurfaceOfLinearExtrusion()
        :base()
        {
        }
        /// <summary>
        /// With SweptCurve at EIN 5, Position at EIN 6, ExtrudedDirection at EIN 8 and Depth unset,
        /// the output is IFCSURFACEOFLINEAREXTRUSION(#5,#6,#8,$).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {            
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
                    if(this.SweptCurve==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.SweptCurve.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.SweptCurve.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Position==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Position.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.Position.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ExtrudedDirection==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ExtrudedDirection.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.ExtrudedDirection.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Depth==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Depth.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               // Depth is a measure, so its own WriteToP21 decides how the number is printed.
               this.Depth.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(")");
            
        }
    }
}

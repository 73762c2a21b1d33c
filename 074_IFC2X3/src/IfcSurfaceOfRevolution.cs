/*
 * Writes a surface of revolution as a single STEP Part 21 instance: the upper-cased runtime type
 * name and three reference slots in parentheses. SweptCurve and Position are repeated here from
 * the base type, and the axis placement declared in this class follows them.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcSurfaceOfRevolution:IfcSweptSurface
    {
        [Immediate]
        public IfcAxis1Placement AxisPosition;
        public IfcSurfaceOfRevolution()
        :base()
        {
        }
        /// <summary>
        /// Every slot here is either $, * or # plus an EIN. For example, SweptCurve at EIN 12,
        /// Position unset and AxisPosition at EIN 15 give IFCSURFACEOFREVOLUTION(#12,$,#15).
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
            
                    if(this.AxisPosition==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.AxisPosition.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // The axis is written by reference, so its placement instance must be written under
             // this EIN.
             p21File.Write("#"+this.AxisPosition.EIN);
            }
            }
        
        
            p21File.Write(")");
            
        }
    }
}

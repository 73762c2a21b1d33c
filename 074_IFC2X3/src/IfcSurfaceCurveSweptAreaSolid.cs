/*
 * Writes a solid swept along a curve on a surface as a single STEP Part 21 instance: the
 * upper-cased runtime type name and six attributes in parentheses. SweptArea and Position are
 * inherited and come first. The four fields declared here follow in declaration order. Directrix
 * and ReferenceSurface are written as # references, while StartParam and EndParam print their own
 * values.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcSurfaceCurveSweptAreaSolid:IfcSweptAreaSolid
    {
        /// <summary>
        /// The curve to sweep along, written as a reference in slot 3.
        /// </summary>
        [Immediate]
        public IfcCurve Directrix;
        /// <summary>
        /// StartParam and EndParam are parameter values on the directrix. They print themselves in
        /// slots 4 and 5.
        /// </summary>
        [Immediate]
        public IfcParameterValue StartParam;
        [Immediate]
        public IfcParameterValue EndParam;
        [Immediate]
        public IfcSurface ReferenceSurface;
        public IfcSurfaceCurveSweptAreaSolid()
        :base()
        {
        }
        /// <summary>
        /// Six positional slots separated by five commas. With SweptArea at EIN 2, Directrix at EIN
        /// 7, ReferenceSurface at EIN 9 and the rest unset, the output is
        /// IFCSURFACECURVESWEPTAREASOLID(#2,$,#7,$,$,#9).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {            
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
                    if(this.SweptArea==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.SweptArea.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.SweptArea.EIN);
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
            
                    if(this.Directrix==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Directrix.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // Only the curve's EIN goes out, so that curve instance has to be written separately
             // under the same EIN.
             p21File.Write("#"+this.Directrix.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.StartParam==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.StartParam.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               // A value rather than a link, so its own WriteToP21 formats the number.
               this.StartParam.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.EndParam==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.EndParam.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.EndParam.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ReferenceSurface==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ReferenceSurface.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // The last of the three reference slots written by this method.
             p21File.Write("#"+this.ReferenceSurface.EIN);
            }
            }
        
        
            p21File.Write(")");
            
        }
    }
}

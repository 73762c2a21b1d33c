/*
 * Holds a composite curve as an ordered list of segments plus a SelfIntersect flag, and writes it
 * as a STEP Part 21 record: the class name, then both attributes in parentheses.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;
using System.IO;



namespace IFC2X3
{
public class IfcCompositeCurve : IfcBoundedCurve
{

    [ImmediateAttribute()]
    public List<IfcCompositeCurveSegment>  Segments;

    [ImmediateAttribute()]
    public LOGICAL  SelfIntersect;

    public IfcCompositeCurve()
    {
       
    } 

    public override void WriteToP21(StreamWriter p21File)
    {
        // Using the runtime type name lets subclasses reuse this layout under their own name.
        p21File.Write(this.GetType().Name.ToUpper());
        p21File.Write("(");
        this.Segments.WriteToP21(p21File);
        p21File.Write(",");
        if(SelfIntersect==null)
            p21File.Write("$");
        else if (SelfIntersect.IsDerived)
            p21File.Write ("*");
        else 
            SelfIntersect.WriteToP21(p21File);
        p21File.Write(")");
    }

}
}

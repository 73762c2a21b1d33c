/*
 * Serializes a sectioned spine as a three-value Part 21 record. The spine curve is written as a
 * #EIN reference, then the cross-section profiles and their placements follow as two lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcSectionedSpine : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public IfcCompositeCurve SpineCurve;

        [ImmediateAttribute]
        public List<IfcProfileDef> CrossSections;

        [ImmediateAttribute]
        public List<IfcAxis2Placement3D> CrossSectionPositions;

        public IfcSectionedSpine()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (SpineCurve == null)
                p21File.Write("$");
            else if (SpineCurve.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + SpineCurve.EIN);

            p21File.Write(",");
            // Both lists are written by the list extension without a $ or * check; profiles come
            // before positions.
            CrossSections.WriteToP21(p21File);
            p21File.Write(",");
            CrossSectionPositions.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}

/*
 * Writes the weld and bolt property chapters of a joint report and moves a form control onto a row
 * below another.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using JointDesignUtils;

namespace EC3JointDesign
{
    /// <summary>Report tables and page layout shared by the EC3 joint checks.</summary>
    public static class EC3Utils
    {
        /// <summary>
        /// Writes nothing, not even the chapter heading, when the list is empty; otherwise it
        /// writes one paragraph for each weld with its name and throat thickness.
        /// </summary>
        public static void addWeldsThickness(JointDesignReport report, UnitFormattableString format, List<WeldInfo> welds)
        {
            if (welds.Count == 0) return;
            report.AddChapter(Prompts.Instance["JCheck_WeldsThickness"]);
            foreach (WeldInfo w in welds)
                report.AddParagraph(format.Format("{0}: a = {1}", w.Name, w.Thickness));
        }

        /// <summary>
        /// The anchors flag selects the chapter title; each bolt entry gives its count, type,
        /// diameter, grade, assembly, hole value and stress area as one formatted paragraph.
        /// </summary>
        public static void addBoltProperties(JointDesignReport report, UnitFormattableString format, List<BoltInfo> bolts, bool anchors)
        {
            if (bolts.Count == 0) return;
            report.AddChapter(Prompts.Instance[anchors ? "JCheck_AnchorsProperties" : "JCheck_BoltsProperties"]);
            foreach (BoltInfo b in bolts)
                report.AddParagraph(format.Format("{0}: {1} x {2} d={3} {4} {5} hole tolerance={6} As={7}", b.Name, b.Number, b.BoltType, b.Diameter, b.Grade, b.Assembly, b.HoleDiameter, b.Area));
        }

        /// <summary>Places a control on the row below another, keeping its column.</summary>
        public static void moveControl<T>(Control above, ref T control)
        {
            ((Control)(object)control).Top = above.Bottom + 6;
        }
    }
}

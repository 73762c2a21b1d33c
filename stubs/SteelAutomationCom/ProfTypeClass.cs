// Stand-in for the steel automation COM library: a profile whose dimensions come from the host's Profiles table.
using System;
using System.Data;
using DSCODBCCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public class ProfTypeClass : IProfType
    {
        public string SectionClass { get; }
        public string SectionName { get; }
        public string Key { get; }
        public double Height { get; }
        public double Width { get; }
        public double Web { get; }
        public double Flange { get; }

        /// <summary>Reads the profile's row (class and name) from the Profiles table; an unknown profile throws.</summary>
        public ProfTypeClass(string sectionClass, string sectionName)
        {
            var t = HostDatabase.Query("SELECT Key, Height, Width, Web, Flange FROM Profiles WHERE SectionClass = $c AND SectionName = $n", ("$c", sectionClass), ("$n", sectionName));
            if (t.Rows.Count == 0) throw new ArgumentException($"Unknown profile {sectionClass} {sectionName}");
            DataRow r = t.Rows[0];
            (SectionClass, SectionName, Key) = (sectionClass, sectionName, Convert.ToString(r[0]));
            (Height, Width, Web, Flange) = (Convert.ToDouble(r[1]), Convert.ToDouble(r[2]), Convert.ToDouble(r[3]), Convert.ToDouble(r[4]));
        }

        public double getGeometricalData(eProfCommonData data) => data switch
        {
            eProfCommonData.kProfHeight => Height,
            eProfCommonData.kWidth => Width,
            eProfCommonData.kWeb => Web,
            eProfCommonData.kFlange => Flange,
            eProfCommonData.kFlangeWx1 => (Width - Web) / 2,
            _ => 0
        };

        /// <summary>The section box in profile coordinates (x across the width, y over the height), centred on the system line.</summary>
        public DSCGEOMCOMLib.Extents getGeomExtents()
        {
            var e = new DSCGEOMCOMLib.Extents();
            e.MinPoint.Create(-Width / 2, -Height / 2, 0);
            e.MaxPoint.Create(Width / 2, Height / 2, 0);
            return e;
        }

        public string getKey() => Key;
        public string getSectionName() => SectionName;

        public void getSectionClass(out string className, out string RTLName, out string TypeName)
        {
            className = SectionClass;
            RTLName = "";
            TypeName = SectionClass;
        }
    }
}

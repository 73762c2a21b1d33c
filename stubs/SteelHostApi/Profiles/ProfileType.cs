// Stand-in for the steel host's profile API: a section, its sizes read from its name ("RHS 100x50x4": height 100, width 50, wall 4; one size: round or square).
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.AdvanceSteel.Profiles
{
    public class ProfileType
    {
        private readonly ProfileDSTVValues m_values = new ProfileDSTVValues();
        private readonly System.Collections.Generic.Dictionary<eCommonData, double> m_data = new System.Collections.Generic.Dictionary<eCommonData, double>();

        /// <summary>The kinds of parametric sections.</summary>
        public enum eProfType
        {
            PT_UNKNOWN,
            PT_I,
            PT_U,
            PT_L,
            PT_T,
            PT_W,
            PT_O,
            PT_Q,
            PT_F
        }

        /// <summary>The dimensions every parametric section has.</summary>
        public enum eCommonData
        {
            PT_ALFA,
            PT_B,
            PT_B1,
            PT_B2,
            PT_H,
            PT_H1,
            PT_H2,
            PT_TF,
            PT_TW
        }

        /// <summary>A parametric section of a kind, its dimensions set one by one.</summary>
        protected ProfileType(eProfType type) : this("", "")
        {
            m_values.H = m_values.B = 0;
            Type = type;
        }

        public eProfType Type { get; }

        /// <summary>A common dimension: the one set, else the height and width read from the name (0 for the rest).</summary>
        public double GetGeometricalData(eCommonData data)
        {
            if (m_data.TryGetValue(data, out double value)) return value;
            return data == eCommonData.PT_H ? m_values.H : data == eCommonData.PT_B ? m_values.B : 0;
        }

        public void SetGeometricalData(eCommonData data, double value) => m_data[data] = value;

        public ProfileType(string sectionClass, string sectionName)
        {
            SectionClass = sectionClass ?? "";
            SectionName = sectionName ?? "";
            MatchCollection sizes = Regex.Matches(SectionName, @"\d+(\.\d+)?");
            double h = sizes.Count > 0 ? double.Parse(sizes[0].Value, CultureInfo.InvariantCulture) : 100;
            double b = sizes.Count > 1 ? double.Parse(sizes[1].Value, CultureInfo.InvariantCulture) : h;
            string kind = (SectionClass + " " + SectionName).ToUpperInvariant();
            m_values.DSTVType = kind.Contains("CHS") || kind.Contains("ROUND") || kind.StartsWith("RO") ? ProfileDSTVValues.eDSTVType.eProfileRO
                : kind.Contains("RHS") || kind.Contains("SHS") ? ProfileDSTVValues.eDSTVType.eProfileRR
                : kind.StartsWith("L") ? ProfileDSTVValues.eDSTVType.eProfileL
                : kind.StartsWith("U") || kind.StartsWith("C") ? ProfileDSTVValues.eDSTVType.eProfileU
                : kind.StartsWith("FL") || kind.StartsWith("PL") ? ProfileDSTVValues.eDSTVType.eProfileB
                : ProfileDSTVValues.eDSTVType.eProfileI;
            m_values.H = h;
            m_values.B = b;
            m_values.Thickness = sizes.Count > 2 ? double.Parse(sizes[2].Value, CultureInfo.InvariantCulture) : 0;
            m_values.W1 = m_values.DSTVType == ProfileDSTVValues.eDSTVType.eProfileL ? b / 2 : b / 4;
            m_values.W2 = b / 2;
            Type = m_values.DSTVType == ProfileDSTVValues.eDSTVType.eProfileI ? eProfType.PT_I
                : m_values.DSTVType == ProfileDSTVValues.eDSTVType.eProfileU ? eProfType.PT_U
                : m_values.DSTVType == ProfileDSTVValues.eDSTVType.eProfileL ? eProfType.PT_L
                : m_values.DSTVType == ProfileDSTVValues.eDSTVType.eProfileRO ? eProfType.PT_O
                : m_values.DSTVType == ProfileDSTVValues.eDSTVType.eProfileRR ? eProfType.PT_Q
                : eProfType.PT_F;
        }

        public string SectionClass { get; }
        public string SectionName { get; }

        public ProfileDSTVValues GetDSTVValues() => m_values;

        public string RunName => SectionName;

        /// <summary>The section's outer outline in its plane (x across, y up, centred): an I, a circle or a rectangle.</summary>
        public void GetOuterAugPolygons(bool reserved1, double tolerance, bool reserved2, out Geometry.Polyline3d[] polylines)
        {
            ProfileDSTVValues v = m_values;
            double h = v.H / 2, b = v.B / 2;
            if (v.DSTVType == ProfileDSTVValues.eDSTVType.eProfileI)
            {
                double w = v.TS / 2, f = v.TG;
                polylines = new[] { Outline(new[] { -b, -h, b, -h, b, -h + f, w, -h + f, w, h - f, b, h - f, b, h, -b, h, -b, h - f, -w, h - f, -w, -h + f, -b, -h + f }) };
            }
            else if (v.DSTVType == ProfileDSTVValues.eDSTVType.eProfileRO)
                polylines = new[] { Circle(h) };
            else
                polylines = new[] { Outline(new[] { -b, -h, b, -h, b, h, -b, h }) };
        }

        /// <summary>The holes of a hollow section (a wall thickness in its name); none for other sections.</summary>
        public void GetInnerAugPolygons(bool reserved1, double tolerance, bool reserved2, out Geometry.Polyline3d[] polylines)
        {
            ProfileDSTVValues v = m_values;
            double h = v.H / 2 - v.Thickness, b = v.B / 2 - v.Thickness;
            bool hollow = v.Thickness > 0 && h > 0 && b > 0;
            if (hollow && v.DSTVType == ProfileDSTVValues.eDSTVType.eProfileRO)
                polylines = new[] { Circle(h) };
            else if (hollow && v.DSTVType == ProfileDSTVValues.eDSTVType.eProfileRR)
                polylines = new[] { Outline(new[] { -b, -h, b, -h, b, h, -b, h }) };
            else
                polylines = new Geometry.Polyline3d[0];
        }

        /// <summary>The holes of each outer outline (one outline here).</summary>
        public void GetInnerAugPolygons(bool reserved1, double tolerance, bool reserved2, out Geometry.Polyline3d[][] polylines)
        {
            GetInnerAugPolygons(reserved1, tolerance, reserved2, out Geometry.Polyline3d[] inner);
            polylines = new[] { inner };
        }

        private static Geometry.Polyline3d Outline(double[] xy)
        {
            var poly = new Geometry.Polyline3d();
            for (int i = 0; i < xy.Length; i += 2) poly.Append(new Geometry.Point3d(xy[i], xy[i + 1], 0));
            poly.IsClosed = true;
            return poly;
        }

        private static Geometry.Polyline3d Circle(double radius)
        {
            var info = new Geometry.VertexInfo(radius, new Geometry.Point3d(), Geometry.Vector3d.kZAxis);
            var poly = new Geometry.Polyline3d(new[] { new Geometry.Point3d(radius, 0, 0) }, new[] { info }, true, false);
            return poly;
        }

        /// <summary>The section class and the section's name within it.</summary>
        public void GetSectionClass(out string sectionClass, out string sectionName)
        {
            sectionClass = SectionClass;
            sectionName = SectionName;
        }

        /// <summary>The profile's internal name: class and section joined by '#@'.</summary>
        public string InternalName => SectionClass + "#@" + SectionName;

        /// <summary>True for a profile defined by the drawing (from a family's section), not the profile database.</summary>
        public bool IsDynamic { get; set; }

        /// <summary>Writes the profile's class and section name.</summary>
        public void SaveTo(System.IO.MemoryStream ms)
        {
            var w = new System.IO.BinaryWriter(ms, System.Text.Encoding.Unicode, true);
            w.Write(SectionClass);
            w.Write(SectionName);
            w.Write(IsDynamic);
        }

        /// <summary>Reads a profile written by SaveTo; read is the number of bytes taken.</summary>
        public static ProfileType LoadFrom(System.IO.MemoryStream ms, out int read)
        {
            long start = ms.Position;
            var r = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode, true);
            var profile = new ProfileType(r.ReadString(), r.ReadString()) { IsDynamic = r.ReadBoolean() };
            read = (int)(ms.Position - start);
            return profile;
        }

        public void Dispose()
        {
        }
    }
}

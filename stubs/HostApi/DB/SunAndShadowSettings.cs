// Stand-in for the CAD host's data-model API: SunAndShadowSettings, the sun position or sun study of a view.
using System;

namespace Autodesk.Revit.DB
{
    public class SunAndShadowSettings : Element
    {
        public SunAndShadowType SunAndShadowType { get; set; } = SunAndShadowType.StillImage;
        /// <summary>
        /// Any altitude is stored here, unlike Revit, which throws for a value outside zero to a
        /// right angle.
        /// </summary>
        public double Altitude { get; set; } = System.Math.PI / 4;
        public double Azimuth { get; set; } = System.Math.PI * 5 / 4;
        public bool RelativeToView { get; set; }
        public string ProjectLocationName { get; set; } = "";
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double TimeZone { get; set; }
        public bool UsesDST { get; set; }
        public DateTime ActiveFrameTime { get; set; } = new DateTime(2026, 6, 21, 12, 0, 0, DateTimeKind.Utc);
        public DateTime StartDateAndTime { get; set; } = new DateTime(2026, 6, 21, 8, 0, 0, DateTimeKind.Utc);
        public DateTime EndDateAndTime { get; set; } = new DateTime(2026, 6, 21, 18, 0, 0, DateTimeKind.Utc);
        public bool UsesGroundPlane { get; set; }
        public double GroundPlaneHeight { get; set; }
        public int NumberOfFrames { get; set; } = 1;
        public SunStudyTimeInterval TimeInterval { get; set; } = SunStudyTimeInterval.Hour;
    }
}

/*
 * Holds the settings for an inflate step: a tolerance taken from the active Revit application, a
 * fixed epsilon of 0.01, a flag to ignore the tolerance, and the inflate type, which defaults to
 * all sides.
 */
using System;
using System.Runtime;

using Autodesk.Revit.DB;


using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

using Color = Autodesk.Revit.DB.Color;

using ProtoGeometry = Autodesk.DesignScript.Geometry;
using Revit.GeometryConversion;

using AnalyticalAutomation.Utilities;


namespace AnalyticalAutomation.Utilities
{
    class InflateOptions
    {
        /// <summary>
        /// Ten times the application's short-curve tolerance, read through RevitShared.Document
        /// each time an instance is built, so a document must be open by then.
        /// </summary>
        public double DefaultTolerance { get; } = RevitShared.Document.Application.ShortCurveTolerance * 10;

        public double Epsilon { get; } = 0.01;
        public InflateOptions(InflateType type = InflateType.AllSides) 
        { 
            Type = type;
        }

        public InflateOptions(InflateOptions other) 
        { 
            // The copy keeps the tolerance, IgnoreTol and Type.
            DefaultTolerance = other.DefaultTolerance;
            IgnoreTol = other.IgnoreTol;
            Type = other.Type;
        }
        public bool IgnoreTol { get; set; } = false;
        public InflateType Type { get; set; }
    }
}

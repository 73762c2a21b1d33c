// Stand-in for the CAD platform's data-model API: conversion factors between drawing units.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public static class UnitsConverter
    {
        private static readonly Dictionary<UnitsValue, double> s_mm = new Dictionary<UnitsValue, double>
        {
            { UnitsValue.Undefined, 1 }, { UnitsValue.Inches, 25.4 }, { UnitsValue.Feet, 304.8 },
            { UnitsValue.Millimeters, 1 }, { UnitsValue.Centimeters, 10 }, { UnitsValue.Meters, 1000 }
        };

        /// <summary>The factor that turns a length in the first unit into the second.</summary>
        public static double GetConversionFactor(UnitsValue from, UnitsValue to) => s_mm[from] / s_mm[to];
    }
}

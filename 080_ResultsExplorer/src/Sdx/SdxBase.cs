/*
 * Builds a results header's table of measures and their display units, and defines the shared base
 * of its items plus a local coordinate frame. One header routine turns a list of document
 * measurements into measure codes in bands starting at 4000, 5000, 6000 and 7000 by result type.
 * It takes unit labels and factors from the document's unit settings and folds result extremes
 * into each measure's minimum and maximum. The other routine does the same for codes below 4000
 * from the static SdxData.Units table. Every item takes its guid from its parent, or from
 * SdxData's current guid when it has none, and its version follows from that guid.
 */
using Autodesk.Revit.DB.ResultsBuilder;
using System;
using System.Collections.Generic;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        /// <summary>
        /// Adds one measure entry per document measurement, then widens each measure's min and max
        /// from the load-case extremes of results whose code lies in the band of resultsType. The
        /// index counts across all measurements, so a Surface measurement at position 2 gets 5002
        /// whatever types came before it. Returns true in every path, since exceptions inside the
        /// extremes loop are caught.
        /// </summary>
        protected bool SetHeaderMeasures(Autodesk.Revit.DB.Document doc, IList<Autodesk.Revit.DB.ResultsBuilder.MeasurementDescription> measurements, Autodesk.Revit.DB.ResultsBuilder.MeasurementResultType resultsType)
        {
            int measurementIndex = 0;
            foreach (Autodesk.Revit.DB.ResultsBuilder.MeasurementDescription measurement in measurements)
            {
                SdxMeasureUnits sdxMeasureUnits = SdxMeasureUnits.Create(Measure);
                // Bands are Vector 4000, Surface 5000, BoundingBox 6000 and Linear 7000, and any
                // other result type falls back to the Vector band. Example: the fourth measurement
                // (index 3), of Linear type, becomes 7003.
                if (measurement.ResultType == MeasurementResultType.Vector)
                {
                    sdxMeasureUnits.Measure = 4000 + measurementIndex;
                }
                else if (measurement.ResultType == MeasurementResultType.Surface)
                {
                    sdxMeasureUnits.Measure = 5000 + measurementIndex;
                }
                else if (measurement.ResultType == MeasurementResultType.BoundingBox)
                {
                    sdxMeasureUnits.Measure = 6000 + measurementIndex;
                }
                else if (measurement.ResultType == MeasurementResultType.Linear)
                {
                    sdxMeasureUnits.Measure = 7000 + measurementIndex;
                }
                else
                {
                    sdxMeasureUnits.Measure = 4000 + measurementIndex;
                }

                sdxMeasureUnits.MeasureUnitType = measurement.UnitType;
                sdxMeasureUnits.DisplayUnitType = measurement.DisplayUnitType;

                // The unit label comes from the document's format options for the measurement's
                // spec; when no symbol type is set the name stays "?".
                Autodesk.Revit.DB.FormatOptions formatOptions = doc.GetUnits().GetFormatOptions(measurement.UnitType);
                string mu_symbol = "?";

                if (formatOptions.GetSymbolTypeId() != null)
                {
                    mu_symbol = Autodesk.Revit.DB.LabelUtils.GetLabelForSymbol(formatOptions.GetSymbolTypeId());
                }

                double from = Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(1, measurement.DisplayUnitType);
                double to = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(1, measurement.DisplayUnitType);
                SdxUnitInfo item = SdxUnitInfo.Create(sdxMeasureUnits);
                item.Name = mu_symbol;

                double multiplier = to / from;
                if (measurement.UnitType == Autodesk.Revit.DB.SpecTypeId.Length)
                {
                    multiplier = Autodesk.Revit.DB.UnitUtils.Convert(1, Autodesk.Revit.DB.UnitTypeId.Meters, measurement.DisplayUnitType);
                }
                else
                {
                    multiplier = 1;
                }

                // The multiplier is the size of one internal Revit unit in the display unit; for a
                // length shown in meters, one internal foot gives 0.3048.
                item.Multiplier = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(1, measurement.DisplayUnitType);
                sdxMeasureUnits.Add(item);
                Measure.Add(sdxMeasureUnits);
                // Incremented for every measurement rather than per type, so codes within one band
                // can have gaps.
                measurementIndex++;
            }

            // Results are matched to measures by their MeasureType code; results whose code is
            // outside the band chosen by resultsType leave every measure unchanged.
            foreach (KeyValuePair<int, SdxResultInfo> item in Result)
            {
                // The catch covers the whole extremes loop of one result, so any exception drops
                // that result's remaining extremes and the loop moves on to the next result.
                try
                {
                    foreach (SdxExtreme value in item.Value.LoadCaseExtremes.Values)
                    {
                        // Infinite maxima are not folded in, but the minimum of the same extreme
                        // is still checked below.
                        if (!double.IsInfinity(value.Max))
                        {
                            if (resultsType == MeasurementResultType.Vector)
                            {
                                if (item.Value.MeasureType >= 4000 && item.Value.MeasureType < 5000)
                                {
                                    Measure[item.Value.MeasureType].MaxValue = Math.Max(Measure[item.Value.MeasureType].MaxValue, value.Max);
                                }
                            }
                            else if (resultsType == MeasurementResultType.Surface)
                            {
                                if (item.Value.MeasureType >= 5000 && item.Value.MeasureType < 6000)
                                {
                                    Measure[item.Value.MeasureType].MaxValue = Math.Max(Measure[item.Value.MeasureType].MaxValue, value.Max);
                                }
                            }
                            else if (resultsType == MeasurementResultType.BoundingBox)
                            {
                                if (item.Value.MeasureType >= 6000 && item.Value.MeasureType < 7000)
                                {
                                    Measure[item.Value.MeasureType].MaxValue = Math.Max(Measure[item.Value.MeasureType].MaxValue, value.Max);
                                }
                            }
                            else if (resultsType == MeasurementResultType.Linear)
                            {
                                // The Linear band has no upper bound, so any code at 7000 or above
                                // counts.
                                if (item.Value.MeasureType >= 7000)
                                {
                                    Measure[item.Value.MeasureType].MaxValue = Math.Max(Measure[item.Value.MeasureType].MaxValue, value.Max);
                                }
                            }
                        }

                        // This only ends the current extreme; the loop goes on with the next one.
                        if (double.IsInfinity(value.MinValue))
                        {
                            continue;
                        }

                        if (resultsType == MeasurementResultType.Vector)
                        {
                            if (item.Value.MeasureType >= 4000 && item.Value.MeasureType < 5000)
                            {
                                Measure[item.Value.MeasureType].MinValue = Math.Min(Measure[item.Value.MeasureType].MinValue, value.MinValue);
                            }
                        }
                        else if (resultsType == MeasurementResultType.Surface)
                        {
                            if (item.Value.MeasureType >= 5000 && item.Value.MeasureType < 6000)
                            {
                                Measure[item.Value.MeasureType].MinValue = Math.Min(Measure[item.Value.MeasureType].MinValue, value.MinValue);
                            }
                        }
                        else if (resultsType == MeasurementResultType.BoundingBox)
                        {
                            if (item.Value.MeasureType >= 6000 && item.Value.MeasureType < 7000)
                            {
                                Measure[item.Value.MeasureType].MinValue = Math.Min(Measure[item.Value.MeasureType].MinValue, value.MinValue);
                            }
                        }
                        else if (resultsType == MeasurementResultType.Linear && item.Value.MeasureType >= 7000)
                        {
                            Measure[item.Value.MeasureType].MinValue = Math.Min(Measure[item.Value.MeasureType].MinValue, value.MinValue);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Builds measure entries for the fixed codes below 4000 from the SdxData.Units table, one
        /// unit entry per unit name with its stored multiplier. It then folds result extremes into
        /// those measures' min and max. Nothing is caught here, so an exception leaves the method;
        /// it returns true when it completes.
        /// </summary>
        protected bool SetHeaderMeasures()
        {
            foreach (int key in SdxData.Units.Keys)
            {
                // Codes of 4000 and above come from document measurements in the other routine and
                // are not built here.
                if (key >= 4000)
                {
                    continue;
                }

                SdxMeasureUnits sdxMeasureUnits = SdxMeasureUnits.Create(Measure);
                sdxMeasureUnits.Measure = key;
                foreach (string unitName in SdxData.Units[key].Keys)
                {
                    SdxUnitInfo item = SdxUnitInfo.Create(sdxMeasureUnits);
                    item.Name = unitName;
                    item.Multiplier = SdxData.Units[key][unitName];
                    sdxMeasureUnits.Add(item);
                }

                Measure.Add(sdxMeasureUnits);
            }

            foreach (KeyValuePair<int, SdxResultInfo> resultEntry in Result)
            {
                foreach (SdxExtreme value in resultEntry.Value.LoadCaseExtremes.Values)
                {
                    if (!double.IsInfinity(value.Max))
                    {
                        // Only results with fixed codes are folded in, so each range of codes is
                        // updated by just one of the two routines.
                        if (resultEntry.Value.MeasureType < 4000)
                        {
                            Measure[resultEntry.Value.MeasureType].MaxValue = Math.Max(Measure[resultEntry.Value.MeasureType].MaxValue, value.Max);
                        }
                    }

                    if (!double.IsInfinity(value.MinValue) && resultEntry.Value.MeasureType < 4000)
                    {
                        Measure[resultEntry.Value.MeasureType].MinValue = Math.Min(Measure[resultEntry.Value.MeasureType].MinValue, value.MinValue);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Orders tree groups by their Group value through its CompareTo; a null x throws.
        /// </summary>
        private class SdxTreeGroupComparer : IComparer<SdxTreeGroup>
        {
            public int Compare(SdxTreeGroup x, SdxTreeGroup y)
            {
                return x.Group.CompareTo(y.Group);
            }
        }
    }

    /// <summary>
    /// Common base for the items: holds the node name, the guid shared along the parent chain and
    /// the version looked up for that guid, plus invariant-culture parse and format helpers.
    /// Subclasses decide validity through IsValid.
    /// </summary>
    public abstract class SdxItem
    {
        private string mainNodeName = string.Empty;

        /// <summary>
        /// Overwritten in every constructor through SetGuid by whatever SdxData.GetVersion returns
        /// for the guid.
        /// </summary>
        private int version = -1;

        private string guid = string.Empty;

        protected internal SdxItem()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// A child takes its parent's guid, so a whole tree shares one; a root takes SdxData's
        /// current guid. Either way SetGuid also refreshes version.
        /// </summary>
        protected internal SdxItem(SdxItem parent, string nodeName)
        {
            if (parent != null)
            {
                SetGuid(parent.GetGuid());
            }
            else
            {
                SetGuid(SdxData.GetCurrentGuid());
            }

            mainNodeName = nodeName;
        }

        public abstract bool IsValid();

        public void SetMainNodeName(string nodeName)
        {
            mainNodeName = nodeName;
        }

        public string GetMainNodeName()
        {
            return mainNodeName;
        }

        public int GetVersion()
        {
            return version;
        }

        public string GetGuid()
        {
            return guid;
        }

        /// <summary>
        /// Keeps guid and version paired: changing the guid always rereads the version from
        /// SdxData.
        /// </summary>
        protected void SetGuid(string guid)
        {
            this.guid = guid;
            version = SdxData.GetVersion(this.guid);
        }

        /// <summary>
        /// Returns the member from a lambda such as x =&gt; x.Name. A body that is not a plain
        /// member access, like a method call or the conversion added when U is object and the
        /// member is a value type, throws ArgumentException.
        /// </summary>
        protected static System.Reflection.MemberInfo GetMemberInfo<T, U>(System.Linq.Expressions.Expression<Func<T, U>> expression)
        {
            if (expression.Body is System.Linq.Expressions.MemberExpression memberExpression)
            {
                return memberExpression.Member;
            }

            throw new ArgumentException("Expression is not a member access", "expression");
        }

        /// <summary>
        /// Parses with the invariant culture, so text written by GetString reads back on any
        /// locale; malformed text throws FormatException.
        /// </summary>
        protected int GetInteger(string value)
        {
            return int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With the invariant culture "1.5" is one and a half, even where the comma is the decimal
        /// separator.
        /// </summary>
        protected double GetDouble(string value)
        {
            return double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        protected string GetString(double value)
        {
            // Invariant output for infinities is "Infinity" and "-Infinity", the exact strings
            // IsInfinity checks for.
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        protected string GetString(int value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Exact, case-sensitive match, so "infinity" or "+Infinity" is not recognised.
        /// </summary>
        protected bool IsInfinity(string value)
        {
            return value.Equals("Infinity") || value.Equals("-Infinity");
        }
    }

    /// <summary>
    /// Local coordinate system made of an origin and three basis vectors, each under its own node
    /// name: org, ax, ay and az.
    /// </summary>
    public class SdxLcs : SdxItem
    {
        public SdxLcs()
            : this(null, "lcs")
        {
        }

        /// <summary>
        /// Builds the four points right away, with the outer parent as their parent, so a frame
        /// from Create passes IsValid before any values are set.
        /// </summary>
        private SdxLcs(SdxItem parent, string nodeName)
            : base(parent, nodeName)
        {
            Origin = new SdxXyz(parent, "org");
            BasisX = new SdxXyz(parent, "ax");
            BasisY = new SdxXyz(parent, "ay");
            BasisZ = new SdxXyz(parent, "az");
        }

        public SdxXyz Origin
        {
            get;
            set;
        }

        public SdxXyz BasisX
        {
            get;
            set;
        }

        public SdxXyz BasisY
        {
            get;
            set;
        }

        public SdxXyz BasisZ
        {
            get;
            set;
        }

        public static SdxLcs Global()
        {
            return Global(null);
        }

        /// <summary>
        /// Builds the identity frame: origin at zero and basis vectors along X, Y and Z. The points
        /// from the constructor are replaced by new ones whose parent is the frame itself.
        /// </summary>
        public static SdxLcs Global(SdxItem parent)
        {
            SdxLcs sdxLcs = new SdxLcs(parent, "lcs");
            sdxLcs.Origin = new SdxXyz(sdxLcs, "org");
            sdxLcs.Origin.Set(0.0, 0.0, 0.0);
            sdxLcs.BasisX = new SdxXyz(sdxLcs, "ax");
            sdxLcs.BasisX.Set(1.0, 0.0, 0.0);
            sdxLcs.BasisY = new SdxXyz(sdxLcs, "ay");
            sdxLcs.BasisY.Set(0.0, 1.0, 0.0);
            sdxLcs.BasisZ = new SdxXyz(sdxLcs, "az");
            sdxLcs.BasisZ.Set(0.0, 0.0, 1.0);
            return sdxLcs;
        }

        /// <summary>
        /// Unlike Global, this leaves the points as the constructor made them and sets no
        /// coordinates.
        /// </summary>
        public static SdxLcs Create(SdxItem parent)
        {
            return new SdxLcs(parent, "lcs");
        }

        /// <summary>
        /// Checks only that all four parts exist, not their values or whether the basis is
        /// orthonormal.
        /// </summary>
        public override bool IsValid()
        {
            return BasisX != null && BasisY != null && BasisZ != null && Origin != null;
        }
    }
}

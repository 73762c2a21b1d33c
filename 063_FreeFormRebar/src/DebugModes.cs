/*
 * Reads optional overrides for rebar-generation switches and tolerances from a text file named
 * FreeFormDebugIni.txt in the calling assembly's folder. Boolean getters pass a key to isEnabled,
 * and numeric getters pass a key to LoadValue, falling back to a DoubleUtils value when nothing is
 * found. Both readers reopen and scan the whole file on every call, so edits take effect on the
 * next query. Any exception while reading is swallowed and treated as no override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

using GuidVec = System.Collections.Generic.List<System.Guid>;
using ElementIdVec = System.Collections.Generic.List<Autodesk.Revit.DB.ElementId>;

using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    public class DebugModes
    {
        /// <summary>
        /// Switches that use isEnabled's default argument stay on unless a line naming the key also
        /// contains the character 0.
        /// </summary>
        public static bool isTrimExtendEnabled()
        {
            return isEnabled("TrimExtend");
        }
        public static bool isSolidIntersectionEnabled()
        {
            return isEnabled("SolidIntersection");
        }
        public static bool isTriangulationEnabled()
        {
            return isEnabled("Triangulation");
        }
        public static bool isOffsetEnabled()
        {
            return isEnabled("OffsetIntersection");
        }
        /// <summary>
        /// This switch passes true, so it is off by default: the first line naming the key that
        /// holds a 0 or a 1 decides it, a 0 turning it off and otherwise a 1 turning it on.
        /// </summary>
        public static bool shouldCloseLoops()
        {
            return isEnabled("ShouldCloseLoops", true);
        }
        public static bool showRebars()
        {
            return isEnabled("showRebars");
        }

        public static double GetSameStartEndPointIsolineTolerance()
        {
            double customValue;
            if (LoadValue("SameStartEndPointIsolineTolerance", out customValue))
                return customValue;
            else
                return DoubleUtils.GetSameStartEndPointIsolineTolerance();
        }

        /// <summary>
        /// The file value is read as degrees and returned as its cosine, e.g. 60 gives 0.5. The
        /// fallback value is returned unchanged.
        /// </summary>
        public static double GetConvexFacesTolerance()
        {
            double customValue;
            if (LoadValue("ConvexFacesTolerance", out customValue))
                return Math.Cos(customValue * Math.PI / 180);
            else
                return DoubleUtils.Cos40Degree();
        }

        public static double GetCoplanarityTolerance()
        {
            double customValue;
            if (LoadValue("CoplanarityTolerance", out customValue))
                return Math.Cos(customValue * Math.PI / 180);
            else
                return DoubleUtils.Cos40Degree();
        }

        public static double GetSamplePointsTolerance()
        {
            double customValue;
            if (LoadValue("SamplePointsTolerance", out customValue))
                return customValue;
            else
                return DoubleUtils.GetSamplePointsTolerance();
        }
        
        public static bool TesselateSamplePoints()
        {
            return isEnabled("TesselateSamplePoints");
        }

        /// <summary>
        /// The parsed double is truncated toward zero, so a file value of 7.9 yields 7 isolines.
        /// </summary>
        public static int GetIsolineNumber()
        {
            string LoadValueString = "Isolines";
            double customValue;
            if (LoadValue(LoadValueString, out customValue))
                return (int)customValue;
            else
                return DoubleUtils.GetNumberOfIsolines();
        }

        public static double GetToleranceBetweenTangentFaces()
        {
            string LoadValueString = "TangentFacesAngle";
            double customValue;
            if (LoadValue(LoadValueString, out customValue))
                return customValue;
            else
                return DoubleUtils.GetToleranceBetweenTangentFaces(); 
        }

        public static double GetHookPlaneNormalTolerance()
        {
            string LoadValueString = "HookPlaneNormalTolerance";
            double customValue;
            if (LoadValue(LoadValueString, out customValue))
                return customValue;
            else
                return DoubleUtils.GetToleranceBetweenHookPlaneNormals();
        }

        public static double GetExtendAngleTolerance()
        {
            string LoadValueString = "ExtendAngleTol";
            double customValue;
            if (LoadValue(LoadValueString, out customValue))
                return customValue;
            else
                return DoubleUtils.GetExtendAngleLimit();
        }

        /// <summary>
        /// Returns true at the first line containing str, ignoring case, even if the number does
        /// not parse, in which case value stays 0. Returns false when the file is missing, no line
        /// matches, or reading throws.
        /// </summary>
        public static bool LoadValue(string str, out double value)
        {
            value = 0;
            try
            {
                //read text file
                string dir2 = Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);
                string path2 = dir2 + "\\FreeFormDebugIni.txt";
                if (!File.Exists(path2)) return false;
                string[] lines = File.ReadAllLines(path2);
                foreach (string line in lines)
                {
                    if (line.ToLower().Contains(str.ToLower()))
                    {
                        // The first str.Length characters are dropped, so the number must follow a
                        // key that starts the line; for example, "Isolines 12" leaves "12" after
                        // trimming.
                        double.TryParse(line.Substring(str.Length).Trim(), out value);
                        return true;
                    }
                }

            }
            catch
            {
                return false;
            } 
            return false;
        }

        /// <summary>
        /// Falls back to true, or to false when onlyIfIsFoundInFile is set, if the file is missing,
        /// no line decides, or reading throws.
        /// </summary>
        public static bool isEnabled(string str, bool onlyIfIsFoundInFile = false)
        {
            try
            {
                //read text file
                string dir2 = Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);
                string path2 = dir2 + "\\FreeFormDebugIni.txt";
                bool bFileExists = File.Exists(path2);
                if (!bFileExists)
                {
                    if (onlyIfIsFoundInFile)
                        return false;
                    else
                        return true;
                }
                //if file exists, read all lines

                string[] lines = File.ReadAllLines(path2);
                foreach (string line in lines)
                {
                    if (line.ToLower().Contains(str.ToLower()))
                    {
                        // A 0 anywhere on a matching line disables the switch, so "TrimExtend 10"
                        // also reads as off. Lines are checked in file order.
                        if (line.ToLower().Contains("0")) return false;
                        if (onlyIfIsFoundInFile && line.ToLower().Contains("1")) return true;
                    }
                }
            }
            catch{}
            if (onlyIfIsFoundInFile)
                return false;
            else
                return true;
        }
    }
}

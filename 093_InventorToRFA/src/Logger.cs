/*
 * Appends indented text lines to a log file named by the LOG_RFA_FILE environment variable, and
 * does nothing when that file is not configured. A shared indent string, changed by AddIndent,
 * prefixes every line, so callers nest output by adding and later removing spaces. Overloads
 * format exceptions, number formats, Revit transforms and planes through the same Log(string), and
 * CopyFile places a file beside the log.
 */
namespace InventorToRFA
{
    using System;
    using System.Globalization;
    using System.IO;
    using Autodesk.Revit.DB;

    internal static class Logger
    {
        private static string m_logFile;
        private static string m_indentString;

        /// <summary>
        /// Logging turns on only when the variable names a path whose directory part is non-empty
        /// and already exists. A bare file name such as run.log leaves logging off, because its
        /// directory part is empty.
        /// </summary>
        static Logger()
        {
            m_indentString = string.Empty;
            string logFile = System.Environment.GetEnvironmentVariable("LOG_RFA_FILE");
            if (! string.IsNullOrWhiteSpace(logFile))
            {
                string dir = Path.GetDirectoryName(logFile);
                if (! string.IsNullOrWhiteSpace(dir) && Directory.Exists(dir))
                {
                    m_logFile = logFile;
                }
            }
        }

        /// <summary>
        /// Positive values lengthen the indent, negative ones shorten it but never below zero, and
        /// zero leaves it unchanged. From 4 spaces, AddIndent(-6) gives an empty indent.
        /// </summary>
        public static void AddIndent(int spaces)
        {
            int currentNumberOfSpaces = m_indentString.Length;
            if (spaces > 0)
            {
                m_indentString = new string(' ', currentNumberOfSpaces + spaces);
            }
            else if (spaces < 0)
            {
                spaces = - spaces;
                if (currentNumberOfSpaces > spaces)
                {
                    m_indentString = new string(' ', currentNumberOfSpaces - spaces);
                }
                else
                {
                    m_indentString = string.Empty;
                }
            }
        }

        /// <summary>
        /// Each call opens the file and appends to it anew. Write failures are swallowed, so a
        /// failed write never reaches the caller.
        /// </summary>
        public static void Log(string s)
        {
            if (m_logFile != null)
            {
                try {
                    File.AppendAllText(m_logFile, m_indentString + s + System.Environment.NewLine);
                } catch {}
            }
        }

        /// <summary>
        /// Copies the file into the log's directory under its own name, overwriting any file of the
        /// same name there, then logs the source and destination. A failure is logged instead of
        /// thrown.
        /// </summary>
        public static void CopyFile(string file)
        {
            if (m_logFile != null && File.Exists(file))
            {
                try
                {
                    string fileName = Path.GetFileName(file);
                    string path = Path.GetDirectoryName(m_logFile);
                    string dest = Path.Combine(path, fileName);
                    File.Copy(file, dest, true);
                    Log(file + " => " + dest);
                }
                catch {
                    Log("Error copying file " + file);
                }
            }
        }

        /// <summary>
        /// Records only the exception's type name and message, without the stack trace or inner
        /// exceptions.
        /// </summary>
        public static void Log(Exception e)
        {
            Log("EXCEPTION " + e.GetType().Name + " : " + e.Message);
        }

        internal static void Log(NumberFormatInfo nfi)
        {
            Log("NFI: ");
            Log("   Currency decimal digits: " + nfi.CurrencyDecimalDigits);
            Log("   Currency decimal separator: " + nfi.CurrencyDecimalSeparator);
            Log("   Currency group separator: " + nfi.CurrencyGroupSeparator);
            // Logs how many group sizes are defined, not the sizes themselves.
            Log("   Currency groups: " + nfi.CurrencyGroupSizes.Length);
            Log("   Currency negative pattern: " + nfi.CurrencyNegativePattern);
            Log("   Currency positive pattern: " + nfi.CurrencyPositivePattern);
            Log("   Currency symbol: " + nfi.CurrencySymbol);
            Log("   Currency digit substitution: " + nfi.DigitSubstitution);
            Log("   Currency negative sign: " + nfi.NegativeSign);
            Log("   Number decimal digits: " + nfi.NumberDecimalDigits);
            Log("   Number decimal separator: " + nfi.NumberDecimalSeparator);
            Log("   Number group separator: " + nfi.NumberGroupSeparator);
            Log("   Number groups: " + nfi.NumberGroupSizes.Length);
            Log("   Number negative pattern: " + nfi.NumberNegativePattern);
            Log("   Number positive sign: " + nfi.PositiveSign);
        }

        internal static void Log(Transform m)
        {
            Log($"BasisX: [{m.BasisX.X}, {m.BasisX.Y}, {m.BasisX.Z}]");
            Log($"BasisY: [{m.BasisY.X}, {m.BasisY.Y}, {m.BasisY.Z}]");
            Log($"BasisZ: [{m.BasisZ.X}, {m.BasisZ.Y}, {m.BasisZ.Z}]");
            Log($"Origin: [{m.Origin.X}, {m.Origin.Y}, {m.Origin.Z}]");
        }

        internal static void Log(Plane plane)
        {
            Log($"Normal: [{plane.Normal.X}, {plane.Normal.Y}, {plane.Normal.Z}]");
            Log($"Origin: [{plane.Origin.X}, {plane.Origin.Y}, {plane.Origin.Z}]");
        }
    }
}

/*
 * Keeps a joint check's report as a flat list of levelled lines plus separate descriptions, then
 * writes that list to a file as a conclusion, a short text, HTML or RTF. Callers add load cases,
 * chapters, sections and inequalities in reading order. Only inequality lines carry a failure
 * flag, so the failure count and the verdict come from them unless Passed has been set. Every
 * generator reads the same list, so all lines must be added before any Generate call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace JointDesignUtils
{
    /// <summary>
    /// The report of a joint check: a title, the load cases with their chapters, sections and
    /// paragraphs, and each design inequality with its result. It is written as a conclusion or a
    /// short text, and as a detailed HTML or RTF document.
    /// </summary>
    public class JointDesignReport
    {
        private class Line
        {
            /// <summary>
            /// The level decides the layout of every output: the conclusion groups by levels 0 and
            /// 1, and the detailed forms print levels below 4 as headings.
            /// </summary>
            public int Level;      // 0 load case, 1 chapter, 2 section, 3 subsection, 4 paragraph, 5 inequality
            public string Text;
            public bool Failed;
        }

        private readonly List<Line> m_lines = new List<Line>();
        /// <summary>
        /// Descriptions are kept apart from the lines and appear, before them, only in the two
        /// detailed reports.
        /// </summary>
        private readonly List<string> m_descriptions = new List<string>();
        private readonly UnitFormattableString m_format;

        public JointDesignReport(UnitsManager unitsManager)
        {
            m_format = new UnitFormattableString(unitsManager);
        }

        public string Name { get; set; }
        public string SubTitle { get; set; }
        public AstDocReport.eDisplayOptions DisplayFormula { get; private set; }
        public bool SupportMathMl { get; private set; }
        public bool SupportGreekLetters { get; private set; }

        /// <summary>The joint's overall result, set when the conclusion is added.</summary>
        public bool? Passed { get; set; }

        public int FailedChecks { get { return m_lines.Count(l => l.Failed); } }

        public void AddDescription(string text) { m_descriptions.Add(text); }
        public void AddLoadCase(string text) { Add(0, text); }
        public void AddChapter(string text) { Add(1, text); }
        public void AddSection(string text) { Add(2, text); }
        public void AddSubSection(string text) { Add(3, text); }
        public void AddParagraph(string text) { Add(4, text); }

        /// <summary>Records the check |effect| ≤ resistance and returns its result.</summary>
        public CheckState Inequality(string name, double effect, double resistance)
        {
            // The sign of the effect is dropped, so an effect of -12 against a resistance of 10
            // fails just as +12 would.
            bool ok = Math.Abs(effect) <= resistance;
            // Numbers print to at most three decimals, so an effect of 12.3456 against 10 shows as
            // "12.346 <= 10 : FAILED".
            m_lines.Add(new Line { Level = 5, Failed = !ok, Text = m_format.Format("{0}: {1} <= {2} : {3}", name, Math.Abs(effect), resistance, ok ? "OK" : "FAILED") });
            return ok ? CheckState.kOK : CheckState.kFailed;
        }

        public void SetDisplayFormula(AstDocReport.eDisplayOptions options) { DisplayFormula = options; }
        public void SetSupportMathMl(bool value) { SupportMathMl = value; }
        public void SetSupportGreekLetters(bool value) { SupportGreekLetters = value; }

        private void Add(int level, string text) { m_lines.Add(new Line { Level = level, Text = text }); }

        /// <summary>
        /// An explicit Passed value wins, so Passed set to true gives OK even with failed checks;
        /// failed checks decide only while Passed is unset.
        /// </summary>
        private string Verdict { get { return Passed == false || (Passed == null && FailedChecks > 0) ? "FAILED" : "OK"; } }

        /// <summary>Per load case, each chapter with the number of its failed checks.</summary>
        public void GenerateConclusionReport(string path)
        {
            var sb = new StringBuilder().AppendLine(Name).AppendLine(SubTitle);
            string chapter = null; int failed = 0;
            // flush writes the pending chapter with its failure count and then resets both, so
            // each chapter's count covers the checks up to the next chapter or load case.
            Action flush = () => { if (chapter != null) sb.AppendLine("  " + chapter + ": " + (failed == 0 ? "OK" : failed + " failed")); chapter = null; failed = 0; };
            foreach (Line l in m_lines)
            {
                // A new load case or chapter closes the previous chapter first; failures seen
                // before any chapter are reset here without ever being printed.
                if (l.Level <= 1) flush();
                if (l.Level == 0) sb.AppendLine(l.Text);
                else if (l.Level == 1) chapter = l.Text;
                else if (l.Failed) failed++;
            }
            // The last chapter has no heading after it, so it has to be flushed here.
            flush();
            File.WriteAllText(path, sb.AppendLine("Result: " + Verdict).ToString());
        }

        public void GenerateShortReport(string path)
        {
            File.WriteAllText(path, Name + Environment.NewLine + "Failed checks: " + FailedChecks.ToString(CultureInfo.InvariantCulture) + Environment.NewLine + "Result: " + Verdict + Environment.NewLine);
        }

        public void GenerateDetailedReport(string path)
        {
            var sb = new StringBuilder("<html><body><h1>" + WebUtility.HtmlEncode(Name) + "</h1><h2>" + WebUtility.HtmlEncode(SubTitle) + "</h2>");
            foreach (string d in m_descriptions) sb.Append("<p>" + WebUtility.HtmlEncode(d) + "</p>");
            foreach (Line l in m_lines)
            {
                // Levels 0 to 3 become h2 to h5, so a load case is h2 and a subsection h5;
                // paragraphs and inequalities become p elements.
                string tag = l.Level < 4 ? "h" + (l.Level + 2) : "p";
                sb.Append("<" + tag + (l.Failed ? " style=\"color:red\"" : "") + ">" + WebUtility.HtmlEncode(l.Text) + "</" + tag + ">");
            }
            File.WriteAllText(path, sb.Append("<p><b>Result: " + Verdict + "</b></p></body></html>").ToString());
        }

        public void GenerateDetailedRTFReport(string path)
        {
            var sb = new StringBuilder(@"{\rtf1\ansi{\b " + Rtf(Name) + @"}\par " + Rtf(SubTitle) + @"\par ");
            foreach (string d in m_descriptions) sb.Append(Rtf(d) + @"\par ");
            foreach (Line l in m_lines)
                sb.Append(l.Level < 4 ? @"{\b " + Rtf(l.Text) + @"}\par " : Rtf(l.Text) + @"\par ");
            File.WriteAllText(path, sb.Append(@"{\b Result: " + Verdict + @"}\par }").ToString());
        }

        private static string Rtf(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c > 127) sb.Append(@"\u" + (int)c + "?");
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}

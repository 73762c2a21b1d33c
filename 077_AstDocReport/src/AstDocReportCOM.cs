/*
 * GenerateReportFromXML loads the XML file named at construction, opens the chosen format's
 * wrapper, walks the tree depth-first through Write and saves the whole result to path in one
 * write. Write turns each element into one line or tag and recurses into its children with depth
 * plus one. That depth sets both the text indentation and the HTML heading level. Rtf escapes text
 * for the RTF output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace AstDocReport
{
    /// <summary>
    /// Writes the report held in an XML document as text, HTML or RTF: each element's own text is
    /// a line, and an element with child elements is a heading over them.
    /// </summary>
    public class AstDocReportCOM
    {
        private readonly string xmlPath;

        public AstDocReportCOM(string xmlPath)
        {
            this.xmlPath = xmlPath;
        }

        public bool SupportMathMl { get; set; }

        public bool MakeGreekSubstitutions { get; set; }

        public eDisplayOptions DisplayOptions { get; set; }

        public void GenerateReportFromXML(string path, OutputReportType type)
        {
            XElement root = XDocument.Load(xmlPath).Root;
            StringBuilder sb = new StringBuilder();
            if (type == OutputReportType.eOutDocFormatHtml) sb.Append("<html><body>");
            if (type == OutputReportType.eOutDocFormatRtf) sb.Append(@"{\rtf1\ansi ");
            Write(root, 0, type, sb);
            if (type == OutputReportType.eOutDocFormatHtml) sb.Append("</body></html>");
            if (type == OutputReportType.eOutDocFormatRtf) sb.Append("}");
            File.WriteAllText(path, sb.ToString());
        }

        private static void Write(XElement element, int depth, OutputReportType type, StringBuilder sb)
        {
            // Only this element's direct text nodes count, so <a>Title<b>x</b></a> gives "Title"
            // here and "x" in the child's own call.
            string text = string.Concat(element.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
            List<XElement> children = element.Elements().ToList();
            bool heading = children.Count > 0;
            // In the multi-column text a group of plain lines stands on one line, a tab between each.
            if (type == OutputReportType.eOutDocFormatTextMultiColumn && heading && children.All(c => !c.HasElements))
            {
                // Example: <g>Sum<v>1</v><v/></g> at depth 1 gives "  Sum\t1"; empty texts are
                // dropped before the join, and the children are not visited again.
                sb.AppendLine(new string(' ', 2 * depth) + string.Join("\t", new[] { text }.Concat(children.Select(c => c.Value.Trim())).Where(t => t.Length > 0)));
                return;
            }
            if (text.Length > 0)
            {
                switch (type)
                {
                    case OutputReportType.eOutDocFormatHtml:
                        // Depth 0 gives h1; from depth 5 on, the level stays h6.
                        string tag = heading ? "h" + System.Math.Min(depth + 1, 6) : "p";
                        sb.Append("<" + tag + ">" + WebUtility.HtmlEncode(text) + "</" + tag + ">");
                        break;
                    case OutputReportType.eOutDocFormatRtf:
                        sb.Append((heading ? @"{\b " + Rtf(text) + "}" : Rtf(text)) + @"\par ");
                        break;
                    default:
                        sb.AppendLine(new string(' ', 2 * depth) + text);
                        break;
                }
            }
            // Children are visited even when this element has no text, so an empty wrapper still
            // nests and indents its subtree.
            foreach (XElement child in children)
                Write(child, depth + 1, type, sb);
        }

        private static string Rtf(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c > 127) sb.Append(@"\u" + (int)c + "?");
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}

/*
 * Rewrites the text of Revit text notes in one casing style across a given view, the active view
 * or the whole document. CapitalizeTextNotes validates the scope and view id pair and parses the
 * mode string into an enum, storing both in fields before ProcessRequest. Execute then gathers the
 * targets with GetTargets and rewrites each note through ApplyCapitalization inside one
 * transaction. Any failure rolls back every note, so the change applies to all targets or to none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json.Linq;

namespace Autodesk.MCP.Tools.Tools.TextNote
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = false, ForPublicServer = false)]
    public class CapitalizeTextNotesTool : ToolBase
    {
        /// <summary>
        /// The member names are the exact strings a caller must send, because the Enum.TryParse
        /// call used here is case-sensitive: "UPPER" parses, "upper" does not.
        /// </summary>
        private enum CapitalizationMode
        {
            UPPER,
            lower,
            Title,
            Sentence
        }

        /// <summary>
        /// m_ViewId is read only for the SpecificView scope.
        /// </summary>
        private long m_ViewId;
        private CapitalizationMode m_mode;
        private SelectedViewType m_scope;

        #region IRevitMCPMCPTool Members
        public override string ToolName => "capitalize_text_notes";

        [McpServerTool(Name = "capitalize_text_notes", Title = "Capitalize Text Notes", ReadOnly = false),
         Description("Changes text notes formatting in given scope. Example of a simple prompt to call the tool: Change all text notes in the view with Id 10021 to be written in upper case.")]
        public Dictionary<string, object> CapitalizeTextNotes(
            [Description("Text formatting to apply: 'UPPER', 'lower', 'Title', or 'Sentence'.")] string capitalizationMode = "UPPER",
            [Description("Scope of operation: 'CurrentView', 'AllViews', or 'SpecificView'.")] SelectedViewType scope = SelectedViewType.CurrentView,
            [Description("Id of the view to apply the formatting in (required for SpecificView scope, ignored for others).")] long viewId = -1)
        {
            // Only SpecificView needs an id; -1, which is both the default and the value of
            // InvalidElementId, means none was given. Other scopes accept any id.
            if (scope == SelectedViewType.SpecificView && viewId == ElementId.InvalidElementId.Value)
            {
                throw new ArgumentException("viewId parameter needs to be specified (cannot equal -1) for the SpecificId scope.");
            }
            m_ViewId = viewId;

            // Validate capitalizationMode
            if (!Enum.TryParse(capitalizationMode, out m_mode))
            {
                // Enum.TryParse also accepts numeric text, so "2" maps to Title. A number outside
                // the four members passes here and is rejected only by the default branch of
                // ApplyCapitalization during Execute.
                throw new ArgumentException($"Text formatting style '{capitalizationMode}' not recognized. Allowed styles: 'UPPER', 'lower', 'Title', 'Sentence'.");
            }

            m_scope = scope;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            // GetTargets returns a collector query, which is enumerated inside the transaction
            // below.
            var targetsTextNotes = GetTargets(doc);

            using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_TextNotesFormattingChange))
            {
                trans.Start();

                try
                {
                    foreach (var t in targetsTextNotes)
                    {
                        var original = t.Text ?? string.Empty;
                        var updated = ApplyCapitalization(original);

                        // Only notes whose text actually changes are assigned, so unaffected notes
                        // are left unmodified.
                        if (updated != original)
                        {
                            t.Text = updated;
                        }
                    }

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // A failure on any note also undoes the notes already changed in this run.
                    trans.RollBack();
                    throw new McpException($"Failed to change formatting of the text notes: {ex.Message}");
                }
            }

            return new Dictionary<string, object> { { "status", "Success" } };
        }

        private IEnumerable<Autodesk.Revit.DB.TextNote> GetTargets(Document doc)
        {
            switch (m_scope)
            {
                case SelectedViewType.SpecificView:
                    // A collector built with a view id yields only the text notes visible in that
                    // view. The default branch scans the whole document for AllViews and for any
                    // other enum value.
                    return new FilteredElementCollector(doc, new ElementId(m_ViewId))
                        .OfClass(typeof(Autodesk.Revit.DB.TextNote))
                        .Cast<Autodesk.Revit.DB.TextNote>();

                case SelectedViewType.CurrentView:
                    return new FilteredElementCollector(doc, doc.ActiveView.Id)
                        .OfClass(typeof(Autodesk.Revit.DB.TextNote))
                        .Cast<Autodesk.Revit.DB.TextNote>();

                case SelectedViewType.AllViews:
                default:
                    return new FilteredElementCollector(doc)
                        .OfClass(typeof(Autodesk.Revit.DB.TextNote))
                        .Cast<Autodesk.Revit.DB.TextNote>();
            }
        }

        /// <summary>
        /// Each mode works on the whole note string. For example, "heLLo wORLD" becomes "HELLO
        /// WORLD", "hello world", "Hello World" or "Hello world".
        /// </summary>
        private string ApplyCapitalization(string input)
        {
            switch (m_mode)
            {
                case CapitalizationMode.UPPER:
                    return input.ToUpperInvariant();

                case CapitalizationMode.lower:
                    return input.ToLowerInvariant();

                case CapitalizationMode.Title:
                    return ToTitleCaseInvariant(input);

                case CapitalizationMode.Sentence:
                    return ToSentenceCaseInvariant(input);

                default:
                    // Reached only when m_mode holds a numeric value outside the four named
                    // members.
                    throw new ArgumentException($"Invalid capitalization mode: '{m_mode}'. Valid modes: 'UPPER', 'lower', 'Title', or 'Sentence'.");
            }
        }

        private string ToTitleCaseInvariant(string input)
        {
            // Words are split on single spaces only, so tabs and line breaks do not start a new
            // word: "one\ntwo three" becomes "One\ntwo Three". Empty pieces from consecutive
            // spaces are skipped and rejoined, which keeps the original spacing.
            var words = input.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                var w = words[i];
                if (w.Length == 0) continue;
                words[i] = char.ToUpperInvariant(w[0]) + (w.Length > 1 ? w.Substring(1).ToLowerInvariant() : string.Empty);
            }
            return string.Join(" ", words);
        }

        private string ToSentenceCaseInvariant(string input)
        {
            // Only the first character is raised and everything after it is lowered: "HELLO.
            // WORLD" becomes "Hello. world", and " hello" keeps its leading space in front of an
            // all-lowercase word. An empty note is returned unchanged.
            if (string.IsNullOrEmpty(input)) return input;
            return char.ToUpperInvariant(input[0]) + (input.Length > 1 ? input.Substring(1).ToLowerInvariant() : string.Empty);
        }

        #endregion IRevitMCPMCPTool Members
    }

}

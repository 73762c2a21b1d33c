/*
 * Rewrites the text of text notes to upper, lower, title or sentence case, within the active view,
 * one chosen view or the whole model. The tool method validates its arguments and stores scope,
 * view id and mode in fields before ProcessRequest runs Execute in the Revit API context. Execute
 * gets the matching notes from GetTargets, converts each with ApplyCapitalization and writes back
 * only those that changed. All writes happen in one transaction that is rolled back if any note
 * fails.
 */
namespace Autodesk.Assistant.Tools.Tools.TextNote
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Autodesk.Assistant.Tools.Models;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;


    [RevitMCPTool(ForPrivateServer = false, ForPublicServer = false)]
    [McpServerToolType]
    public class CapitalizeTextNotesTool : ToolBase
    {
        /// <summary>
        /// Read by GetTargets only when m_scope is SpecificView; for other scopes whatever value is
        /// stored here is ignored.
        /// </summary>
        private long m_ViewId;
        /// <summary>
        /// Set by Enum.TryParse in CapitalizeTextNotes; ApplyCapitalization switches on it for
        /// every note.
        /// </summary>
        private CapitalizationMode m_mode;
        private SelectedViewType m_scope;


        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "capitalizeTextNotes";

        [McpServerTool(
            Name = "capitalizeTextNotes",
            Title = "Capitalize Text Notes",
            ReadOnly = false
        )]
        [Description("Capitalize text notes using various formatting styles. Essential for maintaining professional drawing standards and consistent text appearance across project documentation.")]
        public Dictionary<string, object> CapitalizeTextNotes(
            [Description("Capitalization style: UPPER, lower, Title, or Sentence")] string capitalizationMode = "UPPER",
            [Description("Scope of operation: CurrentView, AllViews, or SpecificView")] SelectedViewType scope = SelectedViewType.CurrentView,
            [Description("View ID (required for SpecificView scope, ignored for others)")] long viewId = -1)
        {
            // ElementId.InvalidElementId.Value is -1, the default for viewId, so SpecificView
            // without an explicit id is rejected before ProcessRequest. The exception reaches the
            // MCP caller directly instead of an error dictionary.
            if (scope == SelectedViewType.SpecificView &&
                viewId == ElementId.InvalidElementId.Value
            )
            {
                throw new System.ArgumentException(
                    "viewId parameter needs to be specified (cannot equals -1) for scope set to  SelectedViewType.SpecificId");
            }
            m_ViewId = viewId;
            // TryParse without ignoreCase is case-sensitive, so "UPPER" and "lower" match but
            // "upper" or "Lower" do not. It also accepts numeric text: "1" maps to lower, while a
            // number outside 0 to 3 parses but matches no case, and the default branch of
            // ApplyCapitalization then throws on the first note.
            if (!System.Enum.TryParse<CapitalizationMode>(capitalizationMode, out m_mode))
            {
                throw new ArgumentException($"Capitalization style {capitalizationMode} not recognized. Allowed styles: UPPER, lower, Title, Sentence");
            }

            m_scope = scope;
            return ProcessRequest();
        }


        /// <summary>
        /// Execute the tool
        /// </summary>
        /// <param name="uiApp">Revit UIApplication</param>
        /// <returns>Dictionary containing execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                // GetTargets builds the collector now, so an id that is not a view throws here,
                // outside the transaction; the notes themselves are enumerated lazily in the loop
                // below.
                IEnumerable<TextNote> targets = GetTargets(doc);

                using (Transaction transaction = new Transaction(doc, "Capitalize Text Notes"))
                {
                    transaction.Start();

                    try
                    {
                        foreach (TextNote textNote in targets)
                        {
                            // A null Text is treated as empty, which every mode leaves unchanged,
                            // so such a note is skipped by the comparison below.
                            string raw = textNote.Text ?? string.Empty;
                            string adjusted = ApplyCapitalization(raw);
                            // Comparing first avoids writing notes whose text is already in the
                            // target case, so those notes are not touched by the transaction.
                            if (adjusted != raw)
                            {
                                textNote.Text = adjusted;
                            }
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // If converting or setting any note fails, every earlier rewrite made in
                        // this call is undone as well.
                        transaction.RollBack();
                        throw new Exception($"Failed to capitalize text notes: {ex.Message}");
                    }
                }

                var result = new Dictionary<string, object>
                {
                    { "status", "Success" }
                };

                return result;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        /// <summary>
        /// Maps the scope to a collector: SpecificView and CurrentView restrict it to elements
        /// visible in that view, and any other scope, AllViews included, searches the whole
        /// document. Returns a deferred Cast sequence, so nothing is enumerated until Execute
        /// iterates it.
        /// </summary>
        private IEnumerable<TextNote> GetTargets(Document doc)
        {
            if (m_scope == SelectedViewType.SpecificView)
            {
                return new FilteredElementCollector(doc, new ElementId(m_ViewId))
                    .OfClass(typeof(TextNote)).Cast<TextNote>();
            }
            else if (m_scope == SelectedViewType.CurrentView)
            {
                // ActiveView is read when Execute runs; m_ViewId plays no part in this branch.
                return new FilteredElementCollector(doc, doc.ActiveView.Id)
                    .OfClass(typeof(TextNote)).Cast<TextNote>();
            }
            else
            {
                return new FilteredElementCollector(doc)
                .OfClass(typeof(TextNote)).Cast<TextNote>();
            }
        }

        /// <summary>
        /// Dispatches on m_mode; UPPER and lower use the invariant culture, so results do not
        /// depend on the current culture settings.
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
                    throw new ArgumentException($"Invalid capitalization mode '{m_mode}'. Valid modes: UPPER, lower, Title, or Sentence");
            }
        }

        /// <summary>
        /// Splits only on single spaces, so "mAIN floor-PLAN" becomes "Main Floor-plan": the
        /// hyphenated part counts as one word, and text after a tab or line break stays lower case.
        /// Runs of spaces produce empty entries, which are skipped and restored by Join, so spacing
        /// is preserved.
        /// </summary>
        private string ToTitleCaseInvariant(string input)
        {
            var words = input.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                var word = words[i];
                if (word.Length > 0)
                {
                    words[i] = char.ToUpperInvariant(word[0]) +
                               (word.Length > 1 ? word.Substring(1).ToLowerInvariant() : string.Empty);
                }
            }
            return string.Join(" ", words);
        }

        /// <summary>
        /// Upper-cases only the first character and lowers the rest, so "LEVEL 1. NORTH WING"
        /// becomes "Level 1. north wing". Later sentences are not recognised, and a leading space
        /// leaves the first letter lower case.
        /// </summary>
        private string ToSentenceCaseInvariant(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;
            return char.ToUpperInvariant(input[0]) +
                   (input.Length > 1 ? input.Substring(1).ToLowerInvariant() : string.Empty);
        }

        /// <summary>
        /// Member names are the exact strings TryParse accepts, and their order gives the numeric
        /// values 0 to 3.
        /// </summary>
        private enum CapitalizationMode
        {
            UPPER,
            lower,
            Title,
            Sentence
        }
    }
}

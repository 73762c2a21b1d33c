using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Newtonsoft.Json;
using ResultsExplorer.Addin;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;
using ResultsExplorer.Sdx;

namespace ResultsExplorer.Wpf
{
    /// <summary>
    /// Detects problems between a loaded results set and the Revit model so that the
    /// web UI can show them clearly.
    ///
    /// The checks cover:
    ///   - preconditions the Revit results API relies on (no load cases, a load case that no
    ///     longer exists in the model),
    ///   - compatibilities between the results package and the UI (a selection unknown to the
    ///     package, a physical result whose name is missing, duplicated results).
    /// </summary>
    internal static class HostInteropResultsHealthHelper
    {
        /// <summary>
        /// Serialises the current health of the active results set / host model.
        /// </summary>
        internal static string GetJson(Document document)
        {
            return JsonConvert.SerializeObject(Evaluate(document));
        }

        /// <summary>
        /// Re-evaluates the health and notifies the web UI.
        /// </summary>
        internal static void Notify(Document document)
        {
            var health = Evaluate(document);
            HostInteropData.GetHostInterop().UpdateResultsHealth(health.isOk, health.problems);
        }

        /// <summary>
        /// Validates the results package first; when it fails the health is flagged with that problem,
        /// otherwise the full health is evaluated and sent to the web UI.
        /// </summary>
        internal static void NotifyForResultSet(Document document, Guid analysisId)
        {
            // A package problem is reported alone and replaces the fuller evaluation, so the web
            // UI sees only the first blocking cause.
            string readinessProblem = ValidatePackage(document, analysisId);
            if (readinessProblem != null)
            {
                HostInteropData.GetHostInterop().UpdateResultsHealth(false, readinessProblem);
                return;
            }
            Notify(document);
        }

        /// <summary>
        /// Package readiness checks. Returns the problem message or null when the package passes.
        /// </summary>
        private static string ValidatePackage(Document document, Guid analysisId)
        {
            try
            {
                var access = RemoteResultsAccess.CreateRemoteResultsAccess(document);
                // Only the package whose GUID matches is checked. An unknown id passes as healthy.
                foreach (ResultsPackage package in access.ResultsPackages)
                {
                    if (package.GUID != analysisId)
                        continue;

                    if (package.LoadCaseIds == null || package.LoadCaseIds.Count == 0)
                        return "NO_LOAD_CASES_IN_RESULTS_SET: the results set has no load cases";

                    // Only the first load case is checked against the model.
                    if (document.GetElement(package.LoadCaseIds[0]) == null)
                        return "LOAD_CASE_MISSING_IN_MODEL: the results set references a load case that no longer exists";

                    break;
                }
            }
            catch (Exception e)
            {
                ResultsCmdInterface.LogException("ResultsHealth.ValidatePackage", e, document);
            }
            return null;
        }

        internal static ResultsHealth Evaluate(Document document)
        {
            List<string> problems = new List<string>();
            // Set only by checks that return a problem. A check that throws adds text but leaves
            // isOk true.
            bool invalid = false;

            // Runs a single check isolating any failure, so one broken check cannot hide the others and is
            // reported under its own code instead of breaking the whole evaluation.
            // The problem string must be "stable code: explanation".
            void Check(string code, Func<string> check)
            {
                try
                {
                    string detail = check();
                    if (detail != null)
                    {
                        problems.Add(code + ": " + detail);
                        invalid = true;
                    }
                }
                catch (Exception e)
                {
                    problems.Add("HEALTH_CHECK_FAILED: " + code + " - " + e.Message);
                    ResultsCmdInterface.LogException("ResultsHealth." + code, e, document);
                }
            }

            try
            {
                var view = ResultsCmdInterface.ResultsExplorerCurrInstance?.Dialog_DataSet?.View;
                // With no document, view or chosen analysis, this returns the default health (ok,
                // no problems) instead of an error.
                if (document == null || view == null || view.SelectedAnalysisId == Guid.Empty)
                    return new ResultsHealth(); // nothing to validate yet

                SdxHeader header = ResultsExplorerClass.DataCache_GetSdxHeader(view.SelectedAnalysisId);
                if (header == null)
                {
                    // The problem is recorded but isOk stays true, since invalid is still false
                    // here.
                    problems.Add("HEALTH_CHECK_FAILED: no header available for the active analysis");
                    return Result(invalid, problems);
                }

                // 1. Precondition: a results package needs at least one load case.
                Check("NO_LOAD_CASES_IN_HEADER", () =>
                {
                    if (header.LoadCase.Count == 0)
                        return "header contains no load cases";
                    return null;
                });

                // 2. Precondition: a single "-1" load case means the package ships no
                //    real load case.
                Check("LOAD_CASE_INDEPENDENT_PACKAGE", () =>
                {
                    if (header.LoadCase.Count == 1)
                    {
                        var only = header.LoadCase[0];
                        // -1 marks a placeholder load case. With any other single id, or more than
                        // one, the package counts as real.
                        if (only.Id != null && only.Id.Value == -1)
                            return "package has no load cases (synthetic -1 only)";
                    }
                    return null;
                });

                // 3. Compatibility: the results package must contain the load case the user selected.
                Check("LOAD_CASE_SELECTION_MISMATCH", () =>
                {
                    // With no header load cases this check is skipped, because check 1 already
                    // reports that case.
                    if (header.LoadCase.Count == 0 || view.SelectedLoadCaseId == null)
                        return null;
                    var known = new HashSet<long>(header.LoadCase
                        .Where(loadCase => loadCase.Id != null)
                        .Select(loadCase => loadCase.Id.Value));
                    if (!known.Contains(view.SelectedLoadCaseId.Value))
                        return "selected load case absent from the header: " + view.SelectedLoadCaseId.Value;
                    return null;
                });

                // Collect the results recursively so every check works
                // over the complete set, not only the first level.
                var physicalIds = new List<int>();
                CollectPhysicalIds(view.Result, physicalIds);

                // 4. Compatibility: every result id must have a name in the physical result enum.
                Check("RESULT_ID_NOT_ROUND_TRIPPABLE", () =>
                {
                    // Distinct makes each unnamed id listed once, however often it occurs in the
                    // tree.
                    int[] unnameable = physicalIds
                        .Where(id => !Enum.IsDefined(typeof(SdxData.EPhysical), id))
                        .Distinct().ToArray();
                    if (unnameable.Length > 0)
                        return unnameable.Length + " result(s) without an EPhysical name (" +
                               string.Join(", ", unnameable) + ")";
                    return null;
                });

                // 5. Compatibility: duplicated results.
                Check("DUPLICATE_RESULT_ID", () =>
                {
                    // For example, ids [3, 5, 3, 3] give one duplicated id, 3.
                    int[] duplicated = physicalIds.GroupBy(id => id).Where(group => group.Count() > 1)
                        .Select(group => group.Key).ToArray();
                    if (duplicated.Length > 0)
                        return duplicated.Length + " duplicated result id(s) (" + string.Join(", ", duplicated) + ")";
                    return null;
                });

                return Result(invalid, problems);
            }
            catch (Exception e)
            {
                ResultsCmdInterface.LogException("ResultsHealth", e, document);
                // An unexpected failure keeps isOk at its default of true and reports only the
                // message.
                return new ResultsHealth { problems = "HEALTH_CHECK_FAILED: " + e.Message };
            }
        }

        private static ResultsHealth Result(bool invalid, List<string> problems)
        {
            // Problems are joined with "; ". An empty list gives an empty string.
            return new ResultsHealth { isOk = !invalid, problems = string.Join("; ", problems) };
        }

        private static void CollectPhysicalIds(List<DialogGridTreeResult> nodes, List<int> physicalIds)
        {
            if (nodes == null) return;
            foreach (var node in nodes)
            {
                if (node == null) continue;
                // Children are visited whether or not the parent is physical, so grouping nodes
                // still contribute their descendants.
                if (node.IsPhysical)
                    physicalIds.Add(node.IdPhysical);
                CollectPhysicalIds(node.Children, physicalIds);
            }
        }

        internal sealed class ResultsHealth
        {
            public bool isOk { get; set; } = true;
            public string problems { get; set; } = string.Empty;
        }
    }
}

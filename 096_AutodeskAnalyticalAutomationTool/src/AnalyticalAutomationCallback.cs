/*
 * Connects Revit's analytical automation commands to Dynamo graphs. It reads the default
 * tolerances from the Physical to Analytical script, runs that script on a selection, and runs an
 * embedded Generate Planes script whose text output is turned into Revit lines. Each run checks
 * that elements were selected and that Dynamo is not already busy, judged by the Dynamo button
 * state. It then builds a DynamoScriptInput whose node values override the graph's own inputs,
 * opens the shared ProgressWindow, runs synchronously and closes the window. The
 * physical-to-analytical run also records boundary conditions hosted on analytical openings and
 * posts a warning if the script removes any; FailureMessages.Register has to be called before that
 * warning can carry a defined id.
 */
using Autodesk.AnalyticalAutomationTools.Properties;
using Autodesk.AnalyticalAutomationTools.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Dynamo;
using Dynamo.Applications;
using DynamoPlayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>
    /// This class implements IAnalyticalAutomationCallback interface from RevitAPI dll to enable related functionality
    /// </summary>
    public class AnalyticalAutomationCallback : IAnalyticalAutomationCallback
    {
        /// <summary>
        /// The number of steps for Physical to Analytical Model Dynamo Script
        /// </summary>
        private const int PHYSICAL_TO_ANALYTICAL_SCRIPT_NUMBER_OF_STEPS = 9;

        /// <summary>
        /// The number of steps for Generate In-Plan Regions Dynamo Script
        /// </summary>
        private const int GENERATE_PLANS_SCRIPT_NUMBER_OF_STEPS = 4;

        #region IAnalyticalAutomationCallback interface

        /// <summary>
        /// Gets the tolerance parameters defined in the Physical to Analytical Model Dynamo Script
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="panelThicknessFromStructuralLayer">Is panel thickness from structural layer</param>
        /// <returns>List of tolerance parameters</returns>
        IList<ToleranceParam> IAnalyticalAutomationCallback.GetToleranceParams(Document doc, out bool panelThicknessFromStructuralLayer)
        {
            // Every early exit returns this list empty, so the caller gets no parameters when
            // Dynamo is busy, the script file is missing or the graph fails to open.
            List<ToleranceParam> toleranceCollection = new List<ToleranceParam>();
            // Starts as true so an early exit still reports panel thickness taken from the
            // structural layer.
            panelThicknessFromStructuralLayer = true;
            // Unlike the run methods, this check returns silently and shows no dialog.
            if (IsDynamoRunning())
            {
                return toleranceCollection;
            }

            Guid scriptId = DynamoScriptIdManager.GetScriptId(DynamoScriptType.PhyToAnScript);
            Guid selectionNodeId = DynamoScriptIdManager.GetNodeId(DynamoNodeType.PhyToAnSelectionNode);
            // The script location is resolved from the fixed script id and its selection node id;
            // RunPhysicalToAnalyticalScript resolves it the same way.
            string scriptPath = PathDynamoScriptInput.GetScriptPath(new UIApplication(doc.Application), scriptId, selectionNodeId);

            // Check if the file exists
            if (!File.Exists(scriptPath))
            {
                return toleranceCollection;
            }

            // An empty element list and null node values are passed because the graph is only
            // opened here to read its inputs, not run.
            DynamoScriptInput dynamoScriptInput = new PathDynamoScriptInput(scriptPath, new List<ElementId>(), selectionNodeId, null);
            var workflowGraph = DynamoScriptPlayer.Instance.OpenGraph(doc, dynamoScriptInput);
            if (workflowGraph == null)
            {
                return toleranceCollection;
            }

            // Builds one ToleranceParam per ToleranceType value, in enum order; the slider's
            // minimum and maximum come back through the ref arguments and become the parameter's
            // bounds.
            foreach (ToleranceType toleranceType in Enum.GetValues(typeof(ToleranceType)))
            {
                double minDefaultValue = 0;
                double maxDefaultValue = 0;
                double value = DynamoScriptPlayer.Instance.GetInputDoubleSliderNodeValue(workflowGraph, DynamoScriptIdManager.GetToleranceNodeId(toleranceType), ref minDefaultValue, ref maxDefaultValue);
                toleranceCollection.Add(new ToleranceParam(value, minDefaultValue, maxDefaultValue, toleranceType));
            }

            panelThicknessFromStructuralLayer = DynamoScriptPlayer.Instance.GetInputBoolSelectorNodeValue(workflowGraph, DynamoScriptIdManager.GetNodeId(DynamoNodeType.PanelThicknessFromStructuralLayerNode));

            // Only this path reaches CloseGraph; every earlier return happens before the graph is
            // opened or when it failed to open.
            DynamoScriptPlayer.Instance.CloseGraph(workflowGraph, scriptPath, false);

            return toleranceCollection;
        }

        /// <summary>
        /// Gets computed curves which were used for generate in-plan regions
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="selectedElements">Collection of element ids which has been used for generate planes</param>
        /// <param name="tolerance">Computation tolerance</param>
        /// <returns>List of computed lines</returns>
        public IList<Curve> GetComputedReferencesForInPlan(Document doc, ISet<ElementId> selectedElements, double tolerance)
        {
            IList<Curve> computedLines = new List<Curve>();

            // If the collection of selected elements is empty - show message
            if (selectedElements == null || selectedElements.Count == 0)
            {
                // A null set and an empty set are handled alike: a dialog is shown and no curves
                // are returned.
                PathDynamoScriptInput.ShowNoElementSelectedDialog();

                return computedLines;
            }

            // If Dynamo is runnning - show message
            if (IsDynamoRunning())
            {
                ShowDynamoRunningDialog();

                return computedLines;
            }

            // A tolerance that is almost zero returns no curves and shows no dialog.
            if (MathComparisonUtils.IsAlmostZero(tolerance))
            {
                return computedLines;
            }

            Guid defaultSelectionNodeId = DynamoScriptIdManager.GetNodeId(DynamoNodeType.GeneratePlanesSelectioNode);

            // This script is loaded by resource name through ResourceDynamoScriptInput, unlike the
            // path-based Physical to Analytical script.
            string scriptName = "Generate Planes.dyn";

            UIApplication uiApplication = new UIApplication(doc.Application);

            Dictionary<DynamoNodeType, object> nodesValues = new Dictionary<DynamoNodeType, object>();
            // The caller's tolerance replaces the graph's own value in its tolerance node.
            nodesValues.Add(DynamoNodeType.GeneratePlanesToleranceNode, tolerance);
            DynamoScriptInput dynamoScriptInput = new ResourceDynamoScriptInput(scriptName, selectedElements, defaultSelectionNodeId, nodesValues);
            dynamoScriptInput.NumberOfSteps = GENERATE_PLANS_SCRIPT_NUMBER_OF_STEPS;

            // The progress window opens before the synchronous run and is closed at the end of the
            // method.
            ProgressWindow.StartStatusWindow(dynamoScriptInput);
            GraphInfo info = DynamoScriptPlayer.Instance.RunScriptSynchronously(doc, dynamoScriptInput);

            // If the user cancelled, or the run returned no graph info, any output is ignored and
            // an empty list is returned.
            if (!ProgressWindow.OperationCanceled && info != null)
            {
                if (info.Outputs.Count > 0)
                {
                    // Only the first output node is read; each item of its list is expected to be
                    // a string that describes one line segment.
                    Node outputNode = info.Outputs[0];
                    if (outputNode != null && outputNode.Value != null)
                    {
                        var result = (IList)outputNode.Value;

                        if (result == null)
                            return computedLines;
                        // The document's display unit for length is taken as the unit of the
                        // coordinates in the output strings, so they can be converted to internal
                        // units below.
                        ForgeTypeId unitTypeId = doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
                        if (unitTypeId == null)
                        {
                            return computedLines;
                        }

                        // Extract points from formatted string
                        foreach (var item in result)
                        {
                            if (item == null)
                                continue;

                            if (item is string str)
                            {
                                try
                                {
                                    // The lazy pattern stops each match at the first closing
                                    // parenthesis. For example, "Line(StartPoint = Point(X = 1.0,
                                    // Y = 2.0, Z = 0.0), EndPoint = Point(X = 4.0, Y = 2.0, Z =
                                    // 0.0))" gives two matches, one for each endpoint.
                                    var matches = Regex.Matches(str, @"Point\((.*?)\)");
                                    // Items with fewer or more than two point texts are skipped
                                    // without an error.
                                    if (matches != null && matches.Count == 2)
                                    {
                                        XYZ ptStart = ConvertFromStringToPoint(matches[0].Value, unitTypeId);
                                        XYZ ptEnd = ConvertFromStringToPoint(matches[1].Value, unitTypeId);

                                        if (ptStart != null && ptEnd != null)
                                        {
                                            // Line.CreateBound throws when the two points are too
                                            // close together; the empty catch below then skips
                                            // that item and keeps the lines already collected.
                                            Line ln = Line.CreateBound(ptStart, ptEnd);
                                            if (ln != null)
                                                computedLines.Add(ln);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }

            ProgressWindow.CloseStatusWindow();

            return computedLines;
        }

        /// <summary>
        /// Parses a string representation of a 3D point and converts it to an XYZ object.
        /// </summary>
        /// <param name="input">String containing X, Y, Z coordinates</param>
        /// <param name="forgeTypeId">Type id</param>
        /// <returns>XYZ instance</returns>
        private XYZ ConvertFromStringToPoint(string input, ForgeTypeId forgeTypeId)
        {
            // Validate input
            if (string.IsNullOrEmpty(input) || forgeTypeId == null)
            {
                return null;
            }

            try
            {
                // Match the numbers in the string
                string pattern = @"X\s*=\s*([-\d.]+),\s*Y\s*=\s*([-\d.]+),\s*Z\s*=\s*([-\d.]+)";
                // The three groups accept only digits, dots and minus signs, so exponent notation
                // or other formats do not match and the method returns null.
                Match match = Regex.Match(input, pattern);

                // Parsing uses the invariant culture so that "." is the decimal separator whatever
                // the system locale is. A capture such as "1.2.3" or "-" still matches the
                // pattern, but Parse throws and the catch returns null.
                if (match.Success)
                {
                    // Parse values
                    double xValue = double.Parse(match.Groups[1].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    double yValue = double.Parse(match.Groups[2].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
                    double zValue = double.Parse(match.Groups[3].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

                    // Each coordinate is converted from the document's length unit to Revit's
                    // internal feet. For example, X = 1000 with millimetres gives 1000 / 304.8 ≈
                    // 3.2808.
                    double convertedX = UnitUtils.ConvertToInternalUnits(xValue, forgeTypeId);
                    double convertedY = UnitUtils.ConvertToInternalUnits(yValue, forgeTypeId);
                    double convertedZ = UnitUtils.ConvertToInternalUnits(zValue, forgeTypeId);

                    return new XYZ(convertedX, convertedY, convertedZ);
                }
            }
            catch (Exception)
            {
            }
            // Null means no match or a parse failure; the caller checks both endpoints for null
            // and skips the item.
            return null;
        }

        /// <summary>
        /// Run Physical to Analytical Model Dynamo Script
        /// </summary>
        /// <param name="doc">The document</param>
        /// <param name="selectedElements">Collection of element ids which has been used for generation of analytical model</param>
        /// <param name="toleranceParams">Collection of tolerance values</param>
        /// <param name="panelThicknessFromStructuralLayer">Is panel thickness from structural layer</param>
        /// <returns>Returns true if the script is runed, otherwise false</returns>
        bool IAnalyticalAutomationCallback.RunPhysicalToAnalyticalScript(Document doc, ISet<ElementId> selectedElements, IList<ToleranceParam> toleranceParams, bool panelThicknessFromStructuralLayer)
        {
            // If the collection of selected elements is empty - show message
            if (selectedElements == null || selectedElements.Count == 0)
            {
                // An empty or null selection shows a dialog and reports that the script did not
                // run.
                PathDynamoScriptInput.ShowNoElementSelectedDialog();

                return false;
            }

            // If Dynamo is runnning - show message
            if (IsDynamoRunning())
            {
                ShowDynamoRunningDialog();

                return false;
            }

            UIApplication uiApplication = new UIApplication(doc.Application);
            Guid scriptId = DynamoScriptIdManager.GetScriptId(DynamoScriptType.PhyToAnScript);
            Guid selectionNodeId = DynamoScriptIdManager.GetNodeId(DynamoNodeType.PhyToAnSelectionNode);
            // The path is resolved the same way as in GetToleranceParams, so both methods work on
            // the same script file.
            string scriptPath = PathDynamoScriptInput.GetScriptPath(uiApplication, scriptId, selectionNodeId);

            // Check if the file exists
            if (!File.Exists(scriptPath))
            {
                // Here a missing script shows a dialog, whereas GetToleranceParams returns
                // silently.
                PathDynamoScriptInput.ShowScriptNotFoundDialog();

                return false;
            }

            // Read tolerance values
            Dictionary<ToleranceType, DynamoNodeType> toleranceNodeList = new Dictionary<ToleranceType, DynamoNodeType>
            {
                { ToleranceType.InPlan, DynamoNodeType.PhyToAnInPlanToleranceNode },
                { ToleranceType.ColumnsWalls, DynamoNodeType.PhyToAnColumnsAndWallsToleranceNode },
                { ToleranceType.Floors, DynamoNodeType.PhyToAnFloorsToleranceNode },
                { ToleranceType.Beams, DynamoNodeType.PhyToAnBeamsToleranceNode },
                { ToleranceType.InPlanPanels, DynamoNodeType.PhyToAnInPlanPanelToleranceNode }
            };
            // The panel-thickness flag is always sent. Tolerance nodes are overridden only for
            // types present in toleranceParams; for missing types the graph keeps its own values.
            Dictionary<DynamoNodeType, object> nodesValues = new Dictionary<DynamoNodeType, object>();
            nodesValues.Add(DynamoNodeType.PanelThicknessFromStructuralLayerNode, panelThicknessFromStructuralLayer);

            // Any supplied tolerance that is almost zero aborts the whole run with false. This
            // happens without a dialog and before the progress window opens.
            foreach (KeyValuePair<ToleranceType, DynamoNodeType> keyPair in toleranceNodeList)
            {
                var toleranceParam = toleranceParams.FirstOrDefault(x => x.Type == keyPair.Key);
                if (toleranceParam != null)
                {
                    if (MathComparisonUtils.IsAlmostZero(toleranceParam.Value))
                    {
                        return false;
                    }
                    nodesValues.Add(keyPair.Value, toleranceParam.Value);
                }
            }

            List<ElementId> selectedElementsList = selectedElements.ToList();
            DynamoScriptInput dynamoScriptInput = new PathDynamoScriptInput(scriptPath, selectedElementsList, selectionNodeId, nodesValues);
            dynamoScriptInput.NumberOfSteps = PHYSICAL_TO_ANALYTICAL_SCRIPT_NUMBER_OF_STEPS;
            ProgressWindow.StartStatusWindow(dynamoScriptInput);

            // The set holds the ids of BoundaryConditions whose host is an AnalyticalOpening, not
            // the ids of the openings. It is filled before the script runs so that an id missing
            // afterwards shows the run removed it.
            HashSet<ElementId> analyticalOpeningIds = new HashSet<ElementId>();
            IList<Element> bcCollector = new FilteredElementCollector(doc)
                .WhereElementIsNotElementType().OfClass(typeof(BoundaryConditions))
                .ToElements();
            foreach (Element ele in bcCollector)
            {
                if (ele is BoundaryConditions bc)
                {
                    if (doc.GetElement(bc.HostElementId) is AnalyticalOpening opening)
                    {
                        analyticalOpeningIds.Add(ele.Id);
                    }
                }
            }

            // The GraphInfo result is not used; success is judged only by whether the user
            // cancelled.
            DynamoScriptPlayer.Instance.RunScriptSynchronously(doc, dynamoScriptInput);

            // Captured before CloseStatusWindow so the cancel state read is the one from this run.
            bool needDeletedCleanup = !ProgressWindow.OperationCanceled;

            ProgressWindow.CloseStatusWindow();
            // The deletion check is skipped when the run was cancelled or when no boundary
            // condition was hosted on an opening.
            if (needDeletedCleanup && analyticalOpeningIds.Count > 0)
            {
                // The current boundary-condition ids are collected again and compared with the
                // earlier record.
                ICollection<ElementId> col = new FilteredElementCollector(doc)
                .WhereElementIsNotElementType().OfClass(typeof(BoundaryConditions))
                .ToElementIds();
                bool deleted = false;
                // One missing id is enough to post the warning, so the loop stops at the first one
                // found.
                foreach (ElementId id in analyticalOpeningIds)
                {
                    if (!col.Contains(id))
                    {
                        deleted = true;
                        break;
                    }
                }
                if (deleted)
                {
                    // The transaction only exists to post the warning; it makes no model changes
                    // of its own.
                    using (Transaction trans = new Transaction(doc, Resources.R149))
                    {
                        FailureHandlingOptions failureHandlingOptions = trans.GetFailureHandlingOptions();
                        // With modal handling off and delayed mini warnings on, the warning
                        // appears in Revit's non-blocking warning display after commit instead of
                        // in a modal dialog.
                        failureHandlingOptions.SetForcedModalHandling(false);
                        failureHandlingOptions.SetDelayedMiniWarnings(true);
                        trans.Start();
                        // Posts the definition registered in FailureMessages.Register; the
                        // variable name does not match what it posts.
                        FailureMessage renameFailure = new FailureMessage(FailureMessages.OpeningsBCsDeleted);
                        doc.PostFailure(renameFailure);
                        trans.Commit(failureHandlingOptions);
                    }
                }
            }

            // True means the run was not cancelled, whether or not any boundary conditions were
            // removed.
            return needDeletedCleanup;
        }

        private void ShowDynamoRunningDialog()
        {
            // A fixed Id lets this dialog be told apart from other TaskDialogs.
            string taskDialogId = "TaskDialog_AnalyticalAutomationTools_DynamoRunning";
            TaskDialog taskDialog = new TaskDialog(Resources.R149)
            {
                Id = taskDialogId,
                MainInstruction = Resources.R153,
                FooterText = "<a href=\"#\">" + Resources.String_TaskDialogHelpText + "</a>",
                // Need to set it to true so that Hide() would work - message boxes can only send the close command if this is true
                AllowCancellation = true,
                CommonButtons = TaskDialogCommonButtons.Close,
                DefaultButton = TaskDialogResult.Close,
                TitleAutoPrefix = false
            };
            // TaskDialog.Show is modal, so the calling command waits until the user closes the
            // dialog.
            taskDialog.Show();
        }

        public bool IsDynamoRunning()
        {
            // Dynamo counts as running whenever its ribbon button is disabled; every run method
            // checks this before starting a script.
            return !DynamoRevitApp.DynamoButtonEnabled;
        }

        public void UpdateStatusWindowMessage(string msg)
        {
            // Passes the message on to the shared progress window opened by the run methods.
            ProgressWindow.UpdateStatus(msg);
        }

        public bool IsOperationAborted()
        {
            // Lets code outside this class ask whether the user aborted the run shown in the
            // progress window.
            return ProgressWindow.IsOperationAborted();
        }

        #endregion
    }

    /// <summary>
    /// Holds the id of the warning posted when a run removes boundary conditions from analytical
    /// openings. The id stays null until Register is called.
    /// </summary>
    internal class FailureMessages
    {
        private static FailureDefinitionId _openingsBCsDeleted;

        public static FailureDefinitionId OpeningsBCsDeleted
        {
            get { return _openingsBCsDeleted; }
        }

        public static void Register()
        {
            // The null check makes repeated Register calls harmless, so the definition is created
            // only once.
            if (null == _openingsBCsDeleted)
            {
                // A fixed GUID gives the failure definition the same id in every session.
                _openingsBCsDeleted = new FailureDefinitionId(new Guid("BA6A3BFB-C0F5-48F1-8E82-D54DFF90E216"));
                FailureDefinition.CreateFailureDefinition(_openingsBCsDeleted, FailureSeverity.Warning, Resources.R154);
            }
        }
    }
}

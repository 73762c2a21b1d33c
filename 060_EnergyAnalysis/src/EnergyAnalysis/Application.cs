/*
 * Overrides a set of built-in Revit commands at startup and routes each one to a handler here. The
 * commands cover systems analysis, operating schedules, energy settings, selecting the energy data
 * settings element, and two diagnostic commands. Each binding pairs an Executed handler, which
 * opens a dialog or runs checks, with a CanExecute handler that looks at the state of the active
 * document. The systems-analysis path makes sure an energy analysis detail model exists, offering
 * to create one, before it opens its dialog. The model check runs property checks against the
 * model and against two gbXML exports inside rolled-back transactions, then appends a text report
 * in the current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;

namespace EnergyAnalysis
{
    public class Application : Autodesk.Revit.UI.IExternalApplication
    {
        /// <summary>
        /// Set once in OnStartup from the controlled application's version number, and null until
        /// startup has run.
        /// </summary>
        public static string RevitVersion { get; private set; }

        /// <summary>
        /// There is nothing to release at shutdown, so this always reports success.
        /// </summary>
        public Autodesk.Revit.UI.Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Creates every command binding from the startup application object, so the overrides
        /// apply for the whole session. It returns Succeeded unconditionally.
        /// </summary>
        public Autodesk.Revit.UI.Result OnStartup(Autodesk.Revit.UI.UIControlledApplication application)
        {
            RevitVersion = application.ControlledApplication.VersionNumber;

            // The energy-settings override is installed only when this debug mode is not set. When
            // the mode is set, Revit's own handling of that command stays in place.
            if (!Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EAM_LegacySettings"))
            {
                AddInCommandBinding cmdBinding3 = application.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_CEA_VIEW_ENERGY_DATA"));
                cmdBinding3.Executed += (sender, e) =>
                {
                    // If the sender is not a UIApplication, the command silently does nothing.
                    Autodesk.Revit.UI.UIApplication app = sender as Autodesk.Revit.UI.UIApplication;
                    if (app == null)
                    {
                        return;
                    }
                    ShowEnergySettingsWithDockablePaneCheck(app, e.ActiveDocument);
                };
            }

            //the command to check against is "ID_RUN_SYSTEMS_ANALYSIS"
            RevitCommandId revitCommandId = RevitCommandId.LookupCommandId("ID_RUN_SYSTEMS_ANALYSIS");
            // Systems analysis is gated by canExecuteRunEnergyAnalysis and carried out by
            // executeRunEnergyAnalysis.
            AddInCommandBinding cmdBinding = application.CreateAddInCommandBinding(revitCommandId);
            cmdBinding.Executed += executeRunEnergyAnalysis;
            cmdBinding.CanExecute += canExecuteRunEnergyAnalysis;

            RevitCommandId revitCommandId2 = RevitCommandId.LookupCommandId("ID_OPERATING_SCHEDULES");
            AddInCommandBinding cmdBinding2 = application.CreateAddInCommandBinding(revitCommandId2);
            cmdBinding2.Executed += executeOperatingSchedules;
            cmdBinding2.CanExecute += canExecuteOperatingSchedules;

            // This command is wired to the same pair of handlers as the ordinary operating
            // schedules command, so the two behave identically.
            RevitCommandId revitCommandId2b = RevitCommandId.LookupCommandId("ID_OPERATING_SCHEDULES_JOURNAL_IGNORED");
            AddInCommandBinding cmdBinding2b = application.CreateAddInCommandBinding(revitCommandId2b);
            cmdBinding2b.Executed += executeOperatingSchedules;
            cmdBinding2b.CanExecute += canExecuteOperatingSchedules;

            AddInCommandBinding cmdBinding3b = application.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_CHECK_EAM"));
            cmdBinding3b.Executed += ExecuteCheckEAM;
            cmdBinding3b.CanExecute += CanExecuteCheckEAM;

            AddInCommandBinding cmdBinding3c = application.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_SHRINKER_EAM"));
            cmdBinding3c.Executed += ExecuteShrinker;
            // The shrinker command is always enabled, even with no document open.
            cmdBinding3c.CanExecute += (sender, e) =>
            {
                e.CanExecute = true;
            };

            AddInCommandBinding cmdBinding4 = application.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_SELECT_EAM_SETTINGS"));
            // Replaces the current selection with the single EnergyDataSettings element of the
            // active document.
            cmdBinding4.Executed += (sender, e) =>
            {
                Autodesk.Revit.UI.UIApplication app = sender as Autodesk.Revit.UI.UIApplication;
                Autodesk.Revit.UI.UIDocument? doc = app?.ActiveUIDocument;
                // With no active UI document there is no selection to change.
                if (doc == null)
                {
                    return;
                }
                var settings = EnergyDataSettings.GetEnergyDataSettings(e.ActiveDocument);
                // SetElementIds replaces the selection rather than adding to it, so afterwards
                // exactly this one element is selected.
                HashSet<Autodesk.Revit.DB.ElementId> list = new HashSet<Autodesk.Revit.DB.ElementId>
                {
                    settings.Id
                };
                doc.Selection.SetElementIds(list);
            };
            cmdBinding4.CanExecute += (sender, e) =>
            {
                e.CanExecute = true;
            };
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Enables the command only when a document is open and not currently modifiable.
        /// IsModifiable is true while a transaction is open, and the execute handler may need to
        /// start its own transaction.
        /// </summary>
        private void canExecuteRunEnergyAnalysis(object? sender, Autodesk.Revit.UI.Events.CanExecuteEventArgs e)
        {
            var app = sender as Autodesk.Revit.UI.UIApplication;
            if (app == null)
            {
                e.CanExecute = false;
                return;
            }
            // this doesn't make any sense unless someone is editing a project	
            if (app.ActiveUIDocument != null)
            {
                if (app.ActiveUIDocument.Document.IsModifiable)
                {
                    e.CanExecute = false;
                }
                else
                {
                    e.CanExecute = true;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Looks for the main energy analysis detail model. If there is none, it asks the user,
        /// creates the model in its own transaction, and then shows SystemAnalysisDialog. If the
        /// user cancels or creation fails in an expected way, the command ends with no dialog.
        /// </summary>
        private void executeRunEnergyAnalysis(object? sender, Autodesk.Revit.UI.Events.ExecutedEventArgs e)
        {
            var doc = e.ActiveDocument;
            if (doc == null)
            {
                return;
            }

            var detailModel = Autodesk.Revit.DB.Analysis.EnergyAnalysisDetailModel.GetMainEnergyAnalysisDetailModel(doc);
            var hasDetailModel = detailModel != null;
            if (!hasDetailModel)
            {
                // The same id names the dialog and keys its do-not-show-again choice, so the
                // user's suppression setting is stored under this name.
                string dialogInstanceId = "TaskDialog_SystemsAnalysis_RequireEAM";

                Autodesk.Revit.UI.TaskDialog systemAnalysisTaskDialog = new Autodesk.Revit.UI.TaskDialog(Properties.Resources.StringMissingEAMTitle)
                {
                   Id = dialogInstanceId,
                   TitleAutoPrefix = false,
                   MainInstruction = Properties.Resources.StringMissingEAMMainInstruction,
                   CommonButtons = TaskDialogCommonButtons.Cancel,
                   FooterText = $"<a href=\"#\">{Properties.Resources.StringMissingEAMHelpTxt}</a>"
                };

                systemAnalysisTaskDialog.EnableDoNotShowAgain(dialogInstanceId, true, Properties.Resources.StringMissingEAMChkBoxTxt);

                systemAnalysisTaskDialog.AddCommandLink(Autodesk.Revit.UI.TaskDialogCommandLinkId.CommandLink1, Properties.Resources.StringMissingEAMOptionTxt);

                Autodesk.Revit.UI.TaskDialogResult result = systemAnalysisTaskDialog.Show();

                // Only Cancel stops here. Choosing the command link, or any other result, falls
                // through to creating the model.
                if (result == Autodesk.Revit.UI.TaskDialogResult.Cancel)
                {
                    return;
                }
            }

            // Reaching this point without a model means the user chose to create one.
            if (!hasDetailModel)
            {
                using (Transaction t = new Transaction(doc, "Create Energy Analysis Model"))
                {
                    t.Start();
                    try
                    {
                        var newModel = Autodesk.Revit.DB.Analysis.EnergyAnalysisDetailModel.Create(doc);
                        t.Commit();
                    }
                    catch (Exception ex) when (ex is Autodesk.Revit.Exceptions.ArgumentException || ex is Autodesk.Revit.Exceptions.OperationCanceledException || ex is Autodesk.Revit.Exceptions.InvalidOperationException)
                    {
                        // Argument, cancellation and invalid-operation errors end the command
                        // quietly. The transaction is disposed without a commit, so no model is
                        // kept and no dialog opens.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is posted as a debug warning and then rethrown, so
                        // Revit still sees the failure.
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("unexpected exception: " + ex.Message, "Energy Analysis", "2020/01/30");
                        throw;
                    }
                }
            }

            // The dialog gets the document whether the model already existed or was just created.
            var dialog = new Dialogs.SystemAnalysisDialog(doc);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Applies the same gate as systems analysis, but also disables the command in family
        /// documents.
        /// </summary>
        private void canExecuteOperatingSchedules(object? sender, Autodesk.Revit.UI.Events.CanExecuteEventArgs e)
        {
            var app = sender as Autodesk.Revit.UI.UIApplication;
            if (app == null)
            {
                e.CanExecute = false;
                return;
            }
            if (app.ActiveUIDocument != null && !app.ActiveUIDocument.Document.IsModifiable && !app.ActiveUIDocument.Document.IsFamilyDocument)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void executeOperatingSchedules(object? sender, Autodesk.Revit.UI.Events.ExecutedEventArgs e)
        {
            // There is no null check here. canExecuteOperatingSchedules enables the command only
            // when an active UI document exists.
            var app = e.ActiveDocument;
            Dialogs.ScheduleSettingsDialog dialog = new Dialogs.ScheduleSettingsDialog(app);
            dialog.ShowDialog();
        }

        /// <summary>
        /// The model check is always enabled. ExecuteCheckEAM reports a missing model itself.
        /// </summary>
        private void CanExecuteCheckEAM(object? sender, Autodesk.Revit.UI.Events.CanExecuteEventArgs e)
        {
            e.CanExecute = true;
        }
        private void ExecuteCheckEAM(object? sender, Autodesk.Revit.UI.Events.ExecutedEventArgs e)
        {
            try
            {
                var results = new FilteredElementCollector(e.ActiveDocument).OfClass(typeof(EnergyAnalysisDetailModel)).ToElements();
                var list = results.ToList();
                // Zero models and several models both produce the same "could not find eam"
                // warning, so the checks never run against an ambiguous set.
                if (list.Count == 1)
                {
                    var first = list.First();
                    if (first is EnergyAnalysisDetailModel eam)
                    {
                        List<(string, List<string>)> regressionGroups = new List<(string, List<string>)>();
                        List<(string, List<string>)> issueGroups = new List<(string, List<string>)>();
                        foreach (PropertyTesting.EAMProperty eamProperty in PropertyTesting.EamProps.EAMProperties)
                        {
                            var regressions = new List<string>();

                            // Each check is isolated: a throwing check becomes its own regression
                            // entry, with message and stack trace, and the loop goes on to the
                            // next property.
                            try
                            {
                                regressions.AddRange(eamProperty.Check(e.ActiveDocument, eam));
                            }
                            catch (Exception ex)
                            {
                                regressionGroups.Add(("test regression: " + eamProperty.Why, new List<string>
                                {
                                    "unexpected exception: " + ex.Message + " " + ex.StackTrace
                                }));
                            }

                            if (regressions.Any())
                            {
                                if (eamProperty.TODO == null)
                                {
                                    regressionGroups.Add((("regression: " + eamProperty.Why), regressions.ToList()));
                                }
                                else
                                {
                                    issueGroups.Add(($"issue: {eamProperty.Why} ({eamProperty.TODO})", regressions.ToList()));
                                }
                            }
                        }

                        {
                            // The export and the checks run inside a transaction that is rolled
                            // back at the end of this block, so any changes they make to the
                            // document are discarded.
                            using var txn = new Transaction(e.ActiveDocument, "create EAM");
                            txn.Start();

                            var atfFilename = "property-generated-atf-gbxml.xml";
                            var path = Path.Combine(Directory.GetCurrentDirectory(), atfFilename);
                            // The file is written to the process's current directory, and the same
                            // path is passed to every check.
                            e.ActiveDocument.Export(Directory.GetCurrentDirectory(), atfFilename, new GBXMLExportOptions { ForceGbXMLExport = ForceGbxmlExportMode.ATF });
                            foreach (PropertyTesting.GbxmlProperty prop in PropertyTesting.GbxmlProps.GbxmlProperties)
                            {
                                var regressions = new List<string>();

                                try
                                {
                                    regressions.AddRange(prop.Check(e.ActiveDocument, eam, path));
                                }
                                catch (Exception ex)
                                {
                                    regressionGroups.Add(("ATF test regression: " + prop.Why, new List<string>
                                    {
                                        "unexpected exception: " + ex.Message + " " + ex.StackTrace
                                    }));
                                }

                                if (regressions.Any())
                                {
                                    if (prop.TODO_ATF == null)
                                    {
                                        regressionGroups.Add((("ATF regression: " + prop.Why), regressions.ToList()));
                                    }
                                    else
                                    {
                                        issueGroups.Add(($"ATF issue: {prop.Why} ({prop.TODO_ATF})", regressions.ToList()));
                                    }
                                }
                            }

                            // Discards whatever the ATF export and its checks changed before the
                            // AIM export starts from the same document state.
                            txn.RollBack();
                        }
                        {
                            // Repeats the ATF pass in AIM mode under a different file name, so the
                            // two exports don't share a file.
                            using var txn = new Transaction(e.ActiveDocument, "export gbxml");
                            txn.Start();

                            var aimFilename = "property-generated-gbxml.xml";
                            var path = Path.Combine(Directory.GetCurrentDirectory(), aimFilename);
                            e.ActiveDocument.Export(Directory.GetCurrentDirectory(), aimFilename, new GBXMLExportOptions { ForceGbXMLExport = ForceGbxmlExportMode.AIM });
                            foreach (PropertyTesting.GbxmlProperty prop in PropertyTesting.GbxmlProps.GbxmlProperties)
                            {
                                var regressions = new List<string>();

                                try
                                {
                                    regressions.AddRange(prop.Check(e.ActiveDocument, eam, path));
                                }
                                catch (Exception ex)
                                {
                                    regressionGroups.Add(("AIM (legacy) test regression: " + prop.Why, new List<string>
                                    {
                                        "unexpected exception: " + ex.Message + " " + ex.StackTrace
                                    }));
                                }

                                if (regressions.Any())
                                {
                                    if (prop.TODO_AIM == null)
                                    {
                                        regressionGroups.Add((("AIM (legacy) regression: " + prop.Why), regressions.ToList()));
                                    }
                                    else
                                    {
                                        issueGroups.Add(($"AIM (legacy) issue: {prop.Why} ({prop.TODO_AIM})", regressions.ToList()));
                                    }
                                }
                            }

                            txn.RollBack();
                        }

                        // Caps the number of entries printed per group, not characters per line.
                        // For example, a group with 250 entries prints 200 lines and then "...50
                        // more".
                        const int lineWidth = 200;

                        var reportPath = Path.Combine(Directory.GetCurrentDirectory(), "gbxml-property-diagnostic.txt");

                        // Appending means reports from repeated runs accumulate in one file.
                        // Concat puts all regression groups ahead of the issue groups.
                        using (var log = File.AppendText(reportPath))
                        {
                            log.WriteLine($"issues in " + e.ActiveDocument.PathName);
                            foreach ((string kind, List<string> issues) in regressionGroups.Concat(issueGroups))
                            {
                                log.WriteLine(kind);
                                foreach (var issue in issues.Take(lineWidth))
                                {
                                    log.WriteLine($"  {issue}");
                                }
                                if (issues.Count > lineWidth)
                                {
                                    log.WriteLine($"  ...{issues.Count - lineWidth} more");
                                }
                                // Flushes after each group, so the groups already written reach
                                // the file even if a later write throws.
                                log.Flush();
                            }
                            log.Close();
                        }

                        // Only the heading of the first regression group goes into the warning.
                        // Known issues on their own never raise a warning.
                        if (regressionGroups.Count > 0)
                        {
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(regressionGroups.First().Item1 + ", for details see " + reportPath, "Alex Morgan", "2023/11/10");
                        }
                    }
                    else
                    {
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("could not find eam", "Alex Morgan", "2023/11/10");
                    }
                }
                else
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("could not find eam", "Alex Morgan", "2023/11/10");
                }
            }
            catch (Exception ex)
            {
                // Any failure not caught per check, such as an export or a report write, is posted
                // as a warning and rethrown.
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("unexpected exception: " + ex.Message + " " + ex.StackTrace, "Alex Morgan", "2023/11/10");
                throw;
            }
        }

        private void ExecuteShrinker(object? sender, Autodesk.Revit.UI.Events.ExecutedEventArgs e)
        {
            // Passes the active document straight to the dialog. The command's CanExecute enables
            // it in every state.
            var dialog = new PropertyTests.ShrinkerDialog(e.ActiveDocument);
            dialog.ShowDialog();
        }

        /// <summary>
        /// When the energy dockable pane is shown, asks before opening the settings dialog. OK
        /// hides the pane and then opens the modal dialog, while any other answer opens nothing and
        /// leaves the pane as it is. When the pane is not shown, the dialog opens directly.
        /// </summary>
        private void ShowEnergySettingsWithDockablePaneCheck(Autodesk.Revit.UI.UIApplication application, Autodesk.Revit.DB.Document doc)
        {
            var dockablePaneId = new Autodesk.Revit.UI.DockablePaneId(new Guid("{9E6DBF1E-059A-47DE-A872-794E0E756582}"));
            var dockablePane = application.GetDockablePane(dockablePaneId);

            //Check if DockablePane is open, in which case the non-listed ES window cannot be opened
            if (dockablePane != null && dockablePane.IsShown())
            {
                Autodesk.Revit.UI.TaskDialog taskDialog = new Autodesk.Revit.UI.TaskDialog(Properties.Resources.StringEMGOpenedTitle)
                {
                    MainInstruction = Properties.Resources.StringEMGOpenedInstruction,
                    MainContent = Properties.Resources.StringEMGOpenedContent,
                    CommonButtons = Autodesk.Revit.UI.TaskDialogCommonButtons.Ok | Autodesk.Revit.UI.TaskDialogCommonButtons.Cancel,
                    DefaultButton = Autodesk.Revit.UI.TaskDialogResult.Ok
                };
                var result = taskDialog.Show();

                if (result == Autodesk.Revit.UI.TaskDialogResult.Ok)
                {
                    // Hides the pane first, so the pane and the settings window are never open
                    // together.
                    dockablePane.Hide();
                    Dialogs.EnergySettings.EnergySettingsDialog energySettingsDialog = new Dialogs.EnergySettings.EnergySettingsDialog(doc);
                    energySettingsDialog.ShowDialog();
                }
            }
            else
            {
                Dialogs.EnergySettings.EnergySettingsDialog energySettingsDialog = new Dialogs.EnergySettings.EnergySettingsDialog(doc);
                energySettingsDialog.ShowDialog();
            }
        }
    }
}

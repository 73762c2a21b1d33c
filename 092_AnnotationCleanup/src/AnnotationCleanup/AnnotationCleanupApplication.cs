/*
 * Registers the add-in's annotation cleanup commands with Revit and sends each one to a handler
 * when it runs. OnStartup pairs each command id with an enable check and an action, looks the id
 * up, and binds both to the command; an id that does not resolve, or a binding that cannot be
 * created, is skipped without notice. Enable checks run only once an active UIDocument exists, and
 * run handlers pass that document to short wrappers that forward to AnnotationCleanupCommands,
 * TagAsReference or the include-categories dialog. OnStartup also subscribes the TagAsReference
 * document-changed and document-closing handlers, and OnShutdown removes the same two.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UIFrameworkServices;
using Autodesk.AnnotationCleanupUI.GUI;
using View = Autodesk.Revit.DB.View;

namespace AnnotationCleanup
{
    /// <summary>
    /// One entry in the command table: the Revit command id string, plus the enable check taking a
    /// UIDocument and CanExecuteEventArgs and the action taking a UIDocument, both later called
    /// from the binding's events.
    /// </summary>
    public class CommandData
    {
        public String CommandId;
        public CanExecuteFunc CanExecuteFunc;
        public ExecuteFunc ExecuteFunc;
    }
    public class AnnotationCleanupApplication : IExternalApplication
    {
        #region UI Commands

        public static string AnnotationsCleanupOptionsReferenceViewName = "";

        public Result OnStartup(UIControlledApplication uiApp)
        {
            // These commands are only available if the user has a document open. 
            var commandDatalist = new List<CommandData>
            {
                new CommandData
                {
                    // Each id string must name a command Revit knows; LookupCommandId returns null
                    // otherwise, and the loop below then binds nothing for that entry.
                    CommandId = "ID_ANNOTATION_CLEANUP",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationCleanupExecuteFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_CSV",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationCleanupCSVExecuteFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_BITMAP",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationCleanupBitmapExecuteFunc
                },
                
                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_BITMAP_BBOX",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationCleanupBBoxBitmapExecuteFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_BITMAP_VIEW",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationCleanupGenerateBitmapsForViewFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_BITMAP_TAGS",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationCleanupGenerateBitmapsForTagsFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_BITMAP_HOSTS",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationCleanupGenerateBitmapsForHostsFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_OPTIONS_SHOW",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupOptionsShowFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_OPEN_BASEDIR",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupOpenBasedir
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_CLEAN_BASEDIR",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupCleanAndOpenBaseDir
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_OPEN_ADDINDIR",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupOpenAddinDir
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_OPTIONS_LOAD",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupOptionsLoadFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_TAG_AS_REFERENCE_PY",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupTagAsReferencePY
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_TAG_AS_REFERENCE_CS",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupTagAsReferenceCS
                },

                new CommandData
                {
                    CommandId = "ID_ISOLATE_ANNOTATIONS_INCLUDE_CATEGORIES",
                    CanExecuteFunc = CanExecuteIncludeCategoriesFunction,
                    ExecuteFunc = AnnotationsCleanupOptionsIncludeCategoriesFunc
                },

                new CommandData
                {
                    CommandId = "ID_ANNOTATION_CLEANUP_EXTRACT_TAGGED_VIEWS",
                    CanExecuteFunc = CanExecuteFunction,
                    ExecuteFunc = AnnotationsCleanupExtractDataFromTaggedViewsFunc
                }
            };

            // Annotation Cleanup Commands
            foreach (var cmdData in commandDatalist)
            {
                // The id is resolved at startup, so a command added to the table only works if its
                // id exists in the running Revit.
                RevitCommandId revitCommandId = RevitCommandId.LookupCommandId(cmdData.CommandId);
                if (revitCommandId != null)
                {
                    // Taking over the command through an add-in binding is what routes its
                    // CanExecute and Executed events to the delegates attached below.
                    AddInCommandBinding commandBinding = uiApp.CreateAddInCommandBinding(revitCommandId);
                    if (commandBinding != null)
                    {
                        // The anonymous delegate captures cmdData; since C# 5 a foreach variable
                        // is fresh on each pass, so each binding calls its own entry's functions
                        // rather than the last one's.
                        commandBinding.CanExecute += delegate (object sender, CanExecuteEventArgs ceea)
                        {
                            // Both flags start false so the command stays disabled whenever there
                            // is no active UI document and the early return is taken.
                            ceea.CanExecute = false;
                            ceea.IsAllowedInEditMode = false;

                            UIApplication app = sender as UIApplication;
                            var uidoc = app?.ActiveUIDocument;
                            if (uidoc == null)
                                return;

                            // The entry's check may then turn the flags on: CanExecuteFunction
                            // always enables both, while CanExecuteIncludeCategoriesFunction does
                            // so only for certain active views.
                            cmdData.CanExecuteFunc(uidoc, ceea);
                        };
                        // Runs the entry's action, with the same active-document guard as the
                        // enable check.
                        commandBinding.Executed += delegate (object sender, ExecutedEventArgs eea)
                        {
                            //try catch for Annotation commands. Exceptions can be unhandled by the command addin in release mode.
                            try
                            {
                                UIApplication app = sender as UIApplication;
                                var uidoc = app?.ActiveUIDocument;
                                if (uidoc == null)
                                    return;

                                // The action receives the active UIDocument of the application
                                // that raised the event.
                                cmdData.ExecuteFunc(app.ActiveUIDocument);
                            }
                            catch (Exception ex)
                            {
                                // Any exception from an action is caught here and reported through
                                // DebugWarnService with its message, so it does not escape from
                                // the event handler back into Revit.
                                DebugWarnService.warn($"Annotation command failed with...\n Exception: {ex.Message}", "Sam Sample", "08/5/2025", 89, "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\AnnotationCleanup\\Main\\AnnotationCleanupApplication.cs");
                            }

                        };
                    }
                }
            }

            // TaS
            uiApp.ControlledApplication.DocumentChanged += TagAsReference.TagAsReferenceExternalEventHandler.OnDocumentChanged;
            // Both TagAsReference handlers are static, so the unsubscribe in OnShutdown can remove
            // exactly these delegates.
            uiApp.ControlledApplication.DocumentClosing += TagAsReference.TagAsReferenceExternalEventHandler.OnDocumentClosing;

            // Succeeded is returned even when some command ids could not be bound.
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication uiApp)
        {
            // Removing the same static handlers stops them from being called for document changes
            // and closings after the add-in shuts down.
            uiApp.ControlledApplication.DocumentChanged -= TagAsReference.TagAsReferenceExternalEventHandler.OnDocumentChanged;
            uiApp.ControlledApplication.DocumentClosing -= TagAsReference.TagAsReferenceExternalEventHandler.OnDocumentClosing;

            return Result.Succeeded;
        }
        #endregion UI Commands

        /// <summary>
        /// Thin wrappers over TaskDialog.Show; the three named variants differ only in the fixed
        /// title string they pass.
        /// </summary>
        public static void ShowDialog(string title, string message) => TaskDialog.Show(title, message);
        public static void ShowWarningDialog(string message) => TaskDialog.Show("AnnotationCleanupWarning", message);
        public static void ShowInformationDialog(string message) => TaskDialog.Show("AnnotationCleanupInformation",
            message);
        public static void ShowErrorDialog(string message) => TaskDialog.Show("AnnotationCleanupError", message);
        /// <summary>
        /// Used by almost every command: enables it and allows it in edit mode unconditionally,
        /// relying on the caller's earlier active-document check for the only restriction.
        /// </summary>
        private void CanExecuteFunction(UIDocument uiDoc, CanExecuteEventArgs e)
        {
            e.CanExecute = true;

            e.IsAllowedInEditMode = true;
        }

        /// <summary>
        /// True only for floor, ceiling, area and engineering plans; a null view gives false.
        /// </summary>
        private bool IsPlanView(View view)
        {
            if (view == null)
                return false;

            return view.ViewType == ViewType.FloorPlan
                || view.ViewType == ViewType.CeilingPlan
                || view.ViewType == ViewType.AreaPlan
                || view.ViewType == ViewType.EngineeringPlan;
        }

        /// <summary>
        /// Returns false whenever either debug mode is set, before looking at the view. Otherwise
        /// it accepts a wider set of view types that includes all four plan types, plus detail,
        /// sheet, drafting, elevation, legend, section and 3D views.
        /// </summary>
        private bool AllowedByIsolateAnnotations(View view)
        {
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DisableIsolateAnnotations") ||
                Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableOptimizeAnnotations"))
                return false;

            if (view == null)
                return false;

            return view.ViewType == ViewType.AreaPlan
                || view.ViewType == ViewType.CeilingPlan
                || view.ViewType == ViewType.Detail
                || view.ViewType == ViewType.DrawingSheet
                || view.ViewType == ViewType.DraftingView
                || view.ViewType == ViewType.Elevation
                || view.ViewType == ViewType.EngineeringPlan
                || view.ViewType == ViewType.FloorPlan
                || view.ViewType == ViewType.Legend
                || view.ViewType == ViewType.Section
                || view.ViewType == ViewType.ThreeD;
        }

        /// <summary>
        /// Plan views pass through IsPlanView even when a debug mode turns
        /// AllowedByIsolateAnnotations off, for example a floor plan with DisableIsolateAnnotations
        /// set stays enabled while a section view with the same mode is disabled. A null document
        /// or active view leaves both flags false.
        /// </summary>
        private void CanExecuteIncludeCategoriesFunction(UIDocument uiDoc, CanExecuteEventArgs e)
        {
            e.CanExecute = false;
            e.IsAllowedInEditMode = false;

            View activeView = uiDoc?.Document?.ActiveView;
            if (IsPlanView(activeView) || AllowedByIsolateAnnotations(activeView))
            {
                e.CanExecute = true;
                e.IsAllowedInEditMode = true;
            }
        }

        #region Add-In command stubs
        
        /// <summary>
        /// Returns the folder holding this add-in's assembly, taken from the executing assembly's
        /// file location.
        /// </summary>
        internal static String GetAssemblyDirectory()
        {
            var assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return assemblyDir;
        }

        /// <summary>
        /// This and the next three wrappers call the same cleanup routine and differ only in which
        /// one of the three output flags, if any, is true.
        /// </summary>
        private void AnnotationCleanupExecuteFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.CleanupAnnotations(uiDoc, dumpCSV: false, dumpBitmap: false, dumpBBoxBitmap: false);
        }

        private void AnnotationCleanupCSVExecuteFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.CleanupAnnotations(uiDoc, dumpCSV: true, dumpBitmap: false, dumpBBoxBitmap: false);
        }

        private void AnnotationCleanupBitmapExecuteFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.CleanupAnnotations(uiDoc, dumpCSV: false, dumpBitmap: true, dumpBBoxBitmap: false);
        }

        private void AnnotationCleanupBBoxBitmapExecuteFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.CleanupAnnotations(uiDoc, dumpCSV: false, dumpBitmap: false, dumpBBoxBitmap: true);
        }

        private void AnnotationsCleanupOptionsLoadFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.LoadAndApplyAnnotationCleanupOptions(uiDoc.Document);
        }

        private void AnnotationsCleanupOptionsShowFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.ShowLoadedAnnotationCleanupOptions(uiDoc.Document);
        }

        private void AnnotationsCleanupOptionsIncludeCategoriesFunc(UIDocument uiDoc)
        {
            // The transaction group brackets the dialog, whose constructor commits one transaction
            // and whose Apply button commits another, so they can be merged afterwards.
            using (var group = new TransactionGroup(uiDoc.Document, Properties.Resources.String_IncludeCategories))
            {
                group.Start();
                // User can make changes apply Apply or discard them by click Cancel
                var includeCategoriesDialog = new AnnotationCleanupIncludeCategoriesDialog(uiDoc.Application, uiDoc.Document);
                // ShowDialog returns a nullable bool; only an explicit true, set by the dialog's
                // Apply handler, counts as applied.
                var dialogResult = includeCategoriesDialog.ShowDialog();

                // Handle result from the dialog box  
                if (dialogResult != null && dialogResult == true)
                {
                    // Apply changes
                    Autodesk.Revit.DB.AnnotationCleanup.CategoriesToCleanChanged(uiDoc.Document);
                }
                // Assimilate merges every transaction committed inside the group into a single
                // undo step; it runs after Apply and after Cancel alike, so the constructor's
                // initializing transaction is merged in either case.
                group.Assimilate();
            }
        }

        private void AnnotationsCleanupOptionsZoomedBitmapFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.GenerateZoomedBitmaps(uiDoc);
        }

        private void AnnotationsCleanupTagAsReferencePY(UIDocument uiDoc)
        {
            TagAsReference.ExecutePython(uiDoc);
        }

        private void AnnotationsCleanupTagAsReferenceCS(UIDocument uiDoc)
        {
            TagAsReference.ExecuteCS(uiDoc);
        }

        private void AnnotationCleanupGenerateBitmapsForViewFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.GenerateBitmapsForView(uiDoc, "", null);
        }

        private void AnnotationCleanupGenerateBitmapsForTagsFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.GenerateBitmapsForTagsInView(uiDoc);
        }

        private void AnnotationCleanupGenerateBitmapsForHostsFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.GenerateBitmapsForHostsInView(uiDoc);
        }

        private void AnnotationsCleanupOpenBasedir(UIDocument uiDoc)
        {
            // Passing false asks GetAndCreateBaseOutputDir for the directory without the clean
            // step that the true argument selects.
            var baseDir = AnnotationCleanupCommands.GetAndCreateBaseOutputDir(false);
            // Opens a File Explorer window at the returned path.
            System.Diagnostics.Process.Start("explorer.exe", baseDir);
        }

        private void AnnotationsCleanupCleanAndOpenBaseDir(UIDocument uiDoc)
        {
            // Differs from AnnotationsCleanupOpenBasedir only in passing true to
            // GetAndCreateBaseOutputDir before opening the folder.
            var baseDir = AnnotationCleanupCommands.GetAndCreateBaseOutputDir(true);
            System.Diagnostics.Process.Start("explorer.exe", baseDir);
        }

        private void AnnotationsCleanupOpenAddinDir(UIDocument uiDoc)
        {
            // Opens the folder that holds this add-in's assembly, as found by
            // GetAssemblyDirectory.
            var addinDir = GetAssemblyDirectory();
            System.Diagnostics.Process.Start("explorer.exe", addinDir);
        }

        private void AnnotationsCleanupExtractDataFromTaggedViewsFunc(UIDocument uiDoc)
        {
            AnnotationCleanupCommands.ExtractDataFromTaggedViews(uiDoc);
        }
        #endregion Add-In command stubs
    }
}

/*
 * Bridges an open Revit document and a web page hosted in a WebBrowserControl. The page pulls data
 * by calling getData with a string key, which dispatches to helper classes that mostly return
 * JSON. It pushes changes through setData, which routes each value to the helper that applies it.
 * The host pushes updates back to the page through JavaScript callbacks; the page registers these
 * with the set…Callback methods, which need setWebBrowserControl to have run first. UpdateDoc must
 * supply a document before setData or getData do anything. Failures are logged through
 * ResultsCmdInterface.LogException and not rethrown, so calls from the page get a fallback value
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using System.Windows.Threading;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Autodesk.UI.Windows.WebOnDesktop.Controls;
using ResultsExplorer.Addin;
using Autodesk.ResultsExplorer.Analytics;

namespace ResultsExplorer.Wpf
{
    /// <summary>
    /// With ClassInterfaceType.None, COM generates no class interface, so COM callers reach this
    /// object only through the interfaces it implements, here IHostInterop.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]

    public sealed class HostInterop : IHostInterop
    {
        /// <summary>
        /// Static, so a single flag silences UpdateUiOnDocumentChange for every instance while it
        /// is true.
        /// </summary>
        public static bool doNotUpdateWhenDocumentChange = false;
        private UIDocument _UIDoc;
        private Document _revitDoc;

        private WebBrowserControl _webBrowserControl;

        /// <summary>
        /// Static pane id used by hideDialog; until setDockablePaneId runs it is null and
        /// hideDialog does nothing.
        /// </summary>
        private static DockablePaneId _dockablePaneId;

        /// <summary>
        /// Null until the first UpdateTheme call, so that first call always differs and always
        /// notifies the page.
        /// </summary>
        private UITheme? _themeData;


        /// <summary>
        /// Each callback field is created by its set…Callback method from the page's script
        /// function and stays null until then.
        /// </summary>
        private IJavaScriptCallback _rvtLoadDataUpdatedCallback;

        private IJavaScriptCallback _rvtThemeDataUpdatedCallback;

        private IJavaScriptCallback _rvtAnalysisDisplayStyleDataUpdatedCallback;

        private IJavaScriptCallback _rvtResultsHealthCallback;

        public void SetUIDocument(UIDocument UIDoc)
        {
            _UIDoc = UIDoc;
        }

        public UIDocument GetUIDocument()
        {
            return _UIDoc;
        }

        public Document GetDocument()
        {
            return _revitDoc;
        }

        internal void setWebBrowserControl(WebBrowserControl webBrowserControl)
        {
            _webBrowserControl = webBrowserControl;
        }

        public static void setDockablePaneId(DockablePaneId id)
        {
            _dockablePaneId = id;
        }

        ///<summary>
        ///Set the active revit document and read the templates stored in it.
        ///</summary>
        ///<param name="document">Revit document.</param>
        ///<returns>True if updated, otherwise False.</returns>
        public bool UpdateDoc(Document document, UIDocument UIdocument, bool forceUpdate = false)
        {
            // An update happens when forced or when a different document arrives; for example, the
            // same document with forceUpdate false skips this branch.
            bool updated = forceUpdate || !document.Equals(_revitDoc);
            if (updated)
            {   
                _revitDoc = document;
                _UIDoc = UIdocument;            
                try
                {
                    // Templates are re-read only on a document switch; if reading fails, the new
                    // document is still kept and true is still returned.
                    HostInteropTemplatesStorageHelper.ReadfromStorage(document);
                }
                catch (Exception ex)
                {
                    ResultsCmdInterface.LogException("ReadFromStorage", ex, document);
                }
               
            }
            else if (_UIDoc != null && UIdocument != null && !UIdocument.Equals(_UIDoc))
            {
                _UIDoc = UIdocument;
                updated |= true;
            }
            return updated;
        }

        public void Refresh()
        {
            try
            {
                // Reloading the page makes it request all its data again through getData; the call
                // does nothing when no browser control is set.
                String code = "location.reload();";
                _webBrowserControl?.ExecuteJavascript(code);
            }
            catch (Exception ex)
            {
                ResultsCmdInterface.LogException("Refresh", ex, _revitDoc);
            }
        }

        public void hideDialog()
        {
            // The pane is hidden only when the browser control is attached to a parent, the
            // application is available and a pane id has been set.
            if (_webBrowserControl != null && _webBrowserControl.Parent != null)
            {
                UIControlledApplication uiApp = StartUpApp.GetUIControlledApplication();
                
                if (uiApp != null && _dockablePaneId != null)
                {
                    var pane = uiApp.GetDockablePane(_dockablePaneId);
                    if (pane != null)
                    {
                        pane.Hide();
                    }
                }
            }
        }

        public bool closeDialog()
        {
            bool ret = true;
            try
            {
                // Dispatcher.Invoke runs the action synchronously on the control's thread, so ret
                // holds the action's result before it is returned. With no control set, the method
                // returns true without running anything.
                _webBrowserControl?.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    try
                    {
                        ret = _CloseDialog();
                    }
                    catch (Exception ex)
                    {
                        ret = false;
                        ResultsCmdInterface.LogException("closeDialog Action", ex, _revitDoc);
                    }
                }));
            }
            catch (Exception ex)
            {
                ret = false;
                ResultsCmdInterface.LogException("closeDialog", ex, _revitDoc);
            }
            return ret;
        }

        private bool _CloseDialog()
        {
            return true;
        }

        public void setData(String key, String value)
        {
            try
            {
                // Every key is ignored until UpdateDoc has stored a document.
                if (_revitDoc == null)
                {
                    return;
                }
                // Unknown keys fall through the switch and are ignored without error.
                switch (key)
                {
                    case "uIDataContext":
                        // Perform any necessary result selection actions.
                        HostInteropResultSelectionHelper.SetResultSelection(_revitDoc, value);
                        break;

                    case "selectBy":
                        HostInteropData.SetSelectBy(value);
                        break;
                        
                    case "assignDisplayStyle":
                        HostInteropStyleHelper.AssignDisplayStyleToCheckedResults(value);
                        break;

                    case "displayStyleOverrideProperties":
                        HostInteropStyleOverrideHelper.SetDisplayStyleOverrideProperties(_revitDoc, value);
                        break;

                    case "saveExpandedItems":
                        HostInteropResultSelectionHelper.SaveExpandedItems(value);
                        break;

                    case "addTemplate":
                        HostInteropData.AddTemplate(_revitDoc, value);
                        break;

                    case "removeTemplate":
                        HostInteropData.RemoveTemplate(_revitDoc, value);
                        break;

                    case "selectOnView":
                        // The value is not used; the selection comes from the stored UIDocument.
                        HostInteropData.SelectOnView(_UIDoc);
                        break;

                    case "selectedResultsSetGuid":
                        // new Guid throws a FormatException on a malformed string; the catch below
                        // logs it and the active result set is left unchanged.
                        HostInteropData.ActivateResultSet(_revitDoc, new Guid(value));
                        break;

                    case "removeResultsSet":
                        HostInteropData.RemoveResultSet(_revitDoc, new Guid(value));
                        break;
                }
            }
            catch (Exception ex)
            {
                ResultsCmdInterface.LogException("setData", ex, _revitDoc);
            }
        }

        /// <summary>
        /// Retrieve requested information about Document or Result Type.
        /// </summary>
        /// <param name="key">Type of information requested.</param>
        /// <returns>Serialized data or string, depending on key.</returns>
        public String getData(String key)
        {
            try
            {
                // The page gets an empty string when no document is set, when the key is unknown
                // (falling through to the final return) or when a helper throws.
                if (_revitDoc == null)
                {
                    return "";
                }
                switch (key)
                {
                    case "theme":
                        return HostInteropSettingsHelper.GetTheme();
                    case "language":
                        return HostInteropSettingsHelper.GetLanguage(_revitDoc);
                    case "resultsSets":
                        return HostInteropData.GetResultSetsDataJson();
                    case "selectedResultsSetGuid":
                        return HostInteropData.GetSelectedResultsSetGuid();
                    case "loadCases":
                        return HostInteropLoadsHelper.GetJsonLoadCases(_revitDoc);
                    case "loadCombinations":
                        return HostInteropLoadsHelper.GetJsonLoadCombinations(_revitDoc);
                    case "selectedLoadIds":
                        return HostInteropLoadsHelper.GetJsonSelectedLoadIds();
                    case "resultName":
                        // Each of these three keys makes its own GetResData call and returns one
                        // field of the result.
                        return HostInteropData.GetResData().ResultName;
                    case "resultType":
                        return HostInteropData.GetResData().ResultType;
                    case "resultVendor":
                        return HostInteropData.GetResData().ResultVendor;                        
                    case "resultData":
                        return HostInteropData.GetResultDataJson();
                    case "displayStyles":
                        return HostInteropStyleHelper.GetJsonStyles(_revitDoc);
                    case "displayStyleMap":
                        return HostInteropStyleHelper.GetJsonResultSelectionToDisplayStyleMap();
                    case "displayStyleOverrideProperties":
                        return HostInteropStyleOverrideHelper.GetJsonDisplayStyleOverrideProperties(_revitDoc);
                    case "expandedAccordions":
                        return HostInteropLoadsHelper.GetJsonExpandedAccordions();
                    case "applicationData":
                        return HostInteropApplicationDataHelper.GetJsonApplicationData(_revitDoc);                    
                    case "selectBy":
                        return HostInteropData.GetSelectBy();
                    case "defaultTemplates":
                        return HostInteropData.GetDefaultTemplates(_revitDoc);
                    case "userDefinedTemplates":
                        return HostInteropData.GetUserDefinedTemplates(_revitDoc);
                    case "selectOnView":
                        return HostInteropData.GetSelectOnView();
                    case "resultsExtremeNumericValues":
                        return HostInteropData.GetResultsExtremeNumericValues(_revitDoc);
                    case "resultsHealth":
                        return HostInteropResultsHealthHelper.GetJson(_revitDoc);
                }
            }
            catch (Exception ex)
            {
                ResultsCmdInterface.LogException("getData", ex, _revitDoc);
            }
            return String.Empty;
        }

        public bool LaunchHelp(String contextID)
        {
            bool helpLaunched = true;
            try
            {
                // An empty context id falls back to the dialog's default help topic; a null id is
                // passed on as is.
                if (contextID == "")
                {
                    contextID = "CONC_RESULTS_EXPLORER_DIALOG";
                }
                ContextualHelp contextualHelp = new ContextualHelp(ContextualHelpType.ContextId, contextID);
                contextualHelp.Launch();
            }
            catch (Exception ex)
            {
                helpLaunched = false;
                ResultsCmdInterface.LogException("LaunchHelp", ex, _revitDoc);
            }
            return helpLaunched;
        }
        /// <summary>
        /// Builds a dictionary for the analytics call. For example, outputToCIP("Apply", "X") sends
        /// Action=Apply and Parameters=X and leaves out ParametersEx. A null parameter throws at
        /// Length, which is caught and logged, and false is returned.
        /// </summary>
        public bool outputToCIP(String commandName, String commandParameter = "", String commandParameterEx = "")
        {
            try
            {
                // Collect the usage info, if customer is using CIP
                Dictionary<string, string> _customParameters = new Dictionary<string, string>();
                _customParameters["Action"] = commandName;
                if (commandParameter.Length > 0)
                {
                    _customParameters["Parameters"] = commandParameter;
                }
                if (commandParameterEx.Length > 0)
                {
                    _customParameters["ParametersEx"] = commandParameterEx;
                }
                // The third argument is passed as false.
                ResultsExplorerUIADPAnalytics.Instance.CollectADPData("ResultsExplorerUIAction", _customParameters, false);
                return true;
            }
            catch (Exception ex)
            {
                ResultsCmdInterface.LogException("outputToCIP", ex, _revitDoc);
            }
            return false;
        }

        public void onAppInitialized()
        {
            // The initialization event is journaled only when the test-mode check passes.
            if (DebugModeHelper.IsWebUIResultsExplorerTest())
            {
                JournalHelper.JournalAsyncEvent("Results Explorer Initialized", null);
            }
        }

        public void logJournalEntry(string text)
        {
            JournalHelper.JournalComment(text);
        }

        /// <summary>
        /// Handling document change and sending update to the results explorer.
        /// </summary>
        /// <param name="addedIds"></param>
        /// <param name="deletedIds"></param>
        /// <param name="modifiedIds"></param>
        public void UpdateUiOnDocumentChange(List<ElementId> addedIds, List<ElementId> deletedIds, List<ElementId> modifiedIds)
        {
            // Returns without notifying the page while the static flag is set.
            if (doNotUpdateWhenDocumentChange)
                return;

            // Update for Load Cases/Load Combinations changes
            UpdateDefaultElementsChange(addedIds, deletedIds, modifiedIds);

            // Update for Analysis Display Styles changes
            HostInteropStructuralStylesUpdaterHelper.UpdateStyles(_revitDoc, _rvtAnalysisDisplayStyleDataUpdatedCallback, addedIds, deletedIds, modifiedIds);
        }

        public void UpdateDefaultElementsChange(List<ElementId> addedIds, List<ElementId> deletedIds, List<ElementId> modifiedIds)
        {
            // The page is called only when at least one list has entries. For example, added [101]
            // with the other two lists empty sends ([101], [], []) as arrays of long values.
            if (addedIds.Count > 0 || deletedIds.Count > 0 || modifiedIds.Count > 0)
            {
                var jsonAdded = addedIds.Select(id => id.Value).ToArray();
                var jsonDeleted = deletedIds.Select(id => id.Value).ToArray();
                var jsonModified = modifiedIds.Select(id => id.Value).ToArray();
                JavaScriptHelper.InvokeJavaScriptCallback(_rvtLoadDataUpdatedCallback, jsonAdded, jsonDeleted, jsonModified);
            }
        }

        public void UpdateTheme(UITheme currentThemeData)
        {
            // The page is notified only when the theme actually changes; it receives the theme's
            // ToString text.
            if (currentThemeData != _themeData)
            {
                _themeData = currentThemeData;
                JavaScriptHelper.InvokeJavaScriptCallback(_rvtThemeDataUpdatedCallback, _themeData.ToString());
            }
        }

        public void UpdateResultsHealth(bool isOk, string problems)
        {
            // No change check is made, so every call reaches the page, and nothing is sent before
            // setResultsHealthCallback has run.
            JavaScriptHelper.InvokeJavaScriptCallback(_rvtResultsHealthCallback, isOk, problems);
        }

        public void setLoadDataUpdatedCallback(object javascriptCallback)
        {
            // Any earlier callback is disposed before being replaced, so only the latest script
            // function is held.
            _rvtLoadDataUpdatedCallback?.Dispose();
            _rvtLoadDataUpdatedCallback = _webBrowserControl.CreateJavaScriptCallback(javascriptCallback);
        }
        public void setRvtAnalysisDisplayStyleDataUpdatedCallback(object javascriptCallback)
        {
            _rvtAnalysisDisplayStyleDataUpdatedCallback?.Dispose();
            _rvtAnalysisDisplayStyleDataUpdatedCallback = _webBrowserControl.CreateJavaScriptCallback(javascriptCallback);
        }
        public void setThemeDataUpdatedCallback(object javascriptCallback)
        {
            _rvtThemeDataUpdatedCallback?.Dispose();
            _rvtThemeDataUpdatedCallback = _webBrowserControl.CreateJavaScriptCallback(javascriptCallback);
        }
        public void setResultsHealthCallback(object javascriptCallback)
        {
            _rvtResultsHealthCallback?.Dispose();
            _rvtResultsHealthCallback = _webBrowserControl.CreateJavaScriptCallback(javascriptCallback);
        }
    }
}

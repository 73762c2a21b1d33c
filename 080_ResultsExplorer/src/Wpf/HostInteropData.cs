/*
 * Holds the static state behind the web results panel: the list of result sets, the current result
 * set data, and one HostInterop instance. Page calls read this state as JSON strings or change the
 * select-by filter kept in HostInteropResultSelectionHelper, and then refresh through HostInterop.
 * Templates are merged into or removed from a storage field, which is then written into the
 * document inside a transaction. Activating, removing and refreshing result sets run through
 * ResultsBuilderExternalEvent, and during a removal a flag makes any refresh return at once.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

using Autodesk.Windows;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.Attributes;

using Autodesk.UI.Windows;
using Autodesk.UI.Windows.WebOnDesktop;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

using ResultsExplorer.Dialog;
using ResultsExplorer.Addin;
using ResultsExplorer.Resources;
using ResultsExplorer.Explorer;
using ResultsExplorer.Sdx;


namespace ResultsExplorer.Wpf
{
    public class HostInteropData
    {
        /// <summary>
        /// Result sets listed in the panel, matched by their Guid string; the list is cleared when
        /// another set is activated.
        /// </summary>
        private static List<ResultSetBaseData> setsData = new List<ResultSetBaseData>();
        /// <summary>
        /// Result data of the current set; SetResData replaces it by reference and
        /// GetResultDataJson serializes it.
        /// </summary>
        private static ResultSetData data = new ResultSetData();
        /// <summary>
        /// The single HostInterop that every panel gets from GetHostInterop.
        /// </summary>
        private static HostInterop hostInt = new HostInterop();

        /// <summary>
        /// Bit flags for the select-by filter that can be combined; for example, Columns with Beams
        /// is 6.
        /// </summary>
        [Flags]
        public enum SelectedByOptions
        {
            None = 0,
            All = 1,
            Columns = 2,
            Beams = 4,
            Walls = 8,
            Floors = 16,
            Members = 32,
            Girders = 64,
            Panels = 128,
            Claddings = 256,
            Nodes = 512,
            User = 2048,
        }

        public static HostInterop GetHostInterop()
        {
            return hostInt;
        }

        public static void Init(WebBrowserControl _webBrowserControl)
        {
            // Binds the shared HostInterop to a browser control; it is called again for each
            // replacement control.
            GetHostInterop().setWebBrowserControl(_webBrowserControl);
        }

        public static List<ResultSetBaseData> GetResSetsData()
        {
            return setsData;
        }

        public static void ClearResSetsData()
        {
            setsData.Clear();
        }

        public static void AddResSetData(ResultSetBaseData baseData)
        {
            // There is no duplicate check, so adding the same guid twice keeps both entries, and a
            // removal then drops only one of them.
            setsData.Add(baseData);
        }

        public static void RemoveResSetData(Guid guid)
        {
            // Each stored Guid string is parsed for the comparison, so a malformed entry throws a
            // FormatException; only the first match is removed.
            for (int i = 0; i < setsData.Count; i++) 
            {
                if (new Guid(setsData[i].Guid) == guid)
                {
                    setsData.RemoveAt(i);
                    break;
                }
            }
        }

        public static void SetResSetsDataStatus(Guid guid, string status)
        {
            // Uses the same lookup as RemoveResSetData: only the first matching set gets the
            // status, and an unknown guid changes nothing.
            for (int i = 0; i < setsData.Count; i++)
            {
                if (new Guid(setsData[i].Guid) == guid)
                {
                    setsData[i].Status = status;
                    break;
                }
            }
        }

        public static void SetResData(ResultSetData dat, Document document, UIDocument UIdoc, int filter, IList<Reference> filterSele)
        {
            // The filter list is compared by reference, so a new list holding the same elements
            // still counts as a change.
            bool filterUpdated = (data != dat) || (HostInteropResultSelectionHelper.FilterRule != filter) || (HostInteropResultSelectionHelper.FilterSele != filterSele);

            // UpdateDoc runs on every call because it is the first operand; the refresh is skipped
            // only when UpdateDoc reports no document change and neither the data nor the filter
            // changed.
            if (GetHostInterop().UpdateDoc(document, UIdoc) == false && !filterUpdated)
            {
                return;
            }

            data = dat;
            HostInteropResultSelectionHelper.FilterRule = filter;
            HostInteropResultSelectionHelper.FilterSele = filterSele;

            GetHostInterop().Refresh();
        }

        public static void UpdateResultsDataJson()
        {
            // Reads the current instance's view without null checks, so an explorer instance with
            // a view must exist.
            List<DialogGridTreeResult> curData = ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.Result;
            data.ResultDataJson = curData;
        }

        public static ResultSetData GetResData()
        {
            return data;
        }

        public static string GetResultSetsDataJson()
        {
            // Serializes the cached list as it stands, in insertion order.
            string strRes = JsonConvert.SerializeObject(setsData);
            return strRes;
        }

        public static string GetSelectedResultsSetGuid()
        {
            Dialog.DialogDataView Dialog_Data = ResultsCmdInterface.GetDataView();
            if (Dialog_Data == null)
            {
                // An empty string tells the page that no set is selected.
                return "";
            }
            return Dialog_Data.SelectedAnalysisId.ToString();
        }

        public static string GetResultDataJson()
        {
            string strRes = JsonConvert.SerializeObject(data);
            return strRes;
        }
        
        internal static string GetResultsExtremeNumericValues(Document revitDoc)
        {
            try
            {
                ResultSetData resultCurrDataSet = GetResData();
                // A missing current set or result tree gives an empty JSON array.
                if (resultCurrDataSet?.ResultDataJson == null)
                    return "[]";

                var numericValueRecords = new List<Object>();

                // Walks the tree depth first and visits children whether or not their parent is
                // physical, so physical rows nested under grouping rows are also collected.
                void ProcessResult(DialogGridTreeResult result)
                {
                    if (result.IsPhysical)
                    {
                        // IdPhysical is sent as the enum member name rather than as its number.
                        var numericValueRecord = new { Text = result.Text, IdPhysical = ((SdxData.EPhysical)result.IdPhysical).ToString(), MinValue = result.MinValue, MaxValue = result.MaxValue, UnitMultiplier = result.UnitMultiplier, Unit = result.Unit, StyleName = result.Style.StyleName };
                        numericValueRecords.Add(numericValueRecord);
                    }

                    if (result.Children != null)
                    {
                        foreach (var child in result.Children)
                        {
                            ProcessResult(child);
                        }
                    }
                }
                foreach (var result in resultCurrDataSet.ResultDataJson)
                {
                    ProcessResult(result);
                }
                return JsonConvert.SerializeObject(numericValueRecords);
            }
            catch (Exception e)
            {
                // Any failure is logged and reported as an empty array, so the caller still
                // receives a JSON array.
                ResultsCmdInterface.LogException("GetResultsExtremeNumericValues", e, revitDoc);
                return "[]";
            }
        }

        public static string GetSelectBy()
        {
            int curFilterRule = HostInteropResultSelectionHelper.FilterRule;
            // None, or any value with the All bit set, is reported as All: 0 and 5 both give "1",
            // while 6 gives "6".
            if (curFilterRule == (int)SelectedByOptions.None || ((curFilterRule & (int)SelectedByOptions.All) != 0))
                curFilterRule = (int)SelectedByOptions.All;
            return curFilterRule.ToString();
        }

        public static void SetSelectBy(string selected)
        {
            // Int32.Parse throws on text that is not an integer.
            int selRule = Int32.Parse(selected);
            HostInteropResultSelectionHelper.FilterRule = selRule;
            // Picked elements are kept only while the User bit is set; for example, "2048" keeps
            // them and "4" clears them.
            if((selRule & (int)SelectedByOptions.User) == 0)
                HostInteropResultSelectionHelper.FilterSele = null;
        }

        public static string GetSelectOnView()
        {
            // Only a rule of exactly User counts, so 2050 (User with Columns) returns an empty
            // string.
            if(HostInteropResultSelectionHelper.FilterRule == (int)SelectedByOptions.User)
                return "1";
            return "";
        }

        public static void SetSelectOnView(IList<Reference> sele)
        {
            // A null list resets the rule to None; any non-null list, even an empty one, sets the
            // rule to exactly User.
            int rule = (sele == null) ? (int)SelectedByOptions.None : (int)SelectedByOptions.User;
            HostInteropResultSelectionHelper.FilterRule = rule;
            HostInteropResultSelectionHelper.FilterSele = sele;
        }

        public static string GetDefaultTemplates(Document document)
        {
            return HostInteropTemplatesStorageHelper.GetStorageField(StorageFields.DefaultTemplates);
        }

        public static string GetUserDefinedTemplates(Document document)
        {
            try
            {
                string strRes = HostInteropTemplatesStorageHelper.GetStorageField(StorageFields.UserDefinedTemplates);
                return strRes;
            }
            catch (Exception e)
            {
                // A read failure is logged, and the page then gets an empty array.
                ResultsCmdInterface.LogException("GetUserDefinedTemplates", e, document);
            }
            return "[]";
        }

        public static void AddTemplate(Document document, string templateJson)
        {
            Template tn = JsonConvert.DeserializeObject<Template>(templateJson);
            // Text that deserializes to null is ignored.
            if(tn != null)
            {
                string oldData = HostInteropTemplatesStorageHelper.GetStorageField(StorageFields.UserDefinedTemplates);
                Template[] oldTemplates = JsonConvert.DeserializeObject<Template[]>(oldData);
                if(oldTemplates != null)
                {
                    int i = 0;
                    // A template with the same name is replaced; i reaches Length only when
                    // nothing matched, and then the new template is appended. For example, [A,B]
                    // plus B' gives [A,B'], and [A,B] plus C gives [A,B,C].
                    for (; i < oldTemplates.Length; i++)
                    {
                        if (oldTemplates[i].Name == tn.Name)
                        {
                            oldTemplates[i] = tn;
                            break;
                        }
                    }
                    if(i == oldTemplates.Length)
                    {
                        oldTemplates = oldTemplates.ToList<Template>().Append(tn).ToArray<Template>();
                    }
                }
                else
                {
                    // When nothing is stored yet, the array starts with just this template.
                    oldTemplates = new Template[] { tn };
                }
                try
                {
                    HostInteropTemplatesStorageHelper.SetStorageField(StorageFields.UserDefinedTemplates, JsonConvert.SerializeObject(oldTemplates));
                }
                catch (Exception e)
                {
                    ResultsCmdInterface.LogException("AddTemplate", e, document);
                    return;
                }
                // The updated field is written into the document in its own transaction, which is
                // rolled back if the write throws.
                using (var tran = new Transaction(document, "AddTemplate"))
                {
                    tran.Start();
                    try
                    {
                        HostInteropTemplatesStorageHelper.WriteToStorage(document);
                    }
                    catch (Exception e)
                    {
                        ResultsCmdInterface.LogException("AddTemplate to storage", e, document);
                        tran.RollBack();
                        return;
                    }
                    tran.Commit();
                }
            }
        }
        public static void RemoveTemplate(Document document, string name)
        {
            // An empty name does nothing.
            if(name != "")
            {
                string oldData = HostInteropTemplatesStorageHelper.GetStorageField(StorageFields.UserDefinedTemplates);
                Template[] oldTemplates = JsonConvert.DeserializeObject<Template[]>(oldData);
                if(oldTemplates != null)
                {
                    // Every template with that name is dropped, not just the first one.
                    var newTemlLst = oldTemplates.Where<Template>(t => t.Name != name);
                    oldTemplates = newTemlLst.ToArray<Template>();
                }
                try
                {
                    HostInteropTemplatesStorageHelper.SetStorageField(StorageFields.UserDefinedTemplates, JsonConvert.SerializeObject(oldTemplates));
                }
                catch (Exception e)
                {
                    ResultsCmdInterface.LogException("RemoveTemplate", e, document);
                    return;
                }
                using (var tran = new Transaction(document, "RemoveTemplate"))
                {
                    tran.Start();
                    try
                    {
                        HostInteropTemplatesStorageHelper.WriteToStorage(document);
                    }
                    catch (Exception e)
                    {
                        ResultsCmdInterface.LogException("RemoveTemplate", e, document);
                        tran.RollBack();
                        return;
                    }
                    tran.Commit();
                }
            }
        }

        private static void _ActivateResultSet(Document document, Guid guid)
        {
            try
            {
                // Only a different set is loaded; choosing the selected set again just reruns the
                // health notification.
                if (ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.SelectedAnalysisId != guid)
                {
                    // The id is set before the package lookup, so it stays changed even when the
                    // checks below return early.
                    ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.SelectedAnalysisId = guid;
                    RemoteResultsAccess access = RemoteResultsAccess.CreateRemoteResultsAccess(document);
                    foreach (ResultsPackage package in access.ResultsPackages)
                    {
                        if (package.GUID == guid)
                        {
                            UIDocument revitUIdoc = GetHostInterop().GetUIDocument();
                            Autodesk.Revit.DB.View revitView = ResultsCmdInterface.ResultsExplorerCurrInstance.RevitView;
                            ClearResSetsData();
                            DialogDataView curDataView = null;
                            // A package with no load cases, or whose first load case element is
                            // missing, only triggers the health notification after the set list
                            // has been cleared.
                            if (package.LoadCaseIds == null || package.LoadCaseIds.Count == 0)
                            {
                                HostInteropResultsHealthHelper.NotifyForResultSet(document, guid);
                                return;
                            }
                            // The first load case becomes the active one.
                            ElementId activeLoadCaseId = package.LoadCaseIds[0];
                            Element element = document.GetElement(activeLoadCaseId);
                            if(element == null)
                            {
                                HostInteropResultsHealthHelper.NotifyForResultSet(document, guid);
                                return;
                            }
                            HostInteropResultSelectionHelper.ClearResultSelection();
                            string loadName = element.Name;
                            // When a data view can be built, it replaces the current view and the
                            // panel UI is reapplied; the current result is activated in either
                            // case.
                            if (ResultsExplorerClass.Instance.Project_GetDialogDataView(ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.Project, package.ModelName, package.GUID, activeLoadCaseId, loadName, null, 0, null, out curDataView))
                            {
                                ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View = curDataView;
                                ResultsCmdInterface.PanelUIApply();
                            }
                            ResultsCmdInterface.GetInstance().ActivateCurrentRes(document, revitUIdoc);
                            return;
                        }
                    }
                }
                else
                {
                    // current result set is selected again
                    HostInteropResultsHealthHelper.NotifyForResultSet(document, guid);
                }
            }
            catch(Exception e)
            {
            }
        }
        public static void ActivateResultSet(Document document, Guid guid)
        {
            // The work goes through ResultsBuilderExternalEvent instead of running inside this
            // call.
            ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() =>
            {
                _ActivateResultSet(document, guid);
            });
        }

        /// <summary>
        /// Set while a removal runs, so that _RefreshResults returns without doing anything;
        /// volatile means each read sees the latest write across threads.
        /// </summary>
        private static volatile bool isRemoveResultSet = false;
        private static bool _RemoveResultSet(Document document, Guid guid)
        {
            // Returns false only when the removed set was selected and no other set remains; a
            // failure rolls back and still returns true.
            bool resValue = true;
            bool needReCreateView = false;
            using (Transaction tran = new Transaction(document, "RemoveResultSet"))
            {
                tran.Start();
                try
                {
                    if(ResultsCmdInterface.ResultsExplorerCurrInstance != null)
                    {
                        // Whether the removed set is the one being shown decides whether another
                        // set must be activated afterwards.
                        needReCreateView = (ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.SelectedAnalysisId == guid);
                    }
                    RemoteResultsAccess access = RemoteResultsAccess.CreateRemoteResultsAccess(document);
                    ResultsPackage package = access.GetResultsPackage(guid);
                    // An unknown guid deletes nothing, but the transaction still commits.
                    if (package != null)
                    {
                        access.DeleteResultsPackage(package.GUID);
                        RemoveResSetData(guid);
                    }
                    // The commit comes before another set is activated, so the deletion is saved
                    // even if activation fails.
                    tran.Commit();
                    if (needReCreateView)
                    {
                        try
                        {
                            List<ResultSetBaseData> sets = GetResSetsData();
                            if(sets != null && sets.Count > 0)
                            {
                                // The first remaining set has a different id from the removed one,
                                // so _ActivateResultSet loads it rather than just notifying.
                                _ActivateResultSet(document, new Guid(sets[0].Guid));
                            }
                            else
                            {
                                GetHostInterop().hideDialog();
                                resValue = false;
                            }
                        }
                        catch(Exception e)
                        {
                        }
                    }
                }
                catch (Exception e)
                {
                    tran.RollBack();
                }
                return resValue;
            }
        }

        private static void _ReinitResults()
        {
            try
            {
                ResultsCmdInterface.GetInstance().OnShowProject(false);
                GetHostInterop().Refresh();
            }
            catch (Exception e)
            {
            }
        }

        public static void _RefreshResults(Document document)
        {
            // Exits at once while RemoveResultSet is running; the removal reloads and refreshes by
            // itself.
            if (isRemoveResultSet)
                return;
            try {
                Guid analysisId = Guid.Empty;
                // The set selected in the current view is used first; without a view, the first
                // cached set is used.
                if(ResultsCmdInterface.ResultsExplorerCurrInstance != null && ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet != null
                    && ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View != null)
                {
                    analysisId = ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.SelectedAnalysisId;
                }
                else
                {
                    List<ResultSetBaseData> sets = GetResSetsData();
                    if (sets != null && sets.Count > 0)
                    {
                        analysisId = new Guid(sets[0].Guid);
                    }
                }
                // With no set to show, the dialog is hidden; exceptions from either branch are
                // swallowed.
                if (analysisId == Guid.Empty)
                {
                    GetHostInterop().hideDialog();
                }
                else
                {
                    UIDocument revitUIdoc = GetHostInterop().GetUIDocument();
                    ResultsCmdInterface.GetInstance().ActivateCurrentRes(document, revitUIdoc);
                    ResultsCmdInterface.GetInstance().OnShowProject(true);
                    GetHostInterop().Refresh();
                }
            }
            catch (Exception e)
            {
            }
        }

        public static void RemoveResultSet(Document document, Guid guid)
        {
            ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() =>
            {
                // The flag stays up for the whole removal, so any _RefreshResults that starts
                // meanwhile exits early.
                isRemoveResultSet = true;
                // A false result means the dialog was hidden, so no reload follows.
                if (_RemoveResultSet(document, guid))
                {
                    _ReinitResults();
                    GetHostInterop().Refresh();
                }
                isRemoveResultSet = false;
            });
        }

        public static void RefreshResults(Document document)
        {
            ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() =>
            {
                _RefreshResults(document);
            });
        }

        /// <summary>
        /// Selection filter that accepts only analytical floors, walls, beams, columns and braces.
        /// </summary>
        public class CategoryFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
        {
            private List<Autodesk.Revit.DB.ElementId> categories = new List<Autodesk.Revit.DB.ElementId>();

            public CategoryFilter()
            {
                categories.Add(new ElementId(BuiltInCategory.OST_FloorAnalytical));
                categories.Add(new ElementId(BuiltInCategory.OST_WallAnalytical));
                categories.Add(new ElementId(BuiltInCategory.OST_BeamAnalytical));
                categories.Add(new ElementId(BuiltInCategory.OST_ColumnAnalytical));
                categories.Add(new ElementId(BuiltInCategory.OST_BraceAnalytical));

            }

            public bool AllowElement(Autodesk.Revit.DB.Element elem)
            {
                // Elements without a category are rejected.
                if (elem?.Category == null)
                    return false;
                return categories.Exists(item => item == elem.Category.Id);
            }

            public bool AllowReference(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.XYZ position)
            {
                // References are never filtered; only the element check limits what can be picked.
                return true;
            }
        }

        public static void SelectOnView(UIDocument uidoc)
        {
            // open the dialog in selection mode  with the filter Panels, Columns, etc.. 
            try
            {
                if(uidoc != null)
                {
                    // Journal events wrap the pick only when the WebUI_ResultsExplorer_Test debug
                    // mode is set.
                    if (DebugModeHelper.IsWebUIResultsExplorerTest())
                    {
                        JournalHelper.JournalAsyncEvent("Start PickObjects");
                    }
                    // PickObjects waits until the user finishes picking, and throws
                    // OperationCanceledException when the user cancels.
                    IList<Reference> selectedElements = uidoc.Selection.PickObjects(ObjectType.Element, new CategoryFilter(),
                        ResultsExplorer.Resources.Resources.SELE_Prompt);
                    SetSelectOnView(selectedElements);

                    // The panel UI is reapplied so the new selection filter takes effect.
                    ResultsCmdInterface.PanelUIApply();

                    if (DebugModeHelper.IsWebUIResultsExplorerTest())
                    {
                        JournalHelper.JournalAsyncEvent("PickObjects finished");
                    }
                }
                else
                {
                    SetSelectOnView(null);
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException )
            {
                // Cancelling the pick resets the rule to None without reapplying the panel UI;
                // other exceptions propagate to the caller.
                SetSelectOnView(null);
            }
        }

    }

}

using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Addin.ExportViewSelector
{
    /// <summary>
    /// A class holding export view options
    /// </summary>
    public class ExportViewOptionData
    {
        /// <summary>
        /// A fresh instance holds empty lists and -1 for both versions, which callers can read as
        /// "no stored selection found".
        /// </summary>
        public ExportViewOptionData()
        {
            ExportViews = new List<Autodesk.Revit.DB.View>();
            ExportViewSets = new List<ViewSheetSet>();
            MajorVersion = -1;
            MinorVersion = -1;
        }

        /// <summary>
        /// A list of selected Views to be exported
        /// </summary>
        public List<Autodesk.Revit.DB.View> ExportViews { get; set; }

        /// <summary>
        /// A list of selected ViewSheetSets to be exported
        /// </summary>
        public List<ViewSheetSet> ExportViewSets { get;  }

        /// <summary>
        /// The version of the Views to be exported
        /// </summary>
        public int MajorVersion { get; set; }

        /// <summary>
        /// The version of the Views to be exported
        /// </summary>
        public int MinorVersion { get; set; }
    }

    /// <summary>
    /// A class to help retrieval of Views to be exported
    /// </summary>
    public static class ExportViewOptionHelper
    {
        /// <summary>
        /// Get Export Option data
        /// </summary>
        /// <param name="doc">Revit Document</param>
        /// <returns>Export data</returns>
        public static ExportViewOptionData GetExportViewData(Autodesk.Revit.DB.Document doc)
        {
            ExportViewOptionData data = new ExportViewOptionData();

            // check document
            if (doc == null)
            {
                // A null document yields the empty default data, with both versions still at -1.
                return data;
            }

            // initialize managers
            ExportViewSheetSetManager.Instance.Initialize(doc);

            // retrieve options from Revit DataStorage
            if (!ExportViewSheetSetManager.Instance.CanRetrieveOptions())
            {
                // Try to get Views from the old format
                ExportViewOptionManager.Instance.Initialize(doc);
                // Only reached when none of the three sheet-set schemas holds a valid entity, so
                // the per-view layout is the last fallback and is reported as version 1.0.
                if (ExportViewOptionManager.Instance.CanRetrieveOptions())
                {
                    data.MajorVersion = 1;
                    data.MinorVersion = 0;
                    data.ExportViews = ExportViewOptionManager.Instance.GetExportViews();
                }
            }
            else
            {
                // get the selected view sheet sets
                IList<ElementId> selectedViewSheetSetIdList = ExportViewSheetSetManager.Instance.GetExportViewSheetSetIdArray();
                // store the version numbers
                data.MajorVersion = ExportViewSheetSetManager.Instance.GetMajorVersion();
                data.MinorVersion = ExportViewSheetSetManager.Instance.GetMinorVersion();

                List<ViewSheetSet> allViewSheetSets = ExportViewUtility.GetViewSheetSetList(doc);
                foreach (ViewSheetSet vss in allViewSheetSets)
                {
                    // Ids stored for sheet sets that no longer exist in the document match nothing
                    // here and are dropped.
                    if (selectedViewSheetSetIdList.Contains(vss.Id))
                    {
                        data.ExportViewSets.Add(vss);
                        // add views in the view sheet set
                        foreach (Autodesk.Revit.DB.View view in vss.Views)
                        {
                            // A view that belongs to several selected sets is added once, kept at
                            // the position where it first appears.
                            if (data.ExportViews.All(x => x.Id != view.Id))
                            {
                                data.ExportViews.Add(view);
                            }
                        }
                    }
                }
            }

            // When neither storage layout has data, the versions stay -1 and both lists stay
            // empty.
            return data;
        }
    }
}

/*
 * Gathers what the new plan view dialog shows. The constructor makes the native proxy through
 * Module1, then fills parallel name and id lists of the document's view family types and, through
 * UpdateLevels, of its levels. Callers pick a type by index into those lists and hand chosen level
 * ids back through SetSelectedLevelIds. Scale data comes from ViewScaleList, with 100 as the
 * default, and both type editor hooks return false.
 */
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB.DialogOptions;

namespace Autodesk.Revit.DB.DialogOptions
{
    internal class NewPlanViewDialogOptions : DialogOptionsBase
    {
        internal NewPlanViewDialogOptions(object proxy)
            : base(proxy as NewPlanViewDialogOptionsProxy)
        {
        }

        internal NewPlanViewDialogOptions(Document pADoc, NewPlanViewDialog.ePlanViewType eViewType, [MarshalAs(UnmanagedType.U1)] bool bSelGrossBuilding, string windowTitle, uint helpId, string dialogIdDescriptor)
            : base(global::Module1.CreateNewPlanViewDialogOptionsProxy(pADoc, eViewType, bSelGrossBuilding, windowTitle, helpId, dialogIdDescriptor))
        {
            m_document = pADoc;
            WindowTitle = windowTitle;
            DialogIdDescriptor = dialogIdDescriptor;
            // Every ViewFamilyType in the document is listed, not only plan types. Names and ids
            // share an index, so entry i of GetViewTypeNames belongs to entry i of GetViewTypeIds.
            foreach (ViewFamilyType type in new FilteredElementCollector(pADoc).OfClass(typeof(ViewFamilyType)))
            {
                m_viewTypeNames.Add(type.Name);
                m_viewTypeIds.Add(type.Id);
            }
            // Runs after m_document is set, because UpdateLevels reads it.
            UpdateLevels();
        }

        private readonly Document m_document;
        private readonly System.Collections.Generic.List<string> m_viewTypeNames = new System.Collections.Generic.List<string>();
        private readonly System.Collections.Generic.List<ElementId> m_viewTypeIds = new System.Collections.Generic.List<ElementId>();
        private readonly System.Collections.Generic.List<string> m_levelNames = new System.Collections.Generic.List<string>();
        private readonly System.Collections.Generic.List<ElementId> m_levelIds = new System.Collections.Generic.List<ElementId>();
        /// <summary>
        /// SetSelectedLevelIds replaces this list rather than filling it, so it holds whatever list
        /// the caller passed.
        /// </summary>
        private System.Collections.Generic.IList<ElementId> m_selectedLevelIds = new System.Collections.Generic.List<ElementId>();

        public System.Collections.Generic.IList<string> GetViewTypeNames() => m_viewTypeNames;

        public System.Collections.Generic.IList<ElementId> GetViewTypeIds() => m_viewTypeIds;

        public int SelectedViewTypeIndex { get; set; }

        public System.Collections.Generic.IList<string> GetLevelNames() => m_levelNames;

        public System.Collections.Generic.IList<ElementId> GetLevelIds() => m_levelIds;

        public System.Collections.Generic.IList<ElementId> GetSelectedLevelIds() => m_selectedLevelIds;

        /// <summary>
        /// Keeps the caller's list itself: later changes the caller makes to that list show up
        /// here.
        /// </summary>
        public void SetSelectedLevelIds(System.Collections.Generic.IList<ElementId> levelIds) => m_selectedLevelIds = levelIds;

        /// <summary>Reads the document's levels again (the type editor may have changed them).</summary>
        public void UpdateLevels()
        {
            // Both lists are cleared first, so a second call does not append duplicates; with no
            // document they stay empty.
            m_levelNames.Clear();
            m_levelIds.Clear();
            if (m_document == null)
                return;
            // Levels are sorted by elevation, lowest first. OrderBy is stable, so levels at equal
            // elevation keep the collector's order, and names and ids stay index-aligned.
            foreach (Level level in System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Cast<Level>(new FilteredElementCollector(m_document).OfClass(typeof(Level))), l => l.Elevation))
            {
                m_levelNames.Add(level.Name);
                m_levelIds.Add(level.Id);
            }
        }

        public System.Collections.Generic.IList<int> GetViewScales() => ViewScaleList.GetScales();

        public System.Collections.Generic.IList<string> GetViewScaleStrings() => ViewScaleList.GetStrings();

        /// <summary>
        /// The position of scale 100 in the shared scale list, matching ViewScale's default.
        /// </summary>
        public int DefaultViewScaleIndex => ViewScaleList.IndexOf(100);

        public int ViewScale { get; set; } = 100;

        public bool BShowViewScaleDropdown { get; set; } = true;

        /// <summary>Whether no view is made for a level that has a view of the type already.</summary>
        public bool BDoNotDuplicate { get; set; } = true;

        /// <summary>Whether the view type can be edited: the type editor is the host's own dialog, which doesn't run here.</summary>
        public bool IsEditTypeEnabled() => false;

        public bool OnEditType() => false;

        internal NewPlanViewDialogOptionsProxy getProxyAsNewPlanViewDialogOptionsProxy()
        {
            return getProxy() as NewPlanViewDialogOptionsProxy;
        }
    }
}

/*
 * Holds a results header: load cases, model items keyed by IdRevit, result infos keyed by
 * IdPhysical, measurement units keyed by Measure, and a list of tree groups. All of these are
 * built in the private constructor, which is reached through Create. A list of ids of non-empty
 * load cases is cached lazily from LoadCase and cleared whenever LoadCase raises ListChanged, so
 * the next read rebuilds it. GetTreeForLTDAnalysis appends group, measure and physical entries to
 * a caller's list, chosen by which Revit measurement descriptions have results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;

namespace ResultsExplorer.Sdx
{
    /// <summary>
    /// SdxHeader
    /// </summary>
    public partial class SdxHeader : SdxMultiFormatItem
    {
        #region Member

        /// <summary>
        /// Cache behind LoadCaseNotEmptyIndices; it is null until first built and is set back to
        /// null by LoadCase_ListChanged.
        /// </summary>
        private List<ElementId> objLoadCaseNotEmpty;

        #endregion //Member

        #region Constructors

        /// <summary>
        /// SdxHeader
        /// </summary>
        private SdxHeader(SdxItem parent, string nodeName)
            : base(parent, nodeName)
        {

            // Each collection gets the same parent passed to this constructor, which is null when
            // built through Create.
            this.LoadCase = new SdxList<SdxLoadCase>(parent, SdxDataContract.sLoadCase);
            // Without this subscription, edits to LoadCase would leave a stale cached id list.
            this.LoadCase.ListChanged += new Action(LoadCase_ListChanged);

            // The key selector names IdRevit, matching the Int64 key type; Result and Measure
            // below follow the same pattern with Int32 keys.
            this.Element = new SdxDictionary<Int64, SdxModelItem>(parent, SdxDataContract.sElement,
                SdxItem.GetMemberInfo<SdxModelItem, Int64>(p => p.IdRevit));

            this.Result = new SdxDictionary<Int32, SdxResultInfo>(parent, SdxDataContract.sResult,
                SdxItem.GetMemberInfo<SdxResultInfo, Int32>(p => p.IdPhysical));

            this.Measure = new SdxDictionary<Int32, SdxMeasureUnits>(parent, SdxDataContract.sMeasureUnits,
                SdxItem.GetMemberInfo<SdxMeasureUnits, Int32>(p => p.Measure));

            this.Tree = new SdxList<SdxTreeGroup>(parent, SdxDataContract.sTree);
        }

#endregion

#region Properties

        public Guid CurrentPackageName { get; set; }

        public SdxList<SdxLoadCase> LoadCase { get; set; }

        /// <summary>
        /// Rebuilds when the cache is null or empty and LoadCase has items, e.g. three cases with
        /// two non-empty give a list of those two ids with capacity three. If no case is non-empty
        /// the list stays empty, so every read rescans; with a null or empty LoadCase it returns
        /// whatever the cache holds, possibly null.
        /// </summary>
        public List<ElementId> LoadCaseNotEmptyIndices
        {
            get
            {
                if (objLoadCaseNotEmpty.IsNullOrEmpty() 
                    && this.LoadCase != null
                    && this.LoadCase.Count > 0)
                {
                    objLoadCaseNotEmpty = new List<ElementId>(LoadCase.Count);

                    foreach (SdxLoadCase lc in LoadCase.Where(lc => lc.IsNotEmpty)) { objLoadCaseNotEmpty.Add(lc.Id); }
                }

                return objLoadCaseNotEmpty;
            }
        }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public Dictionary<Int64, SortedList<Int64, SdxNode>> Node { get; set; }

        public SdxDictionary<Int64, SdxModelItem> Element { get; set; }

        public SdxDictionary<Int32, SdxResultInfo> Result { get; set; }

        public SdxDictionary<Int32, SdxMeasureUnits> Measure { get; set; }

        public SdxList<SdxTreeGroup> Tree { get; set; }

#endregion

#region Methods

        /// <summary>
        /// Create
        /// </summary>
        /// <returns>SdxHeader</returns>
        public static SdxHeader Create()
        {
            // The header is a root item with no parent, and "s_data" is its node name.
            SdxHeader obj = new SdxHeader(null, "s_data");

            return obj;
        }

        private void LoadCase_ListChanged()
        {
            // Clearing rather than rebuilding defers the scan to the next read of
            // LoadCaseNotEmptyIndices.
            objLoadCaseNotEmpty = null;
        }

        public static string GetFileName()
        {
            return SdxData.GetResultFileName(string.Empty, "HEADER");
        }

        public override bool IsValid()
        {
            return true;
        }

        #endregion Methods

        /// <summary>
        /// Builds up to four groups in order (bar, surface, reactions, live load reduction); data
        /// is only appended to. Each block keeps measurements with HasResults, the given result
        /// type and a Name equal to the enum name's ToString. Most blocks add one physical entry
        /// per match, so two matching descriptions yield two identical entries.
        /// </summary>
        public void GetTreeForLTDAnalysis(List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>> data, ICollection<MeasurementDescription> measurements)
        {
            var lbAdd = false;
            var measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
            var physicals = new List<SdxData.EPhysical>();

            // Bars Linear 
            var linearResultOptions = measurements.Where(m => m.HasResults 
                && m.ResultType == MeasurementResultType.Linear
                && m.Name == LinearResultType.LtdLinearBarFz.ToString()).ToList();
                
            if(linearResultOptions.Count > 0)
            {
                physicals = new List<SdxData.EPhysical>();
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                linearResultOptions.ForEach(m=>physicals.Add(SdxData.EPhysical.I_LTD_LOAD_BAR_FZ));

                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_LINEAR_BAR, physicals));
                lbAdd = true;
            }
            // Bars Concentrated Force 
            linearResultOptions = measurements.Where(m => m.HasResults 
                && m.ResultType == MeasurementResultType.Linear3D
                && m.Name == LinearResultType.LtdPointLoadBarFz.ToString()).ToList();
                
            // Appends to the same measures list as the bar linear block, so a bar group can hold
            // both the linear and concentrated measures; if the linear block found nothing, the
            // list is the empty one from the start of the method.
            if(linearResultOptions.Count > 0)
            {
                physicals = new List<SdxData.EPhysical>();
                if (measures == null)
                    measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();

                linearResultOptions.ForEach(m=>physicals.Add(SdxData.EPhysical.I_LTD_POINT_LOAD_BAR_FZ));
                
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_CONCENTRATED_BAR, physicals));

                lbAdd = true;
            }

            // The bar group is added only if at least one of the two bar blocks matched.
            if (lbAdd)
            {
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_BAR, measures));
            }
            // Reset so the surface group depends only on its own two blocks.
            lbAdd = false;

            // Surfaces Linear 
            linearResultOptions = measurements.Where(m => m.HasResults
                && m.ResultType == MeasurementResultType.Surface0D
                && m.Name == SurfaceResultType.LtdLoadSurfFz.ToString()).ToList();

            if(linearResultOptions.Count > 0)
            {
                // A new list is needed here because the previous one may already be stored in data
                // under the bar group.
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                physicals = new List<SdxData.EPhysical>();
                linearResultOptions.ForEach(m=>physicals.Add(SdxData.EPhysical.I_LTD_LOAD_SURF_FZ));

                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_LINEAR_SURFACE, physicals));

                lbAdd = true;
            }

            // Surfaces Concentrated Force 
            linearResultOptions = measurements.Where(m => m.HasResults
                && m.ResultType == MeasurementResultType.Surface3D
                && m.Name == SurfaceResultType.LtdPointLoadSurfFz.ToString()).ToList();
                
            if(linearResultOptions.Count > 0)
            {
                // When the linear surface block found nothing, measures may still be the list
                // owned by the bar group, so a fresh one is made; otherwise the concentrated
                // measure joins the linear one.
                if(!lbAdd) measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();

                physicals = new List<SdxData.EPhysical>();
                linearResultOptions.ForEach(m=>physicals.Add(SdxData.EPhysical.I_LTD_POINT_LOAD_SURF_FZ));
                
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_CONCENTRATED_SURFACE, physicals));

                lbAdd = true;
            }

            if (lbAdd)
            {
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_SURF, measures));
            }
            // Reset so the reactions group depends only on its own two blocks.
            lbAdd = false;

            // Reactions Linear
            linearResultOptions = measurements.Where(m => m.HasResults
                && m.ResultType == MeasurementResultType.Linear
                && m.Name == LinearResultType.LtdReactionsLinear.ToString()).ToList();
                
            if(linearResultOptions.Count > 0)
            {
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                physicals = new List<SdxData.EPhysical>();
                linearResultOptions.ForEach(m=>physicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_LINEAR));

                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_LINEAR_REACTIONS, physicals));

                lbAdd = true;
            }
            // Reactions Concentrated 
            linearResultOptions = measurements.Where(m => m.HasResults
                && (m.ResultType == MeasurementResultType.MultiCurveData
                || m.ResultType == MeasurementResultType.Surface3D)
                && m.Name == SurfaceResultType.LtdReactionsPoint.ToString()).ToList();
                
            if(linearResultOptions.Count > 0)
            {
                // As with surfaces, a fresh list keeps the surface group's list unchanged when no
                // linear reaction matched.
                if(!lbAdd) measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();

                physicals = new List<SdxData.EPhysical>();
                // Unlike the other blocks, exactly one physical entry is added however many
                // descriptions match.
                physicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_CONCENTRATED_REACTIONS, physicals));

                lbAdd = true;
            }
            if (lbAdd)
            {
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_REACTIONS, measures));
            }

            // Live Load Reduction Combinations
            linearResultOptions = measurements.Where(m => m.HasResults
                && m.ResultType == MeasurementResultType.Linear
                && m.Name == LinearResultType.LtdReductionPercentages.ToString()).ToList();
                
            // This group does not use lbAdd; any match adds it directly with two measures,
            // percentage and factor, each holding one physical entry.
            if(linearResultOptions.Count > 0)
            {
                physicals = new List<SdxData.EPhysical> { SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE };
                measures = new List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>();
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE, physicals));

                physicals = new List<SdxData.EPhysical> { SdxData.EPhysical.I_LTD_REDUCTION_FACTORS };
                measures.Add(new KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>(SdxData.EMeasure.I_UT_LTD_REDUCTION_FACTOR, physicals));
                data.Add(new KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>(SdxData.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION, measures));
            }
        }
    }
}

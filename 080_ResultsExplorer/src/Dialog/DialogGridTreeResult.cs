using ResultsExplorer.Avf;
using ResultsExplorer.GridTree;
using ResultsExplorer.Sdx;
using System.Collections.Generic;

namespace ResultsExplorer.Dialog
{
    public class DialogGridTreeResult : DialogGridTreeFile, IGridTreeNodeObject
    {
        /// <summary>
        /// New nodes start available, unchecked and expanded, with scale and unit multiplier 1 and
        /// an unbounded range (-inf..+inf). Style is left unset.
        /// </summary>
        public DialogGridTreeResult(string text, params DialogGridTreeResult[] children)
        {
            Text = text;
            IsAvailable = true;
            IsChecked = false;
            IsExpanded = true;

            IsExcludingParent = false;
            IsIgnoringExcludingRules = false;

            IdPhysical = 0;
            PhysicalName = string.Empty;

            IsPhysical = false;

            IdGroup = 0;
            IdMeasure = 0;

            ScaleFactor = 1.0;

            MaxValue = double.PositiveInfinity;
            MinValue = double.NegativeInfinity;
            IsSetMinAndMaxValue = false;
            IsEnvelope = false;

            Unit = string.Empty;
            UnitMultiplier = 1.0;

            // AddChildren and set IsPhysical if children isn't empty
            Children = new List<DialogGridTreeResult>();
            object[] childrenCheck = children;
            // Given children are added as they are, not copied; a node with children is never
            // physical.
            if (!ArrayExtensions.IsNullOrEmpty(childrenCheck))
            {
                Children.AddRange(children);
                IsPhysical = false;
            }
        }

        /// <summary>
        /// Recursive deep copy of children. A null source leaves Children null and every value at
        /// its type's default, and the base constructor reads result.FileName before this null
        /// check, so a null source throws there first.
        /// </summary>
        public DialogGridTreeResult(DialogGridTreeResult result) : base(result)
        {
            if (result != null)
            {
                IsChecked = result.IsChecked;
                if (result.Children != null)
                {
                    if (result.Children.Count > 0)
                    {
                        Children = new List<DialogGridTreeResult>(result.Children.Count);

                        foreach (DialogGridTreeResult item in result.Children)
                        {
                            Children.Add(new DialogGridTreeResult(item));
                        }
                    }
                    else
                    {
                        Children = new List<DialogGridTreeResult>();
                    }
                }
                IsExpanded = result.IsExpanded;
                IdPhysical = result.IdPhysical;
                PhysicalName = result.PhysicalName;

                IsAvailable = result.IsAvailable;
                
                IsExcludingParent = result.IsExcludingParent;
                IsIgnoringExcludingRules = result.IsIgnoringExcludingRules;

                IsPhysical = result.IsPhysical;

                MaxValue = result.MaxValue;
                MinValue = result.MinValue;
                IsSetMinAndMaxValue = result.IsSetMinAndMaxValue;
                IsEnvelope = result.IsEnvelope;

                ScaleFactor = result.ScaleFactor;

                Text = result.Text;

                Style = result.Style;

                Unit = result.Unit;
                UnitMultiplier = result.UnitMultiplier;

                IdGroup = result.IdGroup;
                IdMeasure = result.IdMeasure;

                IdVisualization = result.IdVisualization;
            }
        }

        #region Public Properties

        /// <summary>
        ///  Indicates whether this result tree node should be expanded
        /// </summary>
        /// 
        /// <remarks>
        /// Used by DialogView not the backend.
        /// </remarks>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Indicates whether this results tree node's checkbox checked or not
        /// </summary>
        /// 
        /// <remarks>
        /// Used by DialogView not the backend.
        /// </remarks>
        public bool IsChecked { get; set; }

        /// <summary>
        /// Display style used for the results
        /// </summary>
        public StyleKey Style { get; set; }

        /// <summary>
        /// Indicates whether data found in SDX package for this node
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Indicates whether this result tree node holds physical result data
        /// </summary>
        public bool IsPhysical { get; set; }

        /// <summary>
        /// Title for tree node
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Container to store sub tree node (if any)
        /// </summary>
        public List<DialogGridTreeResult> Children { get; set; }

        /// <summary>
        /// Value from the SDX file which determines
        /// whether the children of this node should be
        /// excluded if the parent node is chosen.
        /// </summary>
        public bool IsExcludingParent { get; set; }

        /// <summary>
        /// If true ignore any IsExcludingParent information found in the SDX file.
        /// </summary>
        /// 
        /// <remarks>
        /// Used by DialogView not the backend.
        /// </remarks>
        public bool IsIgnoringExcludingRules { get; set; }

        /// <summary>
        /// Indicates whether this result tree node has children associated with it
        /// </summary>
        public bool IsParent
        {
            get
            {
                // A null or empty child list both mean leaf; physical state is a separate flag.
                return Children != null && Children.Count != 0;
            }
        }

        // SDX Physical properties

        /// <summary>
        /// E_GROUP_REACTIONS, .....
        /// </summary>
        public int IdGroup { get; set; }

        /// <summary>
        /// Unique id per specific analysis
        /// </summary>
        public int IdPhysical { get; set; }

        /// <summary>
        /// SDX Physical Name (eg PX, PY)
        /// </summary>
        public string PhysicalName { get; set; }

        /// <summary>
        /// i_envelope_type_id, i_instance_type_id
        /// </summary>
        public int IdMeasure { get; set; }

        /// <summary>
        /// E_VIS_REACTION_MX_VIEW_CUR, E_VIS_REACTION_MX_VIEW_ENVELOPE,.....
        /// </summary>
        public int IdVisualization { get; set; }

        /// <summary>
        /// Unit (kN, kN/m, ...)
        /// </summary>
        public string Unit { get; set; }
        public double UnitMultiplier { get; set; }

        /// <summary>
        /// Scale factor for results
        /// </summary>
        public double ScaleFactor { get; set; }

        public double MaxValue { get; set; }

        public double MinValue { get; set; }

        public bool IsSetMinAndMaxValue { get; set; }

        public bool IsEnvelope { get; set; }

        #endregion

        #region Statics

        /// <summary>
        /// Builds one of the standalone frame results (span direction, local or global system). It
        /// is a physical leaf that ignores the exclusion rules, has group and measure 0, and uses
        /// its enum value as its physical id.
        /// </summary>
        internal static DialogGridTreeResult FalseResult(SdxData.EFalsePhysical eFalsePhysical)
        {
            DialogGridTreeResult result = new DialogGridTreeResult(AvfClient.FriendlyName(eFalsePhysical.ToString()));

            result.IsChecked = false;
            result.IdPhysical = (int)eFalsePhysical;
            result.IsPhysical = true;
            result.IsIgnoringExcludingRules = true;
            result.MaxValue = double.PositiveInfinity;
            result.MinValue = double.NegativeInfinity;
            result.IsSetMinAndMaxValue = false;
            result.IsEnvelope = false;
            result.IdGroup = 0;
            result.IdMeasure = 0;
            result.Unit = string.Empty;
            result.UnitMultiplier = 1.0;
            result.IdVisualization = (int)AvfClient.PhysicalToVisualization(result.IdPhysical);
            result.Style = StyleKey.Default();

            return result;
        }

        #endregion
    }
}

/*
 * Manages Revit analysis display styles and spatial field results for structural result
 * visualization. SetStyles prepares per-document state in this order: diagram length, legend text
 * note types, the DefinedStyles cache read from the document, then any missing default styles. The
 * names GenerateDefaultStyleName builds for those default styles are their lookup keys.
 * Visualization_Create sends IAvfClientData down a multi-element, curve or face path. Each path
 * registers or reuses one result schema per measure, attaches a cached style to new schemas, and
 * adds primitives to the view's SpatialFieldManager. PhysicalToVisualization maps result ids to
 * EVisualization kinds, and document changes need the caller's open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using ResultsExplorer.Sdx;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ResultsExplorer.Avf
{
    public abstract partial class AvfClient
    {
        /// <summary>
        /// Kinds of display the client can build. GenerateDefaultStyleName(int, int) and
        /// GetStyle(int, ...) take the numeric values of these members, checked with
        /// Enum.IsDefined, so inserting or reordering members changes which style an existing
        /// integer id selects.
        /// </summary>
        public enum EVisualization
        {
            /// <summary>
            /// Value 0 and the fallback result of PhysicalToVisualization. GenerateDefaultStyleName
            /// gives it the default resource name, and CreateAddinStyle has no case for it, so no
            /// style is built.
            /// </summary>
            Null,
            SurfaceMap,             // Colored surface map for field type results.
            DiagramForce,           // Diagram color scheme based on results sign.
            DiagramMoment,          // Diagram color scheme based on results sign.
            DiagramDisplacement,    // Diagram color scheme based on result value eg. deflections.
            DiagramStress,          // Diagram color scheme based on result value eg. stresses.
            Vector,                 // Arrows orientated and scaled based on result value eg. reactions.
            VectorMoment,           // Arrows orientated and scaled based on result value eg. reaction moments.
            /// <summary>
            /// SpanDirection and the coordinate-system members below get single-colour vector
            /// styles with rounding 1 and fixed arrow weights. GetDefaultLegendSettings or the
            /// arguments passed by CreateAddinStyle hide their legend.
            /// </summary>
            SpanDirection,
            GlobalSystem,
            GlobalSystemDirX,
            GlobalSystemDirY,
            GlobalSystemDirZ,
            LocalSystemDirX,
            LocalSystemDirY,
            LocalSystemDirZ,
            /// <summary>
            /// Reinforcement diagram kinds each get one fixed colour in GetDefaultColorSettings and
            /// their own side text in the style name, so the measure passed with them does not
            /// change their name.
            /// </summary>
            DiagramReinfTop,
            DiagramReinfBottom,
            DiagramReinfLeft,
            DiagramReinfRight,
            DiagramReinfTransDensity,
            /// <summary>
            /// Reduction diagrams are chosen by PhysicalToVisualization from the live-load
            /// reduction group. CreateStyle checks an existing style for them the same way as for
            /// the other diagram kinds.
            /// </summary>
            DiagramReductionFactor,
            DiagramReductionPercentage,
            Deformation,            // Deformed shape base on deformations
            DiagramOther,           // Diagram (other results) color scheme based on results sign.
            SurfaceMapOther,        // Colored surface map (other results) for field type results.
            VectorOther,            // Arrows (other results) orientated and scaled based on result value.
            VectorMomentOther,      // Arrows (other results) orientated and scaled based on result value.
            /// <summary>
            /// Marker styles use dot markers in red, a hidden legend and the fixed name MyMarkers
            /// whatever measure is passed.
            /// </summary>
            Marker,
            /// <summary>
            /// LtdArea is not among the SetDefaultStyles calls. Its CreateAddinStyle branch is the
            /// only one that reads the values argument, building a coloured surface whose bands
            /// come from the caller's value-to-colour dictionary. Its generated name falls to the
            /// default resource.
            /// </summary>
            LtdArea,
        }

        /// <summary>
        /// Marker inserted into the names of copies made by DuplicateStyle, giving names like "Base
        /// - Custom (1)". RemoveRemainingOverridenStyles deletes every display style whose
        /// lower-cased name contains the lower-cased marker. Any style whose name contains this
        /// text is therefore removed, whoever made it.
        /// </summary>
        internal string StyleNameCustomerMark = " - Custom (";
        /// <summary>
        /// Palette index of the colour pinned to value 0 by GetAutomaticColors. With an entry
        /// number of 12, the surface map uses indices 12 - 6 = 6 through 12 + 6 + 1 = 19 of the
        /// 26-entry palette.
        /// </summary>
        private const int ScalePaletteZeroIndex = 12;
        /// <summary>
        /// Number of palette steps around the zero index. GetAutomaticColors takes half of it, 6,
        /// on each side of index 12, plus one more entry at the top.
        /// </summary>
        private const int ScalePaletteEntryNumber = 12;
        /// <summary>
        /// Lowest schema scale and lowest result of GetValueMultiplier. The three data paths raise
        /// any smaller computed scale to this value, so a schema never gets scale 0 from them.
        /// </summary>
        private const double MinimalScale = 1.01e-09;
        /// <summary>
        /// Threshold treated as zero. GetScaleMultiplier returns 1 below it and never returns less
        /// than it. The curve path flags end values and extreme values only when their magnitude
        /// passes it.
        /// </summary>
        private const double MinimalValue = 1e-05;
        /// <summary>
        /// Target diagram length copied into MaxDiagramLength by SetMaxDiagramLength. It is the
        /// numerator of both multiplier functions, so a result with absolute maximum 4 gets a
        /// multiplier of 1 / 4 = 0.25.
        /// </summary>
        private const double MaxDiagramLengthInch = 1;
        /// <summary>
        /// Set only at the end of SetDefaultStyles and cleared by Reset; IsDocumentInitialized
        /// reports it.
        /// </summary>
        private bool isStyleDefined = false;
        /// <summary>
        /// Text note types chosen by SetTextNoteTypes by ascending text size: the smallest for
        /// legend text, the next for legend headings and manager legend text, the third for the
        /// title field. Until a document with readable types is processed they are null, and the
        /// legend code then leaves Revit's own text types in place.
        /// </summary>
        private Autodesk.Revit.DB.ElementId textLegendType;
        private Autodesk.Revit.DB.ElementId textLegendHeaderType;
        private Autodesk.Revit.DB.ElementId textLegendTitleType;
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. GetAutomaticColors
        /// reads only indices 6 to 19 of it.
        /// </summary>
        private static List<Color> scalePalette;

        /// <summary>
        /// Fills the 26 palette entries in a fixed order. GetAutomaticColors addresses them by list
        /// index, so inserting or removing entries shifts which colour is pinned to zero unless
        /// ScalePaletteZeroIndex is moved with them.
        /// </summary>
        static AvfClient()
        {
            scalePalette = new List<Color>
            {
                new Color(95,0,128),    new Color(95,0,128),    new Color(89,12,152),   new Color(78,35,199),
                new Color(66,58,245),   new Color(64,87,255),   new Color(64,118,255),  new Color(64,149,255),
                new Color(64,180,255),  new Color(89,200,255),  new Color(129,216,255), new Color(169,231,255),
                new Color(209,247,255), new Color(255,252,222), new Color(255,236,181),
                new Color(255,220,139), new Color(255,204,098), new Color(255,185,061), new Color(255,145,045),
                new Color(255,105,029), new Color(255,065,013), new Color(255,029,000), new Color(226,017,000),
                new Color(202,005,000), new Color(186,000,000), new Color(164,000,000)
            };
        }

        /// <summary>
        /// Drops per-document state before another document is handled. DefinedStyles becomes null,
        /// so the DefinedStyles_* methods, DuplicateStyle and the style creators need
        /// GetDefinedStyles, run by SetStyles, before their next use. MaxDiagramLength 0 makes both
        /// multiplier functions return their lower bounds for non-negligible maxima until
        /// SetMaxDiagramLength runs again.
        /// </summary>
        protected void Reset()
        {
            MaxDiagramLength = 0;
            DefinedStyles = null;
            isStyleDefined = false;
        }

        /// <summary>
        /// Sets MaxDiagramLength to MaxDiagramLengthInch, which is 1, for a non-null document. A
        /// null document leaves the current value as it is.
        /// </summary>
        protected void SetMaxDiagramLength(Document document)
        {
            if (document != null)
            {
                MaxDiagramLength = MaxDiagramLengthInch;
                string scalUnit = RevitHelpers.Units.GetScaleUnit(document);
            }
        }

        /// <summary>
        /// Returns the view's spatial field manager, creating one when missing, with its
        /// measurement count equal to the number of names. A null document or view yields null. An
        /// existing manager with another count is deleted and recreated, because the count of an
        /// existing manager cannot be changed. When names are given, measurement names and
        /// descriptions are written every time, also on a reused manager.
        /// </summary>
        protected SpatialFieldManager GetSpatialFieldManager(Document document, View view, string[] name = null, string[] description = null)
        {
            if (document == null || view == null)
            { return null; }
            SpatialFieldManager sfm = SpatialFieldManager.GetSpatialFieldManager(view);
            // Count rule: null or empty names give 1, otherwise the array length. A call without
            // names therefore asks for a single-measurement manager.
            int nameCount = (name.IsNullOrEmpty()) ? 1 : Math.Max(name.Count(), 1);
            if (sfm != null && sfm.NumberOfMeasurements != nameCount)
            {
                // Deleting the old manager discards every primitive and registered schema it held
                // in this view before the replacement is created.
                document.Delete(sfm.Id);
                sfm = null;
            }
            if (sfm == null)
            {
                sfm = SpatialFieldManager.CreateSpatialFieldManager(view, nameCount);
                // A fresh manager's legend has not been placed yet, so the shared flag is cleared
                // for the code that positions legends.
                IsLegendPositionSet = false;
            }

            // Without names, the measurement names and descriptions are left as Revit set them, on
            // both a reused and a new manager.
            if (name.IsNullOrEmpty())
            { return sfm; }

            List<string> namesList = new List<string>(nameCount);
            List<string> descriptionsList = new List<string>(nameCount);
            for (int i = 0; i < nameCount; ++i)
            {
                string s = name[i];
                // Blank names are replaced by their index. For names {"Fx", ""} and descriptions
                // {"axial"}, the manager gets names {"Fx", "1"} and descriptions {"axial", ""},
                // because missing descriptions are padded with empty strings.
                namesList.Add(string.IsNullOrEmpty(s) ? i.ToString() : s);
                s = description.IsNullOrEmpty() ? string.Empty : (description.Count() > i ? description[i] : string.Empty);
                descriptionsList.Add(s);
            }
            sfm.SetMeasurementNames(namesList);
            sfm.SetMeasurementDescriptions(descriptionsList);
            // Manager legend text uses the heading type chosen by SetTextNoteTypes, and only when
            // one was found.
            if (null != textLegendHeaderType)
            {
                sfm.LegendTextTypeId = textLegendHeaderType;
            }
            return sfm;
        }

        /// <summary>
        /// Looks up a localized display string keyed by the given name. It falls back to the key
        /// itself when the resource is missing, empty, or the lookup throws; null or empty input
        /// gives an empty string. GenerateDefaultStyleName and the false-result visualizations pass
        /// enum member names here, so a member with no resource entry shows its own member name.
        /// </summary>
        public static string FriendlyName(string uniqueName)
        {
            if (string.IsNullOrEmpty(uniqueName))
            { return string.Empty; }
            string resource = string.Empty;
            try
            {
                resource = Resources.Resources.ResourceManager.GetString(uniqueName);
            }
            catch { resource = uniqueName; }

            if (string.IsNullOrEmpty(resource))
            { resource = uniqueName; }
            return resource;
        }

        protected string GetFriendlyName(string uniqueName)
        { return FriendlyName(uniqueName); }
        /// <summary>
        /// 0 after Reset and 1 after SetMaxDiagramLength; read by GetScaleMultiplier and
        /// GetValueMultiplier.
        /// </summary>
        protected double MaxDiagramLength { set; get; } 
        /// <summary>
        /// Cache of the document's analysis display styles keyed by StyleKey. GetDefinedStyles
        /// rebuilds it from the document. CreateStyle, DuplicateStyle, DefinedStyles_Remove and
        /// RemoveRemainingOverridenStyles keep it in step with the elements they create or delete.
        /// It is null after Reset.
        /// </summary>
        protected Dictionary<StyleKey, AnalysisDisplayStyle> DefinedStyles { set; get; } 

        /// <summary>
        /// Linear search for the first cached style whose key name equals the given name exactly,
        /// with case counting. No match returns a default pair whose key is null, and that null key
        /// is how false is detected. CreateStyle uses this to find default styles by their
        /// generated name.
        /// </summary>
        public bool DefinedStyles_TryGetValueByStyleName(string name, [MaybeNullWhen(false)] out AnalysisDisplayStyle value)
        {
            if (name == null)
            {
                value = null;
                return false;
            }

            var found = DefinedStyles.FirstOrDefault(s => s.Key.StyleName == name);
            value = found.Value;
            return found.Key != null;
        }

        /// <summary>
        /// Finds a cached style by the element id stored in the key, not by its name. Null keys and
        /// keys reporting isDefault are rejected before the search. This lookup serves GetStyle and
        /// Visualization_SetResultSchemaStyle.
        /// </summary>
        public bool DefinedStyles_TryGetValue(StyleKey name, [MaybeNullWhen(false)] out AnalysisDisplayStyle value)
        {
            if (name == null || name.isDefault())
            {
                value = null;
                return false;
            }

            var found = DefinedStyles.FirstOrDefault(s => s.Key.Id == name.Id);
            value = found.Value;
            return found.Key != null;
        }

        /// <summary>
        /// Deletes the style element when it still exists, then drops the key from the cache. If
        /// the deletion throws, the method returns false and the cache entry stays. The final
        /// removal uses the dictionary's own key equality, not the id search of
        /// DefinedStyles_TryGetValue, so it returns false when the given key does not compare equal
        /// to the stored one.
        /// </summary>
        public bool DefinedStyles_Remove(Document document, StyleKey name)
        {
            if (name == null || name.isDefault())
            {
                return false;
            }

            try
            {
                Autodesk.Revit.DB.ElementId elementId = new Autodesk.Revit.DB.ElementId(name.Id);
                var element = document.GetElement(elementId);
                if (element != null)
                {
                    document.Delete(elementId);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return DefinedStyles.Remove(name);
        }

        /// <summary>
        /// Integer entry point. Both ids must be defined members of EVisualization and
        /// SdxData.EMeasure; otherwise an empty string is returned and no resource is read.
        /// </summary>
        public static string GenerateDefaultStyleName(int idVisualization, int idMeasure, bool complementary = false)
        {
            if (Enum.IsDefined(typeof(EVisualization), idVisualization) && 
                Enum.IsDefined(typeof(SdxData.EMeasure), idMeasure))
            {
                return GenerateDefaultStyleName((EVisualization)idVisualization, (SdxData.EMeasure)idMeasure, complementary);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the name under which a default style is stored and later found. Only the four
        /// diagram kinds, Vector and VectorMoment insert the measure, as its lower-cased friendly
        /// name; complementary diagrams use the envelope format. Vector with I_UT_REACTION_FORCE
        /// and with I_UT_DISPLACEMENT therefore give two styles, while SurfaceMap with I_UT_NULL
        /// and with I_UT_REINF_AREA_SURFACE share one name. Names are compared exactly, so changing
        /// a format or its trimming makes CreateStyle create a new style.
        /// </summary>
        public static string GenerateDefaultStyleName(EVisualization visualization, SdxData.EMeasure measure = SdxData.EMeasure.I_UT_NULL, bool complementary = false)
        {
            switch (visualization)
            {
                case EVisualization.Marker:
                    // A fixed literal rather than a resource string, so this name does not depend
                    // on the loaded resources.
                    return "MyMarkers";

                case EVisualization.DiagramForce:
                case EVisualization.DiagramMoment:
                case EVisualization.DiagramDisplacement:
                case EVisualization.DiagramStress:
                    // For DiagramMoment with I_UT_MOMENT, the member name goes through
                    // FriendlyName, is lower-cased, and fills the placeholder of the diagram
                    // format, or of the envelope format when complementary is true.
                    return string.Format
                    (
                        complementary ? Resources.Resources.STYLE_FORMAT_EnvelopeDiagram : Resources.Resources.STYLE_FORMAT_Diagram,
                        FriendlyName(measure.ToString()).ToLower()
                    ).Trim();

                case EVisualization.SurfaceMap:
                    return Resources.Resources.STYLE_FORMAT_ColorMapOneForAll.Trim();

                case EVisualization.Vector:
                    return string.Format
                    (
                        Resources.Resources.STYLE_FORMAT_Vector,
                        FriendlyName(measure.ToString()).ToLower()
                    ).Trim();

                case EVisualization.VectorMoment:
                    return string.Format
                    (
                        Resources.Resources.STYLE_FORMAT_Moment,
                        FriendlyName(measure.ToString()).ToLower()
                    ).Trim();

                case EVisualization.SpanDirection:
                    return Resources.Resources.STYLE_FORMAT_Panel_Span_Dir.Trim();

                case EVisualization.LocalSystemDirX:
                    return Resources.Resources.STYLE_FORMAT_Local_System_Direct_X.Trim();
                case EVisualization.LocalSystemDirY:
                    return Resources.Resources.STYLE_FORMAT_Local_System_Direct_Y.Trim();
                case EVisualization.LocalSystemDirZ:
                    return Resources.Resources.STYLE_FORMAT_Local_System_Direct_Z.Trim();

                case EVisualization.GlobalSystemDirX:
                    return Resources.Resources.STYLE_FORMAT_Global_System_Direct_X.Trim();
                case EVisualization.GlobalSystemDirY:
                    return Resources.Resources.STYLE_FORMAT_Global_System_Direct_Y.Trim();
                case EVisualization.GlobalSystemDirZ:
                    return Resources.Resources.STYLE_FORMAT_Global_System_Direct_Z.Trim();
                case EVisualization.GlobalSystem:
                    return Resources.Resources.STYLE_FORMAT_Global_System;

                case EVisualization.Deformation:
                    return Resources.Resources.STYLE_FORMAT_Deformation.Trim();

                case EVisualization.DiagramReinfBottom:
                    // Reinforcement sides reuse the diagram format with a fixed side text instead
                    // of the measure, so every measure passed with these kinds yields the same
                    // name.
                    return string.Format(Resources.Resources.STYLE_FORMAT_Diagram, Resources.Resources.STYLE_FORMAT_Reinforcement_Bottom).Trim();
                case EVisualization.DiagramReinfTop:
                    return string.Format(Resources.Resources.STYLE_FORMAT_Diagram, Resources.Resources.STYLE_FORMAT_Reinforcement_Top).Trim();
                case EVisualization.DiagramReinfLeft:
                    return string.Format(Resources.Resources.STYLE_FORMAT_Diagram, Resources.Resources.STYLE_FORMAT_Reinforcement_Left).Trim();
                case EVisualization.DiagramReinfRight:
                    return string.Format(Resources.Resources.STYLE_FORMAT_Diagram, Resources.Resources.STYLE_FORMAT_Reinforcement_Right).Trim();
                case EVisualization.DiagramReinfTransDensity:
                    return string.Format(Resources.Resources.STYLE_FORMAT_Diagram, Resources.Resources.STYLE_FORMAT_Transverse_Density).Trim();

                case EVisualization.DiagramOther:
                    // DiagramOther, VectorOther, SurfaceMapOther and GlobalSystem return their
                    // resource text untrimmed. GetDefinedStylesByVisualization compares a cached
                    // name directly with STYLE_FORMAT_VectorOther, which matches because of this.
                    return Resources.Resources.STYLE_FORMAT_DiagramOther;
                case EVisualization.DiagramReductionFactor:
                    return string.Format(Resources.Resources.STYLE_FORMAT_Diagram, Resources.Resources.STYLE_FORMAT_ReductionFactor).Trim();
                case EVisualization.DiagramReductionPercentage:
                    return string.Format(Resources.Resources.STYLE_FORMAT_Diagram, Resources.Resources.STYLE_FORMAT_ReductionPercentage).Trim();
                case EVisualization.VectorOther:
                    return Resources.Resources.STYLE_FORMAT_VectorOther;

                case EVisualization.SurfaceMapOther:
                    return Resources.Resources.STYLE_FORMAT_ColorMapOther;

                default:
                    // Null, VectorMomentOther and LtdArea have no case of their own and share this
                    // default resource name.
                    return Resources.Resources.STYLE_FORMAT_Default;
            }
        }

        protected string GetDefaultGeneratedName(int idVisualization, int idMeasure = 0, bool complementary = false)
        {
            return GenerateDefaultStyleName(idVisualization, idMeasure, complementary);
        }
        /// <summary>
        /// Finds the cached style for a visualization id by its generated name. toCheck is passed
        /// on as the complementary flag, so true asks for the envelope diagram style. It returns
        /// null when nothing is found, otherwise a key rebuilt from the found style element.
        /// </summary>
        protected StyleKey GetStyle(int idVisualization, int idMeasure = 0, bool toCheck = false)
        {
            string name = GetDefaultGeneratedName(idVisualization, idMeasure, toCheck);
            if (false == GetStyle(StyleKey.Fake(name), out AnalysisDisplayStyle style))
            { return null; }
            return StyleKey.FromStyle(style);
        }

        protected bool IsDocumentInitialized()
        { return isStyleDefined; }

        /// <summary>
        /// Prepares a document for visualization, and the order matters. MaxDiagramLength must be
        /// set before default styles, because the SpanDirection legend scale is computed from it.
        /// Text note types must come before styles, because legend settings read them. The cache
        /// must be read before SetDefaultStyles looks it up and adds to it.
        /// </summary>
        protected void SetStyles(Document document)
        {
            if (document == null)
            { return; }
            SetMaxDiagramLength(document);
            SetTextNoteTypes(document);
            GetDefinedStyles(document);
            SetDefaultStyles(document);
        }

        /// <summary>
        /// Refreshes the cache, then groups every style under each visualization kind its settings
        /// can serve; one diagram style appears under all twelve diagram kinds. Coloured-surface
        /// styles go under both surface-map kinds and deformed-shape styles under Deformation.
        /// Vector styles go under VectorOther when named exactly like that default. Otherwise they
        /// go under Vector and SpanDirection for FromPoint orientation, or under VectorMoment for
        /// any other orientation. Styles with only markers-and-text settings appear in no group.
        /// </summary>
        protected Dictionary<EVisualization, List<StyleKey>> GetDefinedStylesByVisualization(Document document)
        {
            GetDefinedStyles(document);
            var definedStyles = new Dictionary<EVisualization, List<StyleKey>>();
            foreach (var name in DefinedStyles.Keys)
            {
                var st = DefinedStyles[name];
                var nm = StyleKey.FromStyle(st);
                if (st.HasColoredSurfaceSettings())
                {
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.SurfaceMapOther, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.SurfaceMap, nm);
                }
                if (st.HasDiagramSettings())
                {
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramReinfTop, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramReinfBottom, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramReinfLeft, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramReinfRight, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramReinfTransDensity, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramOther, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramReductionFactor, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramReductionPercentage, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramForce, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramMoment, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramStress, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramDisplacement, nm);
                    // Kinds added a second time are harmless, because
                    // GetDefinedStylesByVisualization_Add skips a key already in the list.
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramForce, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramMoment, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramStress, nm);
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.DiagramDisplacement, nm);
                }
                if (st.HasVectorSettings())
                {
                    // The cached key's name is compared with the untrimmed resource text that
                    // GenerateDefaultStyleName returns for VectorOther.
                    if (name.StyleName == Resources.Resources.STYLE_FORMAT_VectorOther)
                    {
                        GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.VectorOther, nm);
                    }
                    else
                    {
                        var vectorSettings = st.GetVectorSettings();
                        var viz = vectorSettings.VectorOrientation == AnalysisDisplayStyleVectorOrientation.FromPoint
                            ? EVisualization.Vector
                            : EVisualization.VectorMoment;
                        GetDefinedStylesByVisualization_Add(definedStyles, viz, nm);
                        if (viz == EVisualization.Vector)
                        {
                            GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.SpanDirection, nm);
                        }
                    }
                }
                if (st.HasDeformedShapeSettings())
                {
                    GetDefinedStylesByVisualization_Add(definedStyles, EVisualization.Deformation, nm);
                }

            }
            return definedStyles;
        }

        /// <summary>
        /// Adds a key to the list for one kind, creating the list on first use. Keys already
        /// present are skipped by the list's Contains, which uses StyleKey's equality.
        /// </summary>
        private void GetDefinedStylesByVisualization_Add(Dictionary<EVisualization, List<StyleKey>> styles, EVisualization visualization, StyleKey style)
        {
            if (styles == null)
            { styles = new Dictionary<EVisualization, List<StyleKey>>(); }
            if (false == styles.ContainsKey(visualization))
            {
                styles.Add(visualization, new List<StyleKey>());
            }
            if (false == styles[visualization].Contains(style))
            {
                styles[visualization].Add(style);
            }
        }

        private string GetDefaultGeneratedStyleName(EVisualization type, SdxData.EMeasure measure, bool complementary = false)
        {
            return GenerateDefaultStyleName(type, measure, complementary);
        }

        /// <summary>
        /// Picks legend text types by size. Every TextNoteType with a readable Text Size parameter
        /// goes into a dictionary sorted by ascending size, and types sharing a size keep the first
        /// one seen. Sizes 0.008, 0.01 and 0.02 give text 0.008, heading 0.01 and title 0.02. With
        /// one size, all three use it; with two, the title takes the heading type. With no readable
        /// types the fields keep their earlier values.
        /// </summary>
        public void SetTextNoteTypes(Document document)
        {
            if (document == null)
                return;

            var textNotes = new SortedDictionary<double, Autodesk.Revit.DB.ElementId>();
            var filter = new FilteredElementCollector(document);
            System.Collections.Generic.ICollection<Autodesk.Revit.DB.Element> elements = filter
                .OfClass(typeof(TextNoteType)).ToElements();

            foreach (var element in elements)
            {
                if (element is TextNoteType noteType)
                {
                    // The parameter is found by its name; types without it are skipped, and a
                    // value that throws when read as a double is dropped by the empty catch.
                    var par = element.LookupParameter("Text Size");
                    if (par != null)
                    {
                        try
                        {
                            double val = par.AsDouble();
                            if (false == textNotes.ContainsKey(val))
                            { textNotes.Add(val, element.Id); }
                        }
                        catch { }
                    }
                }
            }

            if (false == textNotes.IsNullOrEmpty())
            {
                int sortedCount = textNotes.Count;
                textLegendType = textNotes.ElementAt(0).Value;
                textLegendHeaderType = textNotes.ElementAt((sortedCount > 1) ? 1 : 0).Value;
                textLegendTitleType = (sortedCount > 2) ? textNotes.ElementAt(2).Value : textLegendHeaderType;
            }
        }

        /// <summary>
        /// Deletes every analysis display style whose name contains the copy marker from
        /// DuplicateStyle, compared in lower case, and drops the matching keys from the cache. Ids
        /// are gathered into a list before any deletion, so the collector's results are not walked
        /// while elements are removed. Deletion failures are ignored. The cache must not be null.
        /// </summary>
        internal void RemoveRemainingOverridenStyles(Document document)
        {
            if (document == null)
                return;

            var filter = new FilteredElementCollector(document);
            var elements = filter.OfClass(typeof(AnalysisDisplayStyle)).ToElements();
            var idsToDelete = elements.Where
                (
                ele => ele.Name.ToLower().Contains(StyleNameCustomerMark.ToLower())
                ).Select(ele => ele.Id).ToList();

            foreach (var id in idsToDelete)
            {
                Element ee = document.GetElement(id);
                if (ee != null)
                {
                    // The key is rebuilt from name and id so the dictionary removal can match the
                    // entry that StyleKey.FromStyle created. This depends on both producing equal
                    // keys.
                    StyleKey name = StyleKey.FromData(ee.Name, ee.Id.Value);
                    DefinedStyles.Remove(name);
                    try
                    {
                        document.Delete(id);
                    } catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Replaces the cache with a fresh dictionary holding every AnalysisDisplayStyle in the
        /// document. Keys for deleted elements disappear and styles created elsewhere appear. A
        /// null document leaves the old cache untouched.
        /// </summary>
        public void GetDefinedStyles(Document document)
        {
            if (document == null)
                return;

            DefinedStyles = new Dictionary<StyleKey, AnalysisDisplayStyle>();
            var filter = new FilteredElementCollector(document);
            System.Collections.Generic.ICollection<Element> elements = filter.OfClass
                (typeof(AnalysisDisplayStyle)).ToElements();

            foreach (var element in elements)
            {
                if (element is AnalysisDisplayStyle style)
                {
                    DefinedStyles.Add(StyleKey.FromStyle(style), style);
                }
            }
        }

        /// <summary>
        /// Makes sure each default style exists and fits its kind. A trailing double or integer
        /// literal selects the overload with an explicit rounding: 0.01 for the colour map, 1 for
        /// the direction arrows. A trailing true selects the complementary overload, which builds
        /// the envelope diagram styles with unit-based rounding. When two calls generate the same
        /// name, as the two SurfaceMap calls do, the later call finds the earlier style, so the
        /// first call's rounding is the one used.
        /// </summary>
        public void SetDefaultStyles(Document document)
        {
            CreateStyle(document, EVisualization.SurfaceMap, SdxData.EMeasure.I_UT_NULL, 0.01);
            CreateStyle(document, EVisualization.DiagramForce, SdxData.EMeasure.I_UT_FORCE);
            CreateStyle(document, EVisualization.DiagramMoment, SdxData.EMeasure.I_UT_MOMENT);
            CreateStyle(document, EVisualization.DiagramStress, SdxData.EMeasure.I_UT_STRESS);
            CreateStyle(document, EVisualization.DiagramDisplacement, SdxData.EMeasure.I_UT_BAR_DISPLACEMENT);
            CreateStyle(document, EVisualization.Vector, SdxData.EMeasure.I_UT_REACTION_FORCE);
            CreateStyle(document, EVisualization.VectorMoment, SdxData.EMeasure.I_UT_REACTION_MOMENT);
            CreateStyle(document, EVisualization.Vector, SdxData.EMeasure.I_UT_DISPLACEMENT);
            CreateStyle(document, EVisualization.VectorMoment, SdxData.EMeasure.I_UT_ROTATION);
            CreateStyle(document, EVisualization.SpanDirection, SdxData.EMeasure.I_UT_NULL, 1);
            CreateStyle(document, EVisualization.GlobalSystem, SdxData.EMeasure.I_UT_NULL, 1);
            CreateStyle(document, EVisualization.GlobalSystemDirX, SdxData.EMeasure.I_UT_NULL, 1);
            CreateStyle(document, EVisualization.GlobalSystemDirY, SdxData.EMeasure.I_UT_NULL, 1);
            CreateStyle(document, EVisualization.GlobalSystemDirZ, SdxData.EMeasure.I_UT_NULL, 1);
            CreateStyle(document, EVisualization.DiagramForce, SdxData.EMeasure.I_UT_FORCE, true);
            CreateStyle(document, EVisualization.DiagramMoment, SdxData.EMeasure.I_UT_MOMENT, true);
            CreateStyle(document, EVisualization.DiagramStress, SdxData.EMeasure.I_UT_STRESS, true);
            CreateStyle(document, EVisualization.DiagramDisplacement, SdxData.EMeasure.I_UT_BAR_DISPLACEMENT, true);
            CreateStyle(document, EVisualization.Deformation, SdxData.EMeasure.I_UT_DEFORMATION);
            CreateStyle(document, EVisualization.DiagramReinfTop, SdxData.EMeasure.I_UT_REINF_AREA_BAR);
            CreateStyle(document, EVisualization.DiagramReinfBottom, SdxData.EMeasure.I_UT_REINF_AREA_BAR);
            CreateStyle(document, EVisualization.DiagramReinfLeft, SdxData.EMeasure.I_UT_REINF_AREA_BAR);
            CreateStyle(document, EVisualization.DiagramReinfRight, SdxData.EMeasure.I_UT_REINF_AREA_BAR);
            CreateStyle(document, EVisualization.DiagramReinfTransDensity, SdxData.EMeasure.I_UT_REINF_AREA_BAR);
            CreateStyle(document, EVisualization.SurfaceMap, SdxData.EMeasure.I_UT_REINF_AREA_SURFACE);
            CreateStyle(document, EVisualization.DiagramOther, SdxData.EMeasure.I_UT_OTHER_BAR);
            CreateStyle(document, EVisualization.SurfaceMapOther, SdxData.EMeasure.I_UT_OTHER_SURFACE);
            CreateStyle(document, EVisualization.VectorOther, SdxData.EMeasure.I_UT_OTHER_VECTOR);
            CreateStyle(document, EVisualization.Marker, SdxData.EMeasure.I_UT_OTHER_SCALAR);
            CreateStyle(document, EVisualization.DiagramReductionFactor, SdxData.EMeasure.I_UT_LTD_REDUCTION_FACTOR);
            CreateStyle(document, EVisualization.DiagramReductionPercentage, SdxData.EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE);

            // Reached only when every CreateStyle call returns; an exception from any of them
            // leaves the flag false.
            isStyleDefined = true;
        }

        /// <summary>
        /// Rounding comes from the document's display accuracy for the measure's unit type, or 1
        /// when that cannot be resolved.
        /// </summary>
        private void CreateStyle(Document document, EVisualization type, SdxData.EMeasure measure, bool complementary = false)
        {
            double rounding = GetDefaultRounding(document, measure);
            CreateStyle(document, type, measure, rounding, complementary);
        }

        /// <summary>
        /// Ensures one default style exists for a kind and measure by looking up its generated name
        /// in the cache. From here on, createStyle means "an existing style can be kept." A found
        /// style whose settings do not fit the kind, such as a force-diagram name holding
        /// coloured-surface settings, is deleted from document and cache and then rebuilt. A
        /// missing style is built directly. Kinds without a check here, such as the global-system,
        /// axis and marker kinds, keep whatever style carries their name.
        /// </summary>
        private void CreateStyle(Document document, EVisualization type, SdxData.EMeasure measure, double rounding, bool complementary = false)
        {
            if (document == null)
                return;

            String name = GetDefaultGeneratedStyleName(type, measure, complementary);
            bool createStyle = DefinedStyles_TryGetValueByStyleName(name, out AnalysisDisplayStyle style);
            if (createStyle)
            {
                if (type == EVisualization.DiagramReinfBottom || type == EVisualization.DiagramReinfTop || 
                    type == EVisualization.DiagramReinfLeft || type == EVisualization.DiagramReinfRight || 
                    type == EVisualization.DiagramReinfTransDensity || type == EVisualization.DiagramReductionFactor ||
                    type == EVisualization.DiagramReductionPercentage)
                {
                    createStyle = style.HasDiagramSettings();
                }
                else if (type == EVisualization.DiagramForce || type == EVisualization.DiagramMoment || type == EVisualization.DiagramDisplacement || type == EVisualization.DiagramStress)
                {
                    createStyle = style.HasDiagramSettings();
                }
                else if (type == EVisualization.SurfaceMap)
                {
                    createStyle = style.HasColoredSurfaceSettings();
                }
                else if (type == EVisualization.Vector || type == EVisualization.VectorMoment || type == EVisualization.SpanDirection)
                {
                    // createStyle is true at this point, so the orientation test runs when the
                    // style has vector settings. VectorMoment needs FromPointTowardsPoint, while
                    // Vector and SpanDirection need FromPoint, matching what
                    // GetDefaultVectorSettings sets for each.
                    if (createStyle == style.HasVectorSettings())
                    {
                        var vectorSettings = style.GetVectorSettings();
                        if (type == EVisualization.VectorMoment)
                        {
                            createStyle = vectorSettings.VectorOrientation == AnalysisDisplayStyleVectorOrientation.FromPointTowardsPoint;
                        }
                        else
                        {
                            createStyle = vectorSettings.VectorOrientation == AnalysisDisplayStyleVectorOrientation.FromPoint;
                        }
                    }
                }
                else if (type == EVisualization.Deformation)
                {
                    createStyle = style.HasDeformedShapeSettings();
                }
                else if (type == EVisualization.DiagramOther)
                {
                    createStyle = style.HasDiagramSettings();
                }
                else if (type == EVisualization.SurfaceMapOther)
                {
                    createStyle = style.HasColoredSurfaceSettings();
                }
                else if (type == EVisualization.VectorOther)
                {
                    createStyle = style.HasVectorSettings();
                }
                // The stale style is removed from document and cache first, so the rebuilt style
                // with the same name does not sit beside it in DefinedStyles.
                if (false == createStyle)
                {
                    document.Delete(style.Id);
                    DefinedStyles.Remove(StyleKey.FromStyle(style));
                }
            }

            if (false == createStyle)
            {
                // Only SpanDirection gets a computed legend scale. GetScaleMultiplier(document, 0,
                // 1) uses absolute maximum 1, so with MaxDiagramLength 1 the multiplier is 1 / 1 =
                // 1.
                double scaleMultiplier = type == EVisualization.SpanDirection ? GetScaleMultiplier(document, 0, 1) : 1;

                // New styles enter the cache at once, so later SetDefaultStyles calls with the
                // same generated name find them instead of creating duplicates.
                if (CreateAddinStyle(document, name, type, scaleMultiplier, rounding, complementary, null, out style))
                {
                    DefinedStyles.Add(StyleKey.FromStyle(style), style);
                }
            }
        }

        /// <summary>
        /// Creates the display style element for one kind with default settings. It returns false
        /// without creating anything for a null document. It also returns false when GetStyle finds
        /// a style for a key made by StyleKey.Fake(name), and the out value then holds that found
        /// style. Kinds without a case, and any exception from the Revit calls, leave style null
        /// and give false.
        /// </summary>
        private bool CreateAddinStyle(Document document, string name, EVisualization type, double scale, double rounding,
            bool complementary, Dictionary<double, Color> values, out AnalysisDisplayStyle style)
        {
            style = null;
            if (document == null)
            { return false; }

            if (GetStyle(StyleKey.Fake(name), out style))
            { return false; }

            try
            {
                switch (type)
                {
                    case EVisualization.DiagramForce:
                    case EVisualization.DiagramMoment:
                    case EVisualization.DiagramDisplacement:
                    case EVisualization.DiagramStress:
                    case EVisualization.DiagramReinfTop:
                    case EVisualization.DiagramReinfBottom:
                    case EVisualization.DiagramReinfLeft:
                    case EVisualization.DiagramReinfRight:
                    case EVisualization.DiagramReinfTransDensity:
                    case EVisualization.DiagramReductionFactor:
                    case EVisualization.DiagramReductionPercentage:
                    case EVisualization.DiagramOther:
                        // All diagram kinds share one diagram setup; only the colour settings
                        // differ, and complementary selects the single-colour envelope colours.
                        var diagramSettings = GetDefaultDiagramSettings();
                        diagramSettings.Rounding = rounding;
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            diagramSettings,
                            GetDefaultColorSettings(type, complementary),
                            GetDefaultLegendSettings(type, scale, rounding, true)
                        );
                        break;

                    // Markers take the non-complementary colour settings, which give Marker red
                    // for both minimum and maximum.
                    case EVisualization.Marker:
                        var markerSettings = GetDefaultMarkerSettings();
                        markerSettings.Rounding = rounding;
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            markerSettings,
                            GetDefaultColorSettings(type, false),
                            GetDefaultLegendSettings(type, scale, rounding, true)
                        );
                        break;

                    // Both surface kinds take the automatic palette bands, and their legend gets a
                    // colour range 24 high in GetDefaultLegendSettings.
                    case EVisualization.SurfaceMap:
                    case EVisualization.SurfaceMapOther:
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            GetDefaultColoredSurfaceSettings(),
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, true)
                        );
                        break;

                    // The arguments (false, false, true) make arrows start at their point with
                    // FromPoint orientation and show their magnitude using the measure's rounding.
                    case EVisualization.Vector:
                    case EVisualization.VectorOther:
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            GetDefaultVectorSettings(false, false, true, rounding),
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, true)
                        );
                        break;

                    // The arguments (true, true, true) centre arrows on their point with
                    // FromPointTowardsPoint orientation. GetDefinedStylesByVisualization and
                    // CreateStyle use that orientation to tell moment styles from force styles.
                    case EVisualization.VectorMoment:
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            GetDefaultVectorSettings(true, true, true, rounding),
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, true)
                        );
                        break;

                    // Direction arrows are centred, show no value text, use rounding 1 and line
                    // weight 6 with medium heads, and have their legend hidden.
                    case EVisualization.SpanDirection:
                        var analysisDisplayVectorSettings = GetDefaultVectorSettings(true, false, false, 1);
                        analysisDisplayVectorSettings.ArrowLineWeight = 6;
                        analysisDisplayVectorSettings.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.Medium;
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            analysisDisplayVectorSettings,
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, false)
                        );
                        break;

                    // Global system arrows are the thinnest built here, with weight 2 and
                    // extra-small heads, and GetDefaultColorSettings colours them green.
                    case EVisualization.GlobalSystem:
                        var globalSystemVectorSettings = GetDefaultVectorSettings(true, false, false, 1);
                        globalSystemVectorSettings.ArrowLineWeight = 2;
                        globalSystemVectorSettings.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.ExtraSmall;
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            globalSystemVectorSettings,
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, false)
                        );
                        break;

                    // Axis arrows use weight 7 and large heads. GetDefaultColorSettings colours X
                    // red, Y green and Z blue for both the global and the local system.
                    case EVisualization.GlobalSystemDirX:
                    case EVisualization.LocalSystemDirX:
                        var directionXVectorSettings = GetDefaultVectorSettings(true, false, false, 1);
                        directionXVectorSettings.ArrowLineWeight = 7;
                        directionXVectorSettings.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.Large;
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            directionXVectorSettings,
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, false)
                        );
                        break;

                    case EVisualization.GlobalSystemDirY:
                    case EVisualization.LocalSystemDirY:
                        var directionYVectorSettings = GetDefaultVectorSettings(true, false, false, 1);
                        directionYVectorSettings.ArrowLineWeight = 7;
                        directionYVectorSettings.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.Large;
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            directionYVectorSettings,
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, false)
                        );
                        break;

                    case EVisualization.GlobalSystemDirZ:
                    case EVisualization.LocalSystemDirZ:
                        var directionZVectorSettings = GetDefaultVectorSettings(true, false, false, 1);
                        directionZVectorSettings.ArrowLineWeight = 7;
                        directionZVectorSettings.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.Large;
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            directionZVectorSettings,
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, false)
                        );
                        break;

                    case EVisualization.Deformation:
                        var deformedSettings = GetDefaultDeformedSettings();
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            deformedSettings,
                            GetDefaultColorSettings(type),
                            GetDefaultLegendSettings(type, scale, rounding, false)
                        );
                        break;

                    // Uses the dictionary overload of GetDefaultColorSettings. A null or empty
                    // dictionary throws there, and the catch below turns that into a false result.
                    case EVisualization.LtdArea:
                        style = AnalysisDisplayStyle.CreateAnalysisDisplayStyle
                        (
                            document,
                            name,
                            GetDefaultColoredSurfaceSettings(),
                            GetDefaultColorSettings(values),
                            GetDefaultLegendSettings(type, scale, rounding, true)
                        );
                        break;
                }
            }
            catch (Exception) { }

            // Success is judged only by whether an element came back, since exceptions from the
            // creation calls are swallowed.
            return style != null;
        }

        /// <summary>
        /// Copies a style under the first free name of the form "&lt;name&gt; - Custom (n)",
        /// counting n from 1 and checking only names in the cache. If "Base - Custom (1)" is
        /// cached, the copy becomes "Base - Custom (2)". Colour and legend settings are copied,
        /// plus the first settings kind found in the order coloured surface, markers and text,
        /// diagram, vector, deformed shape. A style with none of these yields StyleKey.Default()
        /// and creates nothing; otherwise the copy is cached and its key returned.
        /// </summary>
        public StyleKey DuplicateStyle(Document document, AnalysisDisplayStyle displayStyle)
        {
            string name = "";
            int num = 1;

            while (name == "")
            {
                string tmpName = displayStyle.Name + StyleNameCustomerMark + (num).ToString() + ")";

                if (DefinedStyles.FirstOrDefault(s => s.Key.StyleName == tmpName).Key != null)
                {
                    ++num;
                    continue;
                }

                name = tmpName;
            }

            // The copy constructors give the new style its own settings objects instead of sharing
            // the source style's.
            AnalysisDisplayColorSettings colorSettings = new AnalysisDisplayColorSettings(displayStyle.GetColorSettings());
            AnalysisDisplayLegendSettings legendSettings = new AnalysisDisplayLegendSettings(displayStyle.GetLegendSettings());

            AnalysisDisplayStyle imageStyle;

            if (displayStyle.HasColoredSurfaceSettings())
            {
                AnalysisDisplayColoredSurfaceSettings surfaceSettings = new AnalysisDisplayColoredSurfaceSettings(displayStyle.GetColoredSurfaceSettings());

                imageStyle = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document, name, surfaceSettings, colorSettings, legendSettings);
            }
            else if (displayStyle.HasMarkersAndTextSettings())
            {
                AnalysisDisplayMarkersAndTextSettings markersAndTextSettings = new AnalysisDisplayMarkersAndTextSettings(displayStyle.GetMarkersAndTextSettings());

                imageStyle = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document, name, markersAndTextSettings, colorSettings, legendSettings);
            }
            else if (displayStyle.HasDiagramSettings())
            {
                AnalysisDisplayDiagramSettings diagramSettings = new AnalysisDisplayDiagramSettings(displayStyle.GetDiagramSettings());

                imageStyle = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document, name, diagramSettings, colorSettings, legendSettings);
            }
            else if (displayStyle.HasVectorSettings())
            {
                AnalysisDisplayVectorSettings vectorSettings = new AnalysisDisplayVectorSettings(displayStyle.GetVectorSettings());

                imageStyle = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document, name, vectorSettings, colorSettings, legendSettings);
            }
            else if (displayStyle.HasDeformedShapeSettings())
            {
                AnalysisDisplayDeformedShapeSettings deformationSettings = new AnalysisDisplayDeformedShapeSettings(displayStyle.GetDeformedShapeSettings());

                imageStyle = AnalysisDisplayStyle.CreateAnalysisDisplayStyle(document, name, deformationSettings, colorSettings, legendSettings);
            }
            else
            { return StyleKey.Default(); }
            var sKey = StyleKey.FromStyle(imageStyle);
            DefinedStyles.Add(sKey, imageStyle);
            return sKey;
        }

        /// <summary>
        /// Default diagram look: fence on the top moment side, grey outline of weight 1, maximum
        /// and minimum labels, and 50 percent transparency. Callers set the rounding afterwards.
        /// </summary>
        private AnalysisDisplayDiagramSettings GetDefaultDiagramSettings()
        {
            AnalysisDisplayDiagramSettings diagramSettings = new AnalysisDisplayDiagramSettings();
            diagramSettings.FenceType = AnalysisDisplayStyleDiagramFenceType.TopMomentSide;
            diagramSettings.OutlineColor = new Color(108, 100, 108);
            diagramSettings.OutlineLineWeight = 1;
            diagramSettings.TextLabelType = AnalysisDisplayStyleDiagramTextLabelType.MaximumMinimum;
            diagramSettings.Transparency = 50;
            return diagramSettings;
        }

        /// <summary>
        /// Deformed shapes have no contour lines and are 50 percent transparent. Their grid uses
        /// the same colour that GetDefaultColorSettings gives Deformation.
        /// </summary>
        private AnalysisDisplayDeformedShapeSettings GetDefaultDeformedSettings()
        {
            AnalysisDisplayDeformedShapeSettings deformedShapeSettings = new AnalysisDisplayDeformedShapeSettings();
            deformedShapeSettings.ShowContourLines = false;
            deformedShapeSettings.GridColor = new Color(64, 128, 128);
            deformedShapeSettings.Transparency = 50;
            return deformedShapeSettings;
        }

        /// <summary>
        /// Builds vector settings. fromPoint true centres the arrow on its point, and false makes
        /// it start there. isMoment true gives FromPointTowardsPoint orientation, and false gives
        /// FromPoint. Weight 3 and medium heads are defaults that callers may override. The text
        /// type is set to magnitude only when showValue is true, so otherwise Revit's default text
        /// type stays.
        /// </summary>
        private AnalysisDisplayVectorSettings GetDefaultVectorSettings(bool fromPoint, bool isMoment, bool showValue = false, double rounding = 1)
        {
            AnalysisDisplayVectorSettings vectorSettings = new AnalysisDisplayVectorSettings();
            vectorSettings.VectorPosition = fromPoint ? AnalysisDisplayStyleVectorPosition.Center : AnalysisDisplayStyleVectorPosition.Beginning;
            vectorSettings.VectorOrientation = isMoment ? AnalysisDisplayStyleVectorOrientation.FromPointTowardsPoint : AnalysisDisplayStyleVectorOrientation.FromPoint;
            vectorSettings.ArrowLineWeight = 3;
            vectorSettings.ArrowheadScale = AnalysisDisplayStyleVectorArrowheadScale.Medium;
            vectorSettings.Rounding = rounding;
            if (showValue)
            {
                vectorSettings.VectorTextType = AnalysisDisplayStyleVectorTextType.MagnitudeValue;
            }
            return vectorSettings;
        }

        private AnalysisDisplayColoredSurfaceSettings GetDefaultColoredSurfaceSettings()
        {
            AnalysisDisplayColoredSurfaceSettings colorSettings = new AnalysisDisplayColoredSurfaceSettings();
            colorSettings.ShowGridLines = false;
            return colorSettings;
        }

        private AnalysisDisplayMarkersAndTextSettings GetDefaultMarkerSettings()
        {
            AnalysisDisplayMarkersAndTextSettings markerSettings = new AnalysisDisplayMarkersAndTextSettings();
            markerSettings.MarkerType = AnalysisDisplayStyleMarkerType.Dot;
            return markerSettings;
        }

        /// <summary>
        /// Builds legend settings. SpanDirection, GlobalSystem, the local-system axes, Deformation
        /// and Marker are hidden whatever visible says. Description text is off, the number for
        /// scale is 0, and the colour range is 5 wide. Its height is 2 for the vector kinds, 24 for
        /// surface maps, and Revit's default otherwise. The text note types from SetTextNoteTypes
        /// are applied when present.
        /// </summary>
        private AnalysisDisplayLegendSettings GetDefaultLegendSettings
        (
            EVisualization type,
            double scale,
            double rounding,
            bool visible = true
        )
        {
            switch (type)
            {
                case EVisualization.SpanDirection:
                case EVisualization.GlobalSystem:
                case EVisualization.LocalSystemDirX:
                case EVisualization.LocalSystemDirY:
                case EVisualization.LocalSystemDirZ:
                case EVisualization.Deformation:
                case EVisualization.Marker:
                    visible = false;
                    break;
            }

            AnalysisDisplayLegendSettings legendSettings = new AnalysisDisplayLegendSettings();
            if (legendSettings != null)
            {
                legendSettings.ShowDataDescription = false;
                legendSettings.ShowLegend = visible;
                legendSettings.NumberForScale = 0;
                legendSettings.Rounding = rounding;
                legendSettings.ColorRangeWidth = 5;
                if (type == EVisualization.Vector || type == EVisualization.VectorMoment || type == EVisualization.VectorOther)
                {
                    legendSettings.ColorRangeHeight = 2;
                }
                else if (type == EVisualization.SurfaceMap || type == EVisualization.SurfaceMapOther)
                {
                    legendSettings.ColorRangeHeight = 24;
                }
                if (null != textLegendType)
                    legendSettings.TextTypeId = textLegendType;
                if (null != textLegendHeaderType)
                    legendSettings.HeadingTextTypeId = textLegendHeaderType;
            }
            return legendSettings;
        }

        /// <summary>
        /// Builds minimum and maximum colours for a kind, with every result using FixedBanded
        /// colouring. complementary gives one colour to each of the four envelope diagram kinds and
        /// defaults to every other kind. Otherwise each kind gets its own pair: identical minimum
        /// and maximum for single-colour kinds, and the automatic palette for surface maps. Kinds
        /// without a case, such as Null or LtdArea, keep Revit's default colours.
        /// </summary>
        private AnalysisDisplayColorSettings GetDefaultColorSettings(EVisualization type, bool complementary = false)
        {
            AnalysisDisplayColorSettings colorSettings = new AnalysisDisplayColorSettings();
            if (colorSettings != null)
            {
                if (complementary)
                {
                    switch (type)
                    {
                        case EVisualization.DiagramForce:
                            colorSettings.MinColor = new Color(128, 128, 60);
                            colorSettings.MaxColor = new Color(128, 128, 60);
                            break;
                        case EVisualization.DiagramMoment:
                            colorSettings.MinColor = new Color(93, 93, 93);
                            colorSettings.MaxColor = new Color(93, 93, 93);
                            break;
                        case EVisualization.DiagramDisplacement:
                            colorSettings.MinColor = new Color(0, 255, 255);
                            colorSettings.MaxColor = new Color(0, 255, 255);
                            break;
                        case EVisualization.DiagramStress:
                            colorSettings.MinColor = new Color(128, 0, 0);
                            colorSettings.MaxColor = new Color(128, 0, 0);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (type)
                    {
                        case EVisualization.Marker:
                            // Only red markers.
                            colorSettings.MinColor = new Color(255, 0, 0);
                            colorSettings.MaxColor = new Color(255, 0, 0);
                            break;

                        case EVisualization.DiagramForce:
                            colorSettings.MinColor = new Color(191, 96, 0);
                            colorSettings.MaxColor = new Color(0, 98, 40);
                            break;
                        case EVisualization.DiagramMoment:
                            colorSettings.MinColor = new Color(0, 0, 255);
                            colorSettings.MaxColor = new Color(255, 0, 0);
                            break;
                        case EVisualization.DiagramDisplacement:
                            colorSettings.MinColor = new Color(255, 102, 170);
                            colorSettings.MaxColor = new Color(0, 128, 190);
                            break;
                        case EVisualization.DiagramStress:
                            colorSettings.MinColor = new Color(126, 0, 67);
                            colorSettings.MaxColor = new Color(255, 0, 0);
                            break;

                        case EVisualization.SurfaceMap:
                        case EVisualization.SurfaceMapOther:
                            // Surface maps use palette indices 6 to 19 with index 12 pinned at
                            // value 0, so results near zero take the same colour in every surface
                            // map.
                            GetAutomaticColors
                            (
                                out Color minColor,
                                out Color maxColor,
                                out List<AnalysisDisplayColorEntry> colorIntermediate
                            );
                            colorSettings.MinColor = minColor;
                            colorSettings.MaxColor = maxColor;
                            colorSettings.SetIntermediateColors(colorIntermediate);
                            break;

                        case EVisualization.Vector:
                        case EVisualization.VectorMoment:
                            colorSettings.MinColor = new Color(255, 136, 0);
                            colorSettings.MaxColor = new Color(255, 136, 0);
                            break;
                        case EVisualization.SpanDirection:
                            colorSettings.MinColor = new Color(0, 0, 255);
                            colorSettings.MaxColor = new Color(0, 0, 255);
                            break;
                        case EVisualization.GlobalSystem:
                            colorSettings.MinColor = new Color(0, 168, 0);
                            colorSettings.MaxColor = new Color(0, 168, 0);
                            break;
                        case EVisualization.GlobalSystemDirX:
                        case EVisualization.LocalSystemDirX:
                            colorSettings.MinColor = new Color(255, 0, 0);
                            colorSettings.MaxColor = new Color(255, 0, 0);
                            break;
                        case EVisualization.GlobalSystemDirY:
                        case EVisualization.LocalSystemDirY:
                            colorSettings.MinColor = new Color(0, 168, 0);
                            colorSettings.MaxColor = new Color(0, 168, 0);
                            break;
                        case EVisualization.GlobalSystemDirZ:
                        case EVisualization.LocalSystemDirZ:
                            colorSettings.MinColor = new Color(0, 0, 255);
                            colorSettings.MaxColor = new Color(0, 0, 255);
                            break;
                        case EVisualization.Deformation:
                            colorSettings.MinColor = new Color(64, 128, 128);
                            colorSettings.MaxColor = new Color(64, 128, 128);
                            break;
                        case EVisualization.DiagramReinfBottom:
                            colorSettings.MinColor = new Color(255, 0, 0);
                            colorSettings.MaxColor = new Color(255, 0, 0);
                            break;
                        case EVisualization.DiagramReinfTop:
                            colorSettings.MinColor = new Color(0, 255, 0);
                            colorSettings.MaxColor = new Color(0, 255, 0);
                            break;
                        case EVisualization.DiagramReinfLeft:
                            colorSettings.MinColor = new Color(0, 0, 255);
                            colorSettings.MaxColor = new Color(0, 0, 255);
                            break;
                        case EVisualization.DiagramReinfRight:
                            colorSettings.MinColor = new Color(255, 0, 255);
                            colorSettings.MaxColor = new Color(255, 0, 255);
                            break;
                        case EVisualization.DiagramReinfTransDensity:
                            colorSettings.MinColor = new Color(0xAB, 0xab, 0x11);
                            colorSettings.MaxColor = new Color(0xAB, 0xab, 0x11);
                            break;

                        case EVisualization.DiagramOther:
                            colorSettings.MinColor = new Color(255, 0, 255);
                            colorSettings.MaxColor = new Color(255, 255, 0);
                            break;
                        case EVisualization.DiagramReductionFactor:
                            colorSettings.MinColor = new Color(239, 105, 40);
                            colorSettings.MaxColor = new Color(56, 129, 255);
                            break;
                        case EVisualization.DiagramReductionPercentage:
                            colorSettings.MinColor = new Color(127, 255, 142);
                            colorSettings.MaxColor = new Color(255, 221, 56);
                            break;
                        case EVisualization.VectorOther:
                        case EVisualization.VectorMomentOther:
                            colorSettings.MinColor = new Color(0xAB, 0xab, 0xab);
                            colorSettings.MaxColor = new Color(0xAB, 0xab, 0xab);
                            break;
                        default:
                            break;
                    }
                }
                colorSettings.ColorSettingsType = AnalysisDisplayStyleColorSettingsType.FixedBanded;
            }
            return colorSettings;
        }

        /// <summary>
        /// Builds banded colours from a value-to-colour dictionary. The minimum is white, the
        /// maximum is the last colour, and each neighbouring pair adds an entry with the lower
        /// colour at the midpoint of the two keys. For {0: red, 10: green, 20: blue} the entries
        /// are red at 5 and green at 15, with blue as maximum. Bands ascend only if the dictionary
        /// enumerates its keys in ascending order. An empty dictionary throws when the last colour
        /// is read.
        /// </summary>
        private AnalysisDisplayColorSettings GetDefaultColorSettings(Dictionary<double, Color> values)
        {
            AnalysisDisplayColorSettings colorSettings = new AnalysisDisplayColorSettings();
            if (colorSettings != null)
            {
                var valuesKeys = values.Keys.ToList();
                var valuesColors = values.Values.ToList();

                colorSettings.MinColor = new Color(255, 255, 255);
                colorSettings.MaxColor = valuesColors[valuesColors.Count - 1];

                List<AnalysisDisplayColorEntry> colorIntermediate = new List<AnalysisDisplayColorEntry>();
                for (int i = 1, numberColors = values.Count; i < numberColors; i++)
                {
                    colorIntermediate.Add(new AnalysisDisplayColorEntry(valuesColors[i - 1], 0.5 * (valuesKeys[i] + valuesKeys[i - 1])));
                }
                colorSettings.SetIntermediateColors(colorIntermediate);
            }
            colorSettings.ColorSettingsType = AnalysisDisplayStyleColorSettingsType.FixedBanded;
            return colorSettings;
        }

        /// <summary>
        /// Fills the automatic surface-map palette. The start index 12 - 12 / 2 = 6 and end index
        /// 12 + 12 / 2 + 1 = 19 give minColor palette[6] and maxColor palette[19]. The loop then
        /// adds 13 intermediate entries for indices 6 to 18. Only the entry at index 12 carries a
        /// value, 0; the rest are added without one.
        /// </summary>
        private void GetAutomaticColors(out Color minColor, out Color maxColor, out List<AnalysisDisplayColorEntry> colorIntermediate)
        {
            colorIntermediate = new List<AnalysisDisplayColorEntry>();
            int colorIndex = ScalePaletteZeroIndex - ScalePaletteEntryNumber / 2;
            int endIndex = ScalePaletteZeroIndex + ScalePaletteEntryNumber / 2 + 1;
            minColor = scalePalette[colorIndex];
            maxColor = scalePalette[endIndex];
            for (; colorIndex < endIndex; ++colorIndex)
            {
                if (colorIndex == ScalePaletteZeroIndex)
                {
                    // the zero color
                    colorIntermediate.Add(new AnalysisDisplayColorEntry(scalePalette[colorIndex], 0));
                }
                else
                {
                    colorIntermediate.Add(new AnalysisDisplayColorEntry(scalePalette[colorIndex]));
                }
            }
        }

        private bool GetStyle(StyleKey name, out AnalysisDisplayStyle style)
        {
            if (DefinedStyles_TryGetValue(name, out style))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a scale from the larger absolute bound. Below MinimalValue it returns 1;
        /// otherwise it returns MaxDiagramLength divided by that bound, never less than
        /// MinimalValue. Bounds 0 and 200 with MaxDiagramLength 1 give 1 / 200 = 0.005. A null
        /// document gives 1.
        /// </summary>
        private double GetScaleMultiplier(Document document, int minimum, int maximum)
        {
            if (document == null)
                return 1;
            double absoluteMaximum = Math.Max(Math.Abs(minimum), Math.Abs(maximum));
            if (absoluteMaximum < MinimalValue)
            {
                return 1;
            }
            double multiplier = Math.Max(MaxDiagramLength / absoluteMaximum, MinimalValue);
            return multiplier;
        }

        /// <summary>
        /// Rounding for a measure: the measure's member name selects a unit type through
        /// RevitHelpers.Units. The document's accuracy for that unit is used when GetUnitExternal
        /// succeeds, otherwise 1.
        /// </summary>
        private double GetDefaultRounding(Document document, SdxData.EMeasure measure)
        {
            string units;
            double accuracy;
            ForgeTypeId dScaleType = RevitHelpers.Units.GetUnitType(measure.ToString(), null);
            if (RevitHelpers.Units.GetUnitExternal(document, dScaleType, out units, out accuracy))
            {
                return accuracy;
            }
            return 1d;
        }

        /// <summary>
        /// Cleared whenever GetSpatialFieldManager has to create a new manager.
        /// </summary>
        protected bool IsLegendPositionSet { get; set; }

        /// <summary>
        /// Points a registered schema at a cached display style and makes it visible. The schema
        /// read from the manager is changed and written back with SetResultSchema. Any failure is
        /// swallowed and leaves the schema as it was, including a key missing from the cache, which
        /// leaves imageStyle null.
        /// </summary>
        private void Visualization_SetResultSchemaStyle(SpatialFieldManager sfm, int schemaIdx, StyleKey styleName)
        {
            try
            {
                AnalysisResultSchema schema = sfm.GetResultSchema(schemaIdx);
                DefinedStyles_TryGetValue(styleName, out AnalysisDisplayStyle imageStyle);
                schema.AnalysisDisplayStyleId = imageStyle.Id;
                schema.IsVisible = true;
                sfm.SetResultSchema(schemaIdx, schema);
            }
            catch { }
        }

        /// <summary>
        /// Sets the visibility of the analytical panel and member local-coordinate-system
        /// categories in the view from the two flags. It then empties the view's spatial field
        /// manager, deleting it when remove is true. GetSpatialFieldManager is called without
        /// names, so it asks for one measurement. A manager with another count is therefore
        /// replaced before clearing, and a missing manager is created.
        /// </summary>
        protected void Visualization_Clear(Document document, View view, bool isLocSysBars = false, bool isLocSysSurfs = false, bool remove = false)
        {
            var cat = document.Settings.Categories.get_Item(Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalPanelLocalCoordSys);
            cat.set_Visible(view, isLocSysSurfs);
            cat = document.Settings.Categories.get_Item(Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberLocalCoordSys);
            cat.set_Visible(view, isLocSysBars);

            SpatialFieldManager sfm = GetSpatialFieldManager(document, view);
            if (sfm != null)
            {
                sfm.Clear();
                if (remove)
                {
                    document.Delete(sfm.Id);
                }
            }
        }

        /// <summary>
        /// Chooses the drawing path for one data set: multiple-element mode first, then the single
        /// element's geometry as Curve or Face. Any other geometry, or a null manager or data,
        /// returns false without changes.
        /// </summary>
        protected bool Visualization_Create(SpatialFieldManager sfm, IAvfClientData data)
        {
            if (sfm == null || data == null)
            { return false; }
            if (data.IsMultipleElementMode())
                return Visualization_Create_Relative(sfm, data);
            else if (data.ElementGeometry() is Curve)
                return Visualization_Create_Curve(sfm, data);
            else if (data.ElementGeometry() is Face)
                return Visualization_Create_Face(sfm, data);
            else
                return false;
        }

        /// <summary>
        /// Draws results for several elements that share one point list. For each element it
        /// selects its points by index and projects them to curve parameters or face UVs, or keeps
        /// raw XYZ when the geometry is neither. Then, per measure, it builds one vector per kept
        /// point from the value array times the measure vector, registers or reuses the schema, and
        /// adds one primitive per element and measure. Elements without point indices are skipped;
        /// missing ids or points give false.
        /// </summary>
        private bool Visualization_Create_Relative(SpatialFieldManager sfm, IAvfClientData data)
        {
            var eids = data.MultipleElementIds();
            var points = data.Points();
            if (eids.IsNullOrEmpty() || points.IsNullOrEmpty())
                return false;
            for (int i = 0; i < eids.Count(); ++i)
            {
                var eid = eids[i];

                bool isCurve = false;
                bool isFace = false;
                var elfr = data.ElementReference(eid);
                var geometry = data.ElementGeometry(eid);
                if (null != geometry)
                {
                    isCurve = geometry is Curve;
                    isFace = geometry is Face;
                }

                var pIndices = data.MultipleElementPointIndices(eid);
                if (pIndices.IsNullOrEmpty()) continue;
                List<UV> verticesUV = null;
                Dictionary<int, UV> verticesDIC = null;
                List<double> params_ = null;
                Face face = null;
                XYZ vector0 = null;
                var verticesXYZ = new List<XYZ>(pIndices.Count());
                if (isCurve)
                {
                    vector0 = (geometry as Curve).GetEndPoint(0);
                    params_ = new List<double>(pIndices.Count());
                }
                else if (isFace)
                {
                    face = geometry as Face;
                    verticesDIC = new Dictionary<int, UV>(pIndices.Count());
                }
                for (int j = 0; j < pIndices.Count(); ++j)
                {
                    var index = pIndices[j];
                    var p = points[index];
                    verticesXYZ.Add(p);
                    if (isCurve)
                    {
                        Curve ici = geometry as Curve;
                        params_.Add(ici.Project(p).Parameter);

                    }
                    else if (isFace)
                    {
                        // A point that does not project onto the face is dropped from the XYZ list
                        // and left out of the UV map. The map is keyed by local index j, so the
                        // value loop below can skip the same points.
                        var projectionResult = face.Project(p);
                        if (projectionResult != null)
                        {
                            verticesDIC.Add(j, projectionResult.UVPoint);
                        }
                        else
                        {
                            verticesXYZ.RemoveAt(verticesXYZ.Count - 1);
                        }
                    }
                }
                // The UV domain is taken from the map's values. The value loop below adds vectors
                // for the kept points in ascending j, the order in which they entered the map.
                if (isFace)
                    verticesUV = verticesDIC.Values.ToList();

                var vertexCount = pIndices.Count();
                var vsList = new List<VectorAtPoint>(vertexCount);

                for (int i2 = 0, size = data.PhysicalMeasureCount(); i2 < size; ++i2)
                {
                    var valId = data.PhysicalMeasureId(i2);
                    var valName = data.PhysicalMeasureName(i2);
                    var valIsVectorual = data.IsPhysicalMeasureVector(i2);
                    var valVector = data.PhysicalMeasureVector(i2);
                    var valRet = data.PhysicalMeasureValues(i2);
                    for (int j2 = 0; j2 < vertexCount; ++j2)
                    {
                        // For faces, points whose projection failed are skipped, so the vector
                        // count matches the UV count.
                        if (verticesDIC != null && !verticesDIC.ContainsKey(j2))
                            continue;
                        // valRet is indexed by the shared point index, so each element reads the
                        // values of its own points from the common arrays.
                        VectorAtPoint v_ = new VectorAtPoint(Visualization_ListOfVectors(valRet[pIndices[j2]], valVector));
                        vsList.Add(v_);
                    }
                    // Schema scale is the value multiplier times the measure's scale factor,
                    // raised to MinimalScale. An absolute maximum of 250, a factor of 2 and
                    // MaxDiagramLength 1 give 1 / 250 × 2 = 0.008.
                    var min = GetValueMultiplier(sfm.Document, data.PhysicalMeasureAbsoluteMaximum(i2)) * data.PhysicalMeasureScaleFactor(i2);
                    if (min < MinimalScale)
                        min = MinimalScale;
                    var valUnitName = data.PhysicalMeasureUnitName(i2);
                    var valUnits = data.PhysicalMeasureUnits(i2);
                    // A false return means the schema was just registered, so only then is the
                    // measure's style attached. A schema that already existed keeps the style it
                    // had.
                    if (false == Visualization_GetResultSchemaIdx
                    (
                        sfm, valName, valId, valUnits, valUnitName, min, out var schemaIndex
                    ))
                    {
                        Visualization_SetResultSchemaStyle(sfm, schemaIndex, data.PhysicalMeasureStyleName(i2));
                    }
                    int primitiveIdx = 0;
                    try
                    {
                        // The primitive is tied to the element reference when Revit accepts it.
                        // Otherwise a free primitive is added and both flags are cleared, so the
                        // XYZ domain below is used instead of parameters or UVs.
                        primitiveIdx = sfm.AddSpatialFieldPrimitive(elfr);
                    }
                    catch
                    {
                        isCurve = false;
                        isFace = false;
                        primitiveIdx = sfm.AddSpatialFieldPrimitive();
                    }
                    FieldValues valsInDistribution = new FieldValues(vsList);
                    if (isFace)
                    {
                        sfm.UpdateSpatialFieldPrimitive
                        (
                            primitiveIdx,
                            new FieldDomainPointsByUV(verticesUV),
                            valsInDistribution,
                            schemaIndex
                        );
                    }
                    else if (isCurve)
                    {
                        sfm.UpdateSpatialFieldPrimitive
                        (
                            primitiveIdx,
                            new FieldDomainPointsByParameter(params_),
                            valsInDistribution,
                            schemaIndex
                        );
                    }
                    else
                    {
                        sfm.UpdateSpatialFieldPrimitive
                        (
                            primitiveIdx,
                            new FieldDomainPointsByXYZ(verticesXYZ),
                            valsInDistribution,
                            schemaIndex
                        );
                    }
                    // vsList is reused across measures and emptied after each primitive is filled.
                    vsList.Clear();
                }
            }
            return true;
        }

        /// <summary>
        /// Draws each styled measure of a single curve element. Per measure it takes that measure's
        /// points from MojeNowePunkty and turns them into curve parameters by projection. It builds
        /// scalar values, vectors, or rotated deformation vectors, and flags selected values. It
        /// then adds a primitive on the element reference, or on the bare curve when that fails,
        /// and fills it by the measure's display type. Measures whose style key is null or default,
        /// or whose point list is null, are skipped.
        /// </summary>
        private bool Visualization_Create_Curve(SpatialFieldManager sfm, IAvfClientData data)
        {
            var d = sfm.Document;
            var points1 = data.Points();
            var deforms = data.ValueDeformation();
            var geometry = data.ElementGeometry() as Curve;
            var elementId = data.ElementId();
            var element = d.GetElement(elementId);
            double heightOffset = 0.0;
            BuiltInCategory elementCategoryId = (BuiltInCategory)element.Category.Id.Value;
            FamilyInstance fam = null;
            if ((int)elementCategoryId == Int32.Parse("-2009662") ||
                (int)elementCategoryId == Int32.Parse("-2001330") ||
                (int)elementCategoryId == Int32.Parse("-2001320") ||
                (int)elementCategoryId == Int32.Parse("-2009630") ||
                (int)elementCategoryId == Int32.Parse("-2009636") ||
                (int)elementCategoryId == Int32.Parse("-2009633"))
            {
                if ((int)elementCategoryId != Int32.Parse("-2009630") &&
                    (int)elementCategoryId != Int32.Parse("-2009636") &&
                    (int)elementCategoryId != Int32.Parse("-2009633"))
                {
                    fam = element as FamilyInstance;
                }
            }

            // Transform applied to deformation vectors: an analytical member's own transform, or
            // for other elements the result of GetLocalPlane.
            Transform localPlane = Autodesk.Revit.DB.Transform.Identity;

            if (element is Autodesk.Revit.DB.Structure.AnalyticalMember member)
            {
                localPlane = member.GetTransform();
                // Zeroing the origin leaves only the rotation, so OfPoint turns a displacement
                // into the member's orientation without shifting it by the member's position.
                localPlane.Origin = XYZ.Zero;
            }
            else
            {
                localPlane = GetLocalPlane(geometry, element, heightOffset);
            }
            var reference = data.ElementReference();
            if (points1.IsNullOrEmpty() || null == geometry)
                return false;
            int vertexCount = 0;
            List<ValueAtPoint>? values = null;
            List<VectorAtPoint>? vectors = null;
            List<double> params_ = null;
            SdxData.EDisplaType viewType = SdxData.EDisplaType.NONE;
            {
                for (int count = 0, size = data.PhysicalMeasureCount(); count < size; ++count)
                {
                    var style = data.PhysicalMeasureStyleName(count);
                    if (null == style || style.isDefault())
                        continue;
                    viewType = data.PhysicalMeasureDisplay(count);
                    // The measure's own point list replaces the one read from data.Points(), and
                    // it decides vertexCount and the parameter list for this measure.
                    points1 = data.MojeNowePunkty(count);
                    if (points1 == null)
                        continue;
                    vertexCount = points1.Count();
                    values = new List<ValueAtPoint>(vertexCount);
                    vectors = new List<VectorAtPoint>(vertexCount);
                    params_ = new List<double>(vertexCount);
                    for (int index = 0; index < vertexCount; ++index)
                    {
                        // Curve.Project gives the closest point on the curve, so a point off the
                        // curve takes the parameter of its nearest curve point.
                        params_.Add(geometry.Project(points1[index]).Parameter);
                    }
                    var valId = data.PhysicalMeasureId(count);
                    var valName = data.PhysicalMeasureName(count);
                    var valIsVectorial = data.IsPhysicalMeasureVector(count);
                    var valVector = data.PhysicalMeasureVector(count);
                    var valRet = data.PhysicalMeasureValues(count);
                    // Despite their names, minimum starts at negative infinity and keeps the
                    // largest value, while maximum starts at positive infinity and keeps the
                    // smallest. Their keys hold the vertex index.
                    var minimum = new KeyValuePair<int, double>(0, Double.NegativeInfinity);
                    var maximum = new KeyValuePair<int, double>(0, Double.PositiveInfinity);
                    for (int index1 = 0; index1 < vertexCount; ++index1)
                    {
                        double value = 0.0;
                        if (viewType == SdxData.EDisplaType.DEFORMATION)
                        {
                            // Deformation vectors are scaled by 100 and rotated into the local
                            // plane, and their Z component is the value tracked for the extremes.
                            // deforms is indexed by the same vertex index as the measure's points.
                            XYZ nativelyTransformedSDXData = 100 * deforms[index1];
                            value = nativelyTransformedSDXData.Z;
                            var deformationPoints = new List<XYZ> { new XYZ() };
                            deformationPoints[0] = localPlane.OfPoint(nativelyTransformedSDXData);
                            vectors.Add(new VectorAtPoint(deformationPoints));
                        }
                        // Vector measures get one vector per point from the point's values times
                        // the measure direction. Scalar measures below get both a vector and a
                        // ValueAtPoint.
                        if (valIsVectorial && viewType != SdxData.EDisplaType.DEFORMATION)
                            vectors.Add(new VectorAtPoint(Visualization_ListOfVectors(valRet[index1], valVector)));
                        if (!valIsVectorial)
                        {
                            vectors.Add(new VectorAtPoint(Visualization_ListOfVectors(valRet[index1], valVector)));
                            var valsOfValue = new List<double>(valRet[index1]);
                            var vap = new ValueAtPoint(valsOfValue);
                            value = valsOfValue[0];
                            // The first and last points are flagged with 1 when their value is not
                            // near zero. For values [0, 5, -3, 0.000001] neither end is flagged,
                            // since 0 and 0.000001 are within MinimalValue, but the step after the
                            // loop flags 5 and -3.
                            if (index1 == 0 || index1 == vertexCount - 1)
                                if (Math.Abs(value) > MinimalValue)
                                    vap.SetFlags(1);
                            values.Add(vap);
                        }
                        if (minimum.Value < value)
                            minimum = new KeyValuePair<int, double>(index1, value);
                        if (maximum.Value > value)
                            maximum = new KeyValuePair<int, double>(index1, value);
                    }
                    // The largest value is flagged only when above MinimalValue, and the smallest
                    // only when below -MinimalValue. A curve whose values are all positive
                    // therefore gets its peak flagged but not its smallest value.
                    if (!valIsVectorial)
                    {
                        if (minimum.Value > MinimalValue)
                            values[minimum.Key].SetFlags(1);
                        if (maximum.Value < -MinimalValue)
                            values[maximum.Key].SetFlags(1);
                    }
                    var min = GetValueMultiplier(sfm.Document, data.PhysicalMeasureAbsoluteMaximum(count)) * data.PhysicalMeasureScaleFactor(count);
                    if (min < MinimalScale)
                        min = MinimalScale;
                    var valUnitName = data.PhysicalMeasureUnitName(count);
                    var valUnits = data.PhysicalMeasureUnits(count);

                    if (false == Visualization_GetResultSchemaIdx
                        (
                            sfm, valName, valId, valUnits, valUnitName, min, out var schemaIndex)
                    )
                    {
                        Visualization_SetResultSchemaStyle(sfm, schemaIndex, data.PhysicalMeasureStyleName(count));
                    }
                    int primitiveIdx;
                    try
                    {
                        // A reference primitive when Revit accepts one; otherwise a primitive on
                        // the curve geometry with the identity transform, which still takes the
                        // same parameter domain.
                        primitiveIdx = sfm.AddSpatialFieldPrimitive(reference);
                    }
                    catch
                    {
                        primitiveIdx = sfm.AddSpatialFieldPrimitive(geometry, Transform.Identity);
                    }
                    var domain = new FieldDomainPointsByParameter(params_);
                    // DIAGRAM uses the scalar values, while VECTOR and DEFORMATION use the
                    // vectors. Any other display type leaves the new primitive without values.
                    switch (viewType)
                    {
                        case SdxData.EDisplaType.DIAGRAM:
                            sfm.UpdateSpatialFieldPrimitive
                                (
                                    primitiveIdx,
                                    domain,
                                    new FieldValues(values, valVector),
                                    schemaIndex
                                );
                            values.Clear();
                            break;
                        case SdxData.EDisplaType.VECTOR:
                            var valsInVector = new FieldValues(vectors);
                            sfm.UpdateSpatialFieldPrimitive
                            (
                                primitiveIdx,
                                new FieldDomainPointsByParameter(params_),
                                valsInVector,
                                schemaIndex
                            );
                            break;
                        case SdxData.EDisplaType.DEFORMATION:
                            sfm.UpdateSpatialFieldPrimitive
                            (
                                primitiveIdx,
                                domain,
                                new FieldValues(vectors),
                                schemaIndex
                            );
                            vectors.Clear();
                            break;
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Draws each measure of a single face element. Per measure it projects that measure's
        /// points onto the face, keeping those that land on it keyed by point index. Values, or
        /// deformation vectors scaled by 100, are built for the kept indices. MAP and DEFORMATION
        /// add a primitive on the face reference with a UV domain, DIAGRAM draws along a line
        /// through the first two points, and VECTOR adds nothing. A null face, reference or point
        /// list gives false.
        /// </summary>
        private bool Visualization_Create_Face(SpatialFieldManager sfm, IAvfClientData data)
        {
            var geometry = data.ElementGeometry() as Face;
            var elmRef = data.ElementReference();
            var points1 = data.Points();
            if
            (
                points1.IsNullOrEmpty() ||
                null == geometry ||
                null == elmRef
            )
            { return false; }
            var vsDeformation = data.ValueDeformation();
            int vertexCount = 0;
            {
                List<ValueAtPoint> values = null;
                List<VectorAtPoint> vectors = null;
                Dictionary<int, UV> projectionMap = null;
                List<double> params_ = null;
                SdxData.EDisplaType viewType = SdxData.EDisplaType.NONE;
                for (int count = 0, size = data.PhysicalMeasureCount(); count < size; ++count)
                {
                    viewType = data.PhysicalMeasureDisplay(count);
                    points1 = data.MojeNowePunkty(count);
                    // As in the curve path, a null point list skips that measure.
                    if (points1 == null)
                        continue;
                    // vertexCount counts all of the measure's points, projected or not. It sizes
                    // the lists and bounds the DIAGRAM parameter loop.
                    vertexCount = points1.Count();
                    values = new List<ValueAtPoint>(vertexCount);
                    vectors = new List<VectorAtPoint>(vertexCount);
                    projectionMap = new Dictionary<int, UV>(vertexCount);

                    for (int index = 0; index < vertexCount; ++index)
                    {
                        var point = geometry.Project(points1[index]);
                        if (point != null)
                        {
                            projectionMap.Add(index, point.UVPoint);
                        }
                    }
                    var valId = data.PhysicalMeasureId(count);
                    var valName = data.PhysicalMeasureName(count);
                    var valVector = data.PhysicalMeasureVector(count);
                    var valIsVector = data.IsPhysicalMeasureVector(count);
                    var valRet = data.PhysicalMeasureValues(count);
                    if (viewType == SdxData.EDisplaType.DEFORMATION)
                    {
                        foreach (var index in projectionMap.Keys)
                        {
                            // Unlike the curve path, face deformation vectors are only scaled by
                            // 100, not rotated into a local plane.
                            XYZ vector = 100 * vsDeformation[index];
                            var deformationPoints = new List<XYZ>();
                            deformationPoints.Add(vector);
                            vectors.Add(new VectorAtPoint(deformationPoints));
                        }
                    }
                    else
                    {
                        foreach (int index in projectionMap.Keys)
                        {
                            // Only points that projected onto the face get a value, taken in the
                            // map's key order, the same map that supplies the UV domain.
                            var pointValues = new List<double>(valRet[index]);
                            values.Add(new ValueAtPoint(pointValues));
                        }
                    }
                    var min = GetValueMultiplier(sfm.Document, data.PhysicalMeasureAbsoluteMaximum(count)) * data.PhysicalMeasureScaleFactor(count);
                    if (min < MinimalScale)
                        min = MinimalScale;
                    var valUnitName = data.PhysicalMeasureUnitName(count);
                    var valUnits = data.PhysicalMeasureUnits(count);

                    if (false == Visualization_GetResultSchemaIdx(sfm, valName, valId, valUnits, valUnitName, min, out var schemaIndex))
                    {
                        Visualization_SetResultSchemaStyle(sfm, schemaIndex, data.PhysicalMeasureStyleName(count));
                    }
                    int primitiveIndex = 0;
                    switch (viewType)
                    {
                        case SdxData.EDisplaType.DEFORMATION:
                            primitiveIndex = sfm.AddSpatialFieldPrimitive(elmRef);
                            sfm.UpdateSpatialFieldPrimitive(primitiveIndex, new FieldDomainPointsByUV(projectionMap.Values.ToList()), new FieldValues(vectors), schemaIndex);
                            break;
                        case SdxData.EDisplaType.DIAGRAM:
                            {
                                // The diagram runs along a bound line from the first to the second
                                // point, and each point's parameter is its projection on that
                                // line. This needs at least two distinct points. The first and
                                // last values are then flagged with 1.
                                var line = Autodesk.Revit.DB.Line.CreateBound(points1[0], points1[1]);
                                params_ = new List<double>();
                                for (int index = 0; index < vertexCount; ++index)
                                    params_.Add(line.Project(points1[index]).Parameter);
                                values[0].SetFlags(1);
                                values[values.Count - 1].SetFlags(1);
                                var domain = new FieldDomainPointsByParameter(params_);
                                primitiveIndex = sfm.AddSpatialFieldPrimitive(line, Transform.Identity);
                                sfm.UpdateSpatialFieldPrimitive(primitiveIndex, domain, new FieldValues(values, valVector), schemaIndex);
                                values.Clear();
                                break;
                            }
                        case SdxData.EDisplaType.MAP:
                            primitiveIndex = sfm.AddSpatialFieldPrimitive(elmRef);
                            sfm.UpdateSpatialFieldPrimitive(primitiveIndex, new FieldDomainPointsByUV(projectionMap.Values.ToList()), new FieldValues(values), schemaIndex);
                            break;
                        case SdxData.EDisplaType.VECTOR:
                            break;
                    }
                    values.Clear();
                    vectors.Clear();
                }
            }
            return true;
        }

        /// <summary>
        /// Multiplies the direction by each value in turn. Values [2, -1] with vector (0, 0, 1)
        /// give (0, 0, 2) and (0, 0, -1). Null or empty values, or a null vector, give null.
        /// </summary>
        private List<XYZ> Visualization_ListOfVectors(double[] values, XYZ vector)
        {
            if (false == values.IsNullOrEmpty() && vector != null)
            {
                int countOfValues = values.Count();
                var result = new List<XYZ>(countOfValues);
                for (int index = 0; index < countOfValues; ++index)
                {
                    result.Add(values[index] * vector);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Draws one arrow near the manager's legend for a non-result item. Without a usable style
        /// key, the style comes from GetStyle with the EFalsePhysical value used as an
        /// EVisualization id. The arrow sits 0.1 above the legend position in Z and equals 0.5 × 10
        /// × 4 = 20 times axis. The schema is named by the friendly name, described by the member
        /// name, and has no units and a fixed scale; a newly registered schema gets the style.
        /// </summary>
        protected void Visualization_CreateFalseResultVisualization
        (
            SpatialFieldManager sfm,
            SdxData.EFalsePhysical eFalsePhysical,
            XYZ axis,
            StyleKey styleName = null
        )
        {
            if (styleName == null || styleName.isDefault())
            { styleName = GetStyle((int)eFalsePhysical); }
            if (sfm == null)
                return;
            XYZ legendPosition = sfm.LegendPosition;
            double length = 10.0;
            UV uv = new UV(0.0, 0.0);
            XYZ localAxisZ = null;
            List<XYZ> domainPoints = null;
            List<VectorAtPoint> vectors = new List<VectorAtPoint>(2);
            localAxisZ = new XYZ(0.0, 0.0, 1.0);
            domainPoints = new List<XYZ>()
            {
                legendPosition + 0.1 * localAxisZ
            };
            for (int index = 0; index < 1; ++index)
            {
                XYZ xyz = (index == 0 ? 0.5 : -0.5) * length * axis * 4.0;
                List<XYZ> points = new List<XYZ>();
                points.Add(xyz);
                vectors.Add(new VectorAtPoint(points));
            }
            string name = GetFriendlyName(eFalsePhysical.ToString());
            double scale = 0.0408163265306122;
            if (!Visualization_GetResultSchemaIdx(sfm, name, eFalsePhysical.ToString(), null, string.Empty, scale, out var schemaIndex))
            { Visualization_SetResultSchemaStyle(sfm, schemaIndex, styleName); }
            var fieldValues = new FieldValues(vectors);
            int primitiveIndex = sfm.AddSpatialFieldPrimitive();
            sfm.UpdateSpatialFieldPrimitive(primitiveIndex, new FieldDomainPointsByXYZ(domainPoints), fieldValues, schemaIndex);
        }

        /// <summary>
        /// Curve variant. canEvaluate is false, so the arrow is a free XYZ primitive at the curve
        /// midpoint (normalized parameter 0.5), raised 0.1 in Z, equal to 20 times axisX. Style,
        /// schema and scale are handled as in the legend variant. A null manager, curve or axis
        /// draws nothing.
        /// </summary>
        protected void Visualization_CreateFalseResultVisualization
        (
            SpatialFieldManager sfm,
            SdxData.EFalsePhysical eFalsePhysical,
            Curve curve,
            Reference reference,
            XYZ axisX,
            StyleKey styleName = null
        )
        {
            if (styleName == null || styleName.isDefault())
            { styleName = GetStyle((int)eFalsePhysical); }
            if (sfm == null || curve == null || axisX == null)
                return;
            bool canEvaluate = false;
            XYZ point = curve.Evaluate(0.5, true);
            double length = 10.0;
            UV uv = new UV(0.0, 0.0);
            XYZ localAxisZ = null;
            List<UV> domainUVs = null;
            List<XYZ> domainPoints = null;
            List<VectorAtPoint> vectors = new List<VectorAtPoint>(2);
            if (canEvaluate)
            {
                domainUVs = new List<UV>()
                {
                    uv,
                    curve.Project(point - 0.05 * axisX.Normalize()).UVPoint
                };
            }
            else
            {
                localAxisZ = new XYZ(0.0, 0.0, 1.0);
                domainPoints = new List<XYZ>()
                {
                    point + 0.1 * localAxisZ
                };
            }
            for (int index = 0; index < 1; ++index)
            {
                XYZ xyz = (index == 0 ? 0.5 : -0.5) * length * axisX * 4.0;
                List<XYZ> points = new List<XYZ>();
                points.Add(xyz);
                vectors.Add(new VectorAtPoint(points));
            }
            string name = GetFriendlyName(eFalsePhysical.ToString());
            double scale = 0.0408163265306122;
            if (!Visualization_GetResultSchemaIdx(sfm, name, eFalsePhysical.ToString(), null, string.Empty, scale, out var schemaIndex))
            { Visualization_SetResultSchemaStyle(sfm, schemaIndex, styleName); }
            var fieldValues = new FieldValues(vectors);
            int primitiveIndex;
            if (canEvaluate)
            {
                primitiveIndex = sfm.AddSpatialFieldPrimitive(reference);
                sfm.UpdateSpatialFieldPrimitive(primitiveIndex, new FieldDomainPointsByUV(domainUVs), fieldValues, schemaIndex);
            }
            else
            {
                primitiveIndex = sfm.AddSpatialFieldPrimitive();
                sfm.UpdateSpatialFieldPrimitive(primitiveIndex, new FieldDomainPointsByXYZ(domainPoints), fieldValues, schemaIndex);
            }
        }

        /// <summary>
        /// Face variant. RevitHelpers.GetSpanDirection supplies a point on the face and a length
        /// for axisX, and nothing is drawn when it fails. Two opposed arrows of plus and minus 0.5
        /// × length × 4 times axisX are made, so length 3 gives +6 and -6 times axisX. With a
        /// reference they sit on the face at the point's UV and at the UV 0.05 back along axisX.
        /// Without one, both sit at the same XYZ, 0.1 out along the face normal.
        /// </summary>
        protected void Visualization_CreateFalseResultVisualization(SpatialFieldManager sfm, SdxData.EFalsePhysical eFalsePhysical, Face face, Reference reference, XYZ axisX, StyleKey styleName = null)
        {
            if (styleName == null || styleName.isDefault())
            { styleName = GetStyle((int)eFalsePhysical); }
            if (sfm == null || face == null || axisX == null)
                return;
            bool canEvaluate = reference != null;
            XYZ point;
            double length;
            if (!RevitHelpers.GetSpanDirection(face, axisX, 30, out point, out length))
                return;
            UV uv1 = face.Project(point).UVPoint;
            XYZ localAxisZ = null;
            List<UV> domainUVs = null;
            List<XYZ> domainPoints = null;
            List<VectorAtPoint> vectors = new List<VectorAtPoint>(2);
            if (canEvaluate)
            {
                domainUVs = new List<UV>()
                {
                    uv1,
                    face.Project(point - 0.05 * axisX.Normalize()).UVPoint
                };
            }
            else
            {
                localAxisZ = face.ComputeNormal(uv1);
                domainPoints = new List<XYZ>()
                {
                    point + 0.1 * localAxisZ,
                    point + 0.1 * localAxisZ
                };
            }
            for (int index = 0; index < 2; ++index)
            {
                XYZ xyz = (index == 0 ? 0.5 : -0.5) * length * axisX * 4.0;
                List<XYZ> points = new List<XYZ>();
                points.Add(xyz);
                vectors.Add(new VectorAtPoint(points));
            }

            string name = GetFriendlyName(eFalsePhysical.ToString());
            double scale = 0.0408163265306122;
            if (!Visualization_GetResultSchemaIdx(sfm, name, eFalsePhysical.ToString(), null, string.Empty, scale, out var schemaIndex))
            { Visualization_SetResultSchemaStyle(sfm, schemaIndex, styleName); }
            var fieldValues = new FieldValues(vectors);
            int primitiveIndex;
            if (canEvaluate)
            {
                primitiveIndex = sfm.AddSpatialFieldPrimitive(reference);
                sfm.UpdateSpatialFieldPrimitive(primitiveIndex, new FieldDomainPointsByUV(domainUVs), fieldValues, schemaIndex);
            }
            else
            {
                primitiveIndex = sfm.AddSpatialFieldPrimitive();
                sfm.UpdateSpatialFieldPrimitive(primitiveIndex, new FieldDomainPointsByXYZ(domainPoints), fieldValues, schemaIndex);
            }
        }

        /// <summary>
        /// Value multiplier for schema scales. Absolute maxima below 0.000001 give 1; others give
        /// MaxDiagramLength divided by the maximum, never less than MinimalScale. A maximum of
        /// 0.002 with MaxDiagramLength 1 gives 500.
        /// </summary>
        private double GetValueMultiplier(Document document, double absoluteMaximum)
        {
            if (absoluteMaximum < .000001)
            {
                return 1;
            }
            double multiplier = Math.Max(MaxDiagramLength / absoluteMaximum, MinimalScale);
            return multiplier;
        }

        /// <summary>
        /// Maps a physical result id to a visualization kind. Numeric ranges are tested first: 6000
        /// and up gives SurfaceMapOther, 5000 to 5999 DiagramOther, and 4000 to 4999 VectorOther,
        /// so ids there never reach the enum lookups. Defined EPhysical ids are then matched group
        /// by group in a fixed order, the first match winning. Defined EFalsePhysical ids map only
        /// span direction, and everything else gives Null.
        /// </summary>
        public static EVisualization PhysicalToVisualization(int idPhysical)
        {
            if (idPhysical >= 6000)
            {
                return EVisualization.SurfaceMapOther;
            }
            else if (idPhysical >= 5000 && idPhysical < 6000)
            {
                return EVisualization.DiagramOther;
            }
            else if (idPhysical >= 4000 && idPhysical < 5000)
            {
                return EVisualization.VectorOther;
            }
            if (Enum.IsDefined(typeof(SdxData.EPhysical), idPhysical))
            {
                SdxData.EPhysical physical = (SdxData.EPhysical)idPhysical;

                if (physical == SdxData.EPhysical.I_RES_DEFORMATION)
                {
                    return EVisualization.Deformation;
                }
                if (SdxData.Physical[SdxData.EGroup.I_VG_RESULT_SURFACE].Contains(physical))
                {
                    return EVisualization.SurfaceMap;
                }
                // Bar results: transverse density and reinforcement area get their own kinds, with
                // area split by side; any other area physical gives Null. The remaining bar
                // physicals map by type, with DiagramForce as the fallback.
                if (SdxData.Physical[SdxData.EGroup.I_VG_RESULT_BAR].Contains(physical))
                {
                    SdxData.EMeasure measure = SdxData.PhysicalMeasure[physical];
                    if (measure == SdxData.EMeasure.I_UT_REINF_TRANS_DENSITY)
                        return EVisualization.DiagramReinfTransDensity;
                    if (measure == SdxData.EMeasure.I_UT_REINF_AREA_BAR)
                    {
                        switch (physical)
                        {
                            case SdxData.EPhysical.I_REINF_BAR_AS_BOTTOM:
                                return EVisualization.DiagramReinfBottom;
                            case SdxData.EPhysical.I_REINF_BAR_AS_TOP:
                                return EVisualization.DiagramReinfTop;
                            case SdxData.EPhysical.I_REINF_BAR_AS_LEFT:
                                return EVisualization.DiagramReinfLeft;
                            case SdxData.EPhysical.I_REINF_BAR_AS_RIGHT:
                                return EVisualization.DiagramReinfRight;
                            default:
                                return EVisualization.Null;
                        }
                    }
                    switch (physical)
                    {
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                            return EVisualization.DiagramDisplacement;
                        case SdxData.EPhysical.I_EVT_FORCE_BAR_FX:
                        case SdxData.EPhysical.I_EVT_FORCE_BAR_FY:
                        case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ:
                            return EVisualization.DiagramForce;
                        case SdxData.EPhysical.I_EVT_FORCE_BAR_MX:
                        case SdxData.EPhysical.I_EVT_FORCE_BAR_MY:
                        case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ:
                            return EVisualization.DiagramMoment;
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                        case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                            return EVisualization.DiagramStress;
                        default:
                            return EVisualization.DiagramForce;
                    }
                }
                // Reactions are chosen by measure: force or displacement gives Vector, moment or
                // rotation gives VectorMoment, and any other measure gives Null.
                if (SdxData.Physical[SdxData.EGroup.I_VG_REACTIONS].Contains(physical))
                {
                    SdxData.EMeasure measure = SdxData.PhysicalMeasure[physical];
                    return (measure == SdxData.EMeasure.I_UT_REACTION_FORCE || measure == SdxData.EMeasure.I_UT_DISPLACEMENT) ?
                      EVisualization.Vector : ((measure == SdxData.EMeasure.I_UT_REACTION_MOMENT || measure == SdxData.EMeasure.I_UT_ROTATION) ? EVisualization.VectorMoment : EVisualization.Null);
                }
                // The LTD groups map line loads and linear reactions to DiagramForce, and point
                // loads and point reactions to Vector. Other members of those groups give Null.
                if (SdxData.Physical[SdxData.EGroup.I_VG_LTD_BAR].Contains(physical))
                {
                    switch (physical)
                    {
                        case SdxData.EPhysical.I_LTD_LOAD_BAR_FZ:
                            return EVisualization.DiagramForce;
                        case SdxData.EPhysical.I_LTD_POINT_LOAD_BAR_FZ:
                            return EVisualization.Vector;
                        default:
                            return EVisualization.Null;
                    }
                }
                if (SdxData.Physical[SdxData.EGroup.I_VG_LTD_SURF].Contains(physical))
                {
                    switch (physical)
                    {
                        case SdxData.EPhysical.I_LTD_LOAD_SURF_FZ:
                            return EVisualization.DiagramForce;
                        case SdxData.EPhysical.I_LTD_POINT_LOAD_SURF_FZ:
                            return EVisualization.Vector;
                        default:
                            return EVisualization.Null;
                    }
                }
                if (SdxData.Physical[SdxData.EGroup.I_VG_LTD_REACTIONS].Contains(physical))
                {
                    switch (physical)
                    {
                        case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                            return EVisualization.Vector;
                        case SdxData.EPhysical.I_LTD_REACTIONS_LINEAR:
                            return EVisualization.DiagramForce;
                        default:
                            return EVisualization.Null;
                    }
                }
                if (SdxData.Physical[SdxData.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION].Contains(physical))
                {
                    switch (physical)
                    {
                        case SdxData.EPhysical.I_LTD_REDUCTION_FACTORS:
                            return EVisualization.DiagramReductionFactor;
                        case SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE:
                            return EVisualization.DiagramReductionPercentage;
                        default:
                            return EVisualization.Null;
                    }
                }

            }
            else if (Enum.IsDefined(typeof(SdxData.EFalsePhysical), idPhysical))
            {
                SdxData.EFalsePhysical physical = (SdxData.EFalsePhysical)idPhysical;
                if (physical == SdxData.EFalsePhysical.I_FLS_SPAN_DIRECTION)
                {
                    return EVisualization.SpanDirection;
                }
            }
            return EVisualization.Null;
        }

        protected EVisualization GetVisualization(int idPhysical)
        {
            return PhysicalToVisualization(idPhysical);
        }

        /// <summary>
        /// Finds a registered schema with the same name and description, or registers a new one,
        /// returning true only when one already existed; idx receives its index. Units are set from
        /// the pairs: [("kN", 1), ("N", 1000)] with selectedUnit "N" makes index 1 current. The
        /// scale is set before a new schema is registered. Any exception gives false, which callers
        /// treat as a newly registered schema.
        /// </summary>
        protected bool Visualization_GetResultSchemaIdx
        (
            SpatialFieldManager spatialFieldManager,
            string name,
            string description,
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, double>> unitsCollection,
            string selectedUnit,
            double scale,
            out int idx
        )
        {
            idx = 0;
            if (spatialFieldManager == null)
            { return false; }

            try
            {
                var registered = spatialFieldManager.GetRegisteredResults() as System.Collections.Generic.List<int>;
                bool alreadyRegistered = false;

                AnalysisResultSchema schema = null;
                for (int i = 0; i < registered.Count; ++i)
                {
                    schema = spatialFieldManager.GetResultSchema(registered[i]);
                    // Name and description must both match, so the same friendly name with a
                    // different measure id registers a separate schema.
                    if (schema.Name.Equals(name) && schema.Description.Equals(description))
                    {
                        idx = registered[i];
                        alreadyRegistered = true;
                        break;
                    }
                }
                if (!alreadyRegistered)
                {
                    schema = new AnalysisResultSchema(name, description);
                }

                if (unitsCollection != null)
                {
                    var unitsNames = new System.Collections.Generic.List<string>(unitsCollection.Count);
                    var unitsScales = new System.Collections.Generic.List<double>(unitsCollection.Count);

                    foreach (var pair in unitsCollection)
                    {
                        unitsNames.Add(pair.Key);
                        unitsScales.Add(pair.Value);
                    }

                    schema.SetUnits(unitsNames, unitsScales);

                    // An unknown selectedUnit leaves the current unit as Revit sets it.
                    if (unitsNames.Contains(selectedUnit))
                    {
                        schema.CurrentUnits = unitsNames.IndexOf(selectedUnit);
                    }
                }

                schema.Scale = scale;

                if (!alreadyRegistered)
                {
                    idx = spatialFieldManager.RegisterResult(schema);
                }
                return alreadyRegistered;
            }
            catch
            {
                return false;
            }
        }
    }
}

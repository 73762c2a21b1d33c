using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ResultsExplorer.Addin;
using ResultsExplorer.Avf;
using ResultsExplorer.Explorer;
using ResultsExplorer.Sdx;
using Autodesk.Revit.DB.Analysis;
using Newtonsoft.Json;

namespace ResultsExplorer.Wpf
{
    /// <summary>
    /// Helper class for overriding display styles in Revit.
    /// </summary>
    internal class HostInteropStyleOverrideHelper
    {
        /// <summary>
        /// Клас за съответствни на override-and display styles.
        /// </summary>
        private static Dictionary<ElementId, Dictionary<SdxData.EPhysical, OverridenDisplayStyle>> overrideData = new Dictionary<ElementId, Dictionary<SdxData.EPhysical, OverridenDisplayStyle>>();

        /// <summary>
        /// Визуализаторът е рънат със style, който не е override-ната. Ще е вярна само за един update.
        /// </summary>
        static bool _visualizerRunWithNewOverridenDisplayStyle = false;
        static bool _removeOldOverridenDisplayStyleAfterVisualizerRun = false;
        static List<StyleKey> noLongerNeededStylesToRemove = null;


        /// <summary>
        /// Indicates whether any styles are scheduled for removal after visualizer run.
        /// </summary>
        /// <returns>True if there are styles scheduled for removal; false otherwise.</returns>
        internal static bool AreNoLongerNeededStylesToRemove()
        {
            if (noLongerNeededStylesToRemove != null && noLongerNeededStylesToRemove.Count > 0)
                return true;

            return false;
        }


        /// <summary>
        /// Clears the override data for the active view in the Revit document.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        internal static void ClearActiveViewOverridesData(Document document)
        {
            if (document == null)
                return;

            // Each overridden result type gets its origin style back, one assignment at a time,
            // reusing one list. The stored override data is not cleared here.
            if (overrideData.TryGetValue(document.ActiveView.Id, out var overridenDisplayStyles))
            {
                var displayStyleAssignmentData = new DisplayStyleAssignmentData();
                displayStyleAssignmentData.ResultSelection = new List<int>();
                foreach (var ods in overridenDisplayStyles)
                {
                    displayStyleAssignmentData.DisplayStyle = ods.Value.OriginDisplayStyle;
                    displayStyleAssignmentData.ResultSelection.Add((int)ods.Key);
                    // If no data view is available, the assignment is skipped silently.
                    ResultsCmdInterface.GetDataView()?.AssignDisplayStyleToResults(displayStyleAssignmentData, false);
                    displayStyleAssignmentData.ResultSelection.Clear();
                }

            }
        }


        /// <summary>
        /// Clears the override properties data of all display styles.
        /// </summary>
        internal static void ClearOverridesData()
        {
            overrideData.Clear(); // Clear all override properties of display styles
        }


        /// <summary>
        /// Clears the overrides for specified elements in a document.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        /// <param name="deletedElementIds">List of element IDs to clear overrides for.</param>
        internal static void ClearOverrides(Document document, List<ElementId> deletedElementIds)
        {
            // Iterate through each element and its associated display style overrides
            foreach (var tmp in overrideData)
            {
                // Every view in the deleted list is handled immediately with onActiveView false,
                // so its copies are removed at once rather than scheduled.
                if (deletedElementIds.Contains(tmp.Key))
                {
                    DisplayStyleOverrideProperties settingsProps = new DisplayStyleOverrideProperties();
                    RemoveOverrides(document, tmp.Value, settingsProps, false);
                }
            }
        }


        /// <summary>
        /// Retrieves the display style properties from an analysis display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <returns>The display style properties.</returns>
        internal static DisplayStylePropertiesData GetDisplayStyleProperties(AnalysisDisplayStyle displayStyle)
        {
            DisplayStyleOverridePropertiesData dsop = new DisplayStyleOverridePropertiesData();
            dsop.Labels = GetLabelSettings(displayStyle);
            // If the style has no valid color settings, the default of the data object is kept.
            dsop.ColorMin = GetColorSettings(displayStyle) ?? dsop.ColorMin;
            dsop.ColorMax = GetColorSettings(displayStyle, true) ?? dsop.ColorMax;
            dsop.ColoringType = GetColoringTypeSettings(displayStyle);
            dsop.Transparency = GetTransparencySettings(displayStyle);

            return dsop;
        }


        /// <summary>
        /// Retrieves the Display Style Overrides as JSON string.
        /// The json-data describes the display style overrides of the active view, so the Override-tab of the GUI can show which settings have been overriden.
        /// It is constructed as a list of the overriden display styles, one item per result type.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        /// <returns>JSON string representing the Display Style Overrides.</returns>
        internal static string GetJsonDisplayStyleOverrideProperties(Document document)
        {
            Dictionary<SdxData.EPhysical, OverridenDisplayStyle> overridenDisplayStyles = null;
            // With no overrides for the active view, an empty JSON list is returned, so the UI
            // always receives an array.
            if (!overrideData.TryGetValue(document.ActiveView.Id, out overridenDisplayStyles) || overridenDisplayStyles == null ||
                overridenDisplayStyles.Count <= 0)
                return JsonConvert.SerializeObject(new List<DisplayStyleOverrideProperties>());

            List<OverridenDisplayStyle> overridenDSList = overridenDisplayStyles.Select(adsd => adsd.Value).ToList();
            string jsonData = JsonConvert.SerializeObject(overridenDSList);

            return jsonData;
        }


        /// <summary>
        /// Sets the Display Style Overrides from a JSON string.
        /// The json-data coming from the UI is deserialized to 'DisplayStyleOverrideProperties', which holds all override-properties of one result type, and the overrides are applied in Revit.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        /// <param name="styleOverrideProperties">The JSON string representing the display style override properties.</param>
        internal static void SetDisplayStyleOverrideProperties(Document document, string styleOverrideProperties)
        {
            DisplayStyleOverrideProperties settingsProps = new DisplayStyleOverrideProperties();

            try
            { settingsProps = JsonConvert.DeserializeObject<DisplayStyleOverrideProperties>(styleOverrideProperties); }
            catch (Exception ex)
            {
                ResultsCmdInterface.LogException("... stringcan not be deserialized to DisplayStyleOverrideProperties object", ex, document);
                return;
            }


            // Overrides are kept per view id and, within a view, per result type.
            bool areSettingsForThisView = overrideData.TryGetValue(document.ActiveView.Id, out var overridenDisplayStyles);


            //if settings are not overriden, then remove old overrides
            if (!settingsProps.OverrideLabels && !settingsProps.OverrideColorMin && !settingsProps.OverrideColorMax
                && !settingsProps.OverrideColoringType && !settingsProps.OverrideTransparency)
            {
                if (!areSettingsForThisView)
                    return;

                RemoveOverrides(document, overridenDisplayStyles, settingsProps);
                return;
            }

            // The per-view dictionary must exist and be registered before SetOverrides, because
            // the deferred work adds entries to this same instance.
            if (!areSettingsForThisView)
            {
                overridenDisplayStyles = new Dictionary<SdxData.EPhysical, OverridenDisplayStyle>();
                overrideData.Add(document.ActiveView.Id, overridenDisplayStyles);
            }
            SetOverrides(document, overridenDisplayStyles, settingsProps);

            if (settingsProps.OverrideLabels)
                HostInteropData.GetHostInterop().outputToCIP("Override", "Labels", "");
            if (settingsProps.OverrideColorMin)
                HostInteropData.GetHostInterop().outputToCIP("Override", "ColorMin", "");
            if (settingsProps.OverrideColorMax)
                HostInteropData.GetHostInterop().outputToCIP("Override", "ColorMax", "");
            if (settingsProps.OverrideColoringType)
                HostInteropData.GetHostInterop().outputToCIP("Override", "ColorType", "");
            if (settingsProps.OverrideTransparency)
                HostInteropData.GetHostInterop().outputToCIP("Override", "Transparency", "");
        }


        /// <summary>
        /// Removes no longer needed customer styles.
        /// Styles scheduled for removal take precedence over the given list; the schedule is cleared afterwards.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        /// <param name="noLongerNeededStyles">The list of style keys that are no longer needed.</param>
        internal static void RemoveNoLongerNeededCustomerStyles(Document document, List<StyleKey> noLongerNeededStyles = null)
        {
            // A schedule stored by RemoveOverrides takes precedence over the argument. The finally
            // block always drops the schedule, even after an exception, so styles that failed to
            // be removed are not tried again.
            var stylesToRemoveList = noLongerNeededStylesToRemove ?? noLongerNeededStyles;
            if (stylesToRemoveList != null)
            {
                try
                {
                    foreach (var remstyle in stylesToRemoveList)
                    {
                        // A false result is only logged, and the loop continues with the remaining
                        // styles.
                        if (!ResultsCmdInterface.ResultsExplorerCurrInstance.DefinedStyles_Remove(document, remstyle)) // this should not happen, because when adding customized style to dictionary, we ensure it does not exist and has not been already removed
                            ResultsCmdInterface.LogException("DisplayStyle remove", new Exception("overriden style"), document);
                    }
                }
                catch (Exception ex)
                {
                    ResultsCmdInterface.LogException("DisplayStyle remove", ex, document);
                }
                finally
                {
                    noLongerNeededStylesToRemove = null;
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the overriden display style should be removed after visualizer run.
        /// </summary>
        internal static bool RemoveOldOverridenDisplayStyleAfterVisualizerRun
        {
            get
            {
                // This is a read-once flag: the first read after it is set returns true and clears
                // it, so any later read in the same update returns false.
                if (_removeOldOverridenDisplayStyleAfterVisualizerRun)
                {
                    _removeOldOverridenDisplayStyleAfterVisualizerRun = false;
                    return true;
                }
                return false;
            }

            set
            {
                _removeOldOverridenDisplayStyleAfterVisualizerRun = value;
            }
        }


        /// <summary>
        /// Updates the results data when a new load case is set in Revit.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        internal static void UpdateResultsDataWhenNewLoadCaseWasSet(Document document)
        {
            // if there are overriden DSs, reassign to result selections its overriden DS.
            if (document.ActiveView != null && overrideData.TryGetValue(document.ActiveView.Id, out var overridenDisplayStyles))
            {
                foreach (var keyValuePair in overridenDisplayStyles)
                {
                    // Each overridden result type is reassigned to its overriding copy, not to its
                    // origin style.
                    DisplayStyleAssignmentData displayStyleAssignmentData = new DisplayStyleAssignmentData { DisplayStyle = keyValuePair.Value.DisplayStyle, ResultSelection = new List<int> { (int)keyValuePair.Key } };
                    ResultsCmdInterface.GetDataView().AssignDisplayStyleToResults(displayStyleAssignmentData, false);
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the visualizer was run with a newly overriden display style.
        /// </summary>
        internal  static bool VisualizerRunWithNewOverridenDisplayStyle
        {
            get
            {
                // This is a read-once flag like the one above: a true result is returned only once
                // per set, and reading it consumes it.
                if (_visualizerRunWithNewOverridenDisplayStyle)
                {
                    _visualizerRunWithNewOverridenDisplayStyle = false;
                    return true;
                }
                return false;
            }

            set
            {
                _visualizerRunWithNewOverridenDisplayStyle = value;
            }
        }


        /// <summary>
        /// Retrieves the label settings from the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <returns>True if labels are enabled; otherwise, false.</returns>
        private static bool GetLabelSettings(AnalysisDisplayStyle displayStyle)
        {
            bool labels = false;

            // When a style has several kinds of settings, the last kind present decides the
            // result. The vector settings, checked last, win.
            if (displayStyle.HasDeformedShapeSettings())
            {
                AnalysisDisplayDeformedShapeSettings ld = displayStyle.GetDeformedShapeSettings();
                if (ld != null)
                    labels = ld.TextLabelType == (AnalysisDisplayStyleDeformedShapeTextLabelType)2 // various values, as well like max, min, etc.
                        || ld.TextLabelType == (AnalysisDisplayStyleDeformedShapeTextLabelType)0; // all values        
            }
            if (displayStyle.HasDiagramSettings())
            {
                AnalysisDisplayDiagramSettings ld = displayStyle.GetDiagramSettings();
                if (ld != null)
                    labels = ld.TextLabelType == (AnalysisDisplayStyleDiagramTextLabelType)2 // various values, as well like max, min, etc.
                        || ld.TextLabelType == (AnalysisDisplayStyleDiagramTextLabelType)0; // all values                
            }
            if (displayStyle.HasMarkersAndTextSettings())
            {
                AnalysisDisplayMarkersAndTextSettings ld = displayStyle.GetMarkersAndTextSettings();
                if (ld != null)
                    labels = ld.TextLabelType == (AnalysisDisplayStyleMarkerTextLabelType)2 // various values, as well like max, min, etc.
                        || ld.TextLabelType == (AnalysisDisplayStyleMarkerTextLabelType)0; // all values                
            }
            if (displayStyle.HasVectorSettings())
            {
                AnalysisDisplayVectorSettings ld = displayStyle.GetVectorSettings();
                if (ld != null)
                    labels = ld.VectorTextType == (AnalysisDisplayStyleVectorTextType)2 // various values, as well like max, min, etc.
                        || ld.VectorTextType == (AnalysisDisplayStyleVectorTextType)0; // all values
            }

            return labels;
        }


        /// <summary>
        /// Retrieves the color settings from the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <param name="colorMax">Whether to get the maximum color.</param>
        /// <returns>The color settings as an array of integers, or null if color settings are not found.</returns>
        private static int[] GetColorSettings(AnalysisDisplayStyle displayStyle, bool colorMax = false)
        {
            AnalysisDisplayColorSettings colorSettings = displayStyle.GetColorSettings();
            if (colorSettings != null && colorSettings.IsValidObject)
            {
                // The packed value holds red in the lowest byte, then green, then blue. For
                // example, 0x00336699 gives red 0x99 = 153, green 0x66 = 102 and blue 0x33 = 51.
                uint uColorInt = colorMax ? colorSettings.MaxColor.getAColor() : colorSettings.MinColor.getAColor();
                int redColor = (int)(uColorInt & 0x000000FF);
                int greenColor = (int)(uColorInt & 0x0000FF00) >> 8;
                int blueColor = (int)(uColorInt & 0x00FF0000) >> 16;
                int[] settingsProperty = { redColor, greenColor, blueColor };
                return settingsProperty;
            }
            return null;
        }


        /// <summary>
        /// Retrieves the coloring type settings from the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <returns>The coloring type settings as a string.</returns>
        private static string GetColoringTypeSettings(AnalysisDisplayStyle displayStyle)
        {
            AnalysisDisplayColorSettings colorSettings = displayStyle.GetColorSettings();
            if (colorSettings != null && colorSettings.IsValidObject)
            {
                AnalysisDisplayStyleColorSettingsType colorSettingsType = colorSettings.ColorSettingsType;
                if (colorSettingsType != AnalysisDisplayStyleColorSettingsType.GradientColor)
                    return "ranges";
                return "gradient";
            }
            return "ranges";
        }


        /// <summary>
        /// Retrieves the transparency settings from the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <returns>The transparency settings as an integer.</returns>
        private static int GetTransparencySettings(AnalysisDisplayStyle displayStyle)
        {
            // The value stays 50 when none of the three kinds of settings exist. Later kinds
            // overwrite earlier ones, so colored surface settings win.
            int settingsProperty = 50; // by default 50
            if (displayStyle.HasDeformedShapeSettings())
            {
                AnalysisDisplayDeformedShapeSettings deformedShape = displayStyle.GetDeformedShapeSettings();
                if (deformedShape != null)
                    settingsProperty = deformedShape.Transparency;
            }
            if (displayStyle.HasDiagramSettings())
            {
                AnalysisDisplayDiagramSettings diagramSettings = displayStyle.GetDiagramSettings();
                if (diagramSettings != null)
                    settingsProperty = diagramSettings.Transparency;
            }
            if (displayStyle.HasColoredSurfaceSettings())
            {
                AnalysisDisplayColoredSurfaceSettings coloredSurfaceSettings = displayStyle.GetColoredSurfaceSettings();
                if (coloredSurfaceSettings != null)
                    settingsProperty = coloredSurfaceSettings.Transparency;
            }

            return settingsProperty;
        }


        /// <summary>
        /// Sets the display style overrides based on the provided display style properties.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        /// <param name="overridenDisplayStyles">The dictionary of overridden display styles.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        private static void SetOverrides(Document document, Dictionary<SdxData.EPhysical, OverridenDisplayStyle> overridenDisplayStyles, DisplayStyleOverrideProperties settingsProps)
        {
            // The work runs later through the external event. If no event is available, nothing is
            // applied, although the caller still reports the override flags.
            var rbee = ResultsCmdInterface.GetResultsBuilderExternalEvent();
            rbee?.Execute(() =>
            {
                using (Transaction t = new Transaction(document))
                {
                    t.Start("DisplayStyleSettings update");
                    DisplayStyleAssignmentData displayStyleAssignmentData = null;
                    SdxData.EPhysical? newlyAddedEPhysical = null;
                    StyleKey newlyAddedOrigin = null;
                    try
                    {
                        // This suppresses the handling of document changes while styles are
                        // edited. It is reset on both the rollback path and the commit path, so
                        // neither exit leaves it set.
                        HostInterop.doNotUpdateWhenDocumentChange = true;
                        OverridenDisplayStyle overridenDisplayStyle = null;
                        // If ResultsTypeId does not parse, nothing is changed and the transaction
                        // commits with no edits.
                        if (Enum.TryParse(typeof(SdxData.EPhysical), settingsProps.ResultsTypeId, out var parsedEnum))
                        {
                            var ePhysical = (SdxData.EPhysical)parsedEnum;
                            // For the first override of a result type in this view, the current
                            // style is duplicated and the copy is edited. The origin key is kept
                            // so RemoveOverrides can assign it back.
                            if (!overridenDisplayStyles.TryGetValue(ePhysical, out overridenDisplayStyle))
                            {
                                overridenDisplayStyle = null;
                                StyleKey currentSettingsDigiPointId = ResultsCmdInterface.GetDataView().GetDisplayStyle((int)ePhysical);

                                if (ResultsCmdInterface.ResultsExplorerCurrInstance.DefinedStyles_TryGetValue(currentSettingsDigiPointId, out AnalysisDisplayStyle definedStyle))
                                {
                                    var sk = ResultsCmdInterface.ResultsExplorerCurrInstance.DuplicateStyle(document, definedStyle);
                                    // A default key means no duplicate was made, so no override is
                                    // recorded and nothing is edited.
                                    if (!sk.isDefault())
                                    {
                                        overridenDisplayStyle = new OverridenDisplayStyle(settingsProps);// from UI 

                                        overridenDisplayStyle.DisplayStyle = sk;
                                        overridenDisplayStyle.OriginDisplayStyle = currentSettingsDigiPointId;

                                        overridenDisplayStyles.Add(ePhysical, overridenDisplayStyle);
                                        newlyAddedEPhysical = ePhysical;
                                        newlyAddedOrigin = currentSettingsDigiPointId;

                                        displayStyleAssignmentData = new DisplayStyleAssignmentData();
                                        displayStyleAssignmentData.DisplayStyle = sk;
                                        displayStyleAssignmentData.ResultSelection = new List<int>
                                        {
                                            (int) ePhysical //this is same as settingsProps.ResultsTypeId
                                        };

                                        ResultsCmdInterface.GetDataView().AssignDisplayStyleToResults(displayStyleAssignmentData, false);
                                    }
                                }
                            }
                            if (overridenDisplayStyle != null)
                            {
                                // An existing override merges the new settings. A new one was
                                // already built from settingsProps.
                                if (displayStyleAssignmentData == null) // a newly created overriden style already got the user settings
                                    overridenDisplayStyle.SetOverrideProperties(settingsProps);

                                // The style is read after the assignment above, so a new override
                                // edits the style that is now assigned to this result type.
                                StyleKey currentSettingsDigiPointId = ResultsCmdInterface.GetDataView().GetDisplayStyle((int)ePhysical);
                                if (ResultsCmdInterface.ResultsExplorerCurrInstance.DefinedStyles_TryGetValue(currentSettingsDigiPointId, out AnalysisDisplayStyle varAnalysisDisplayStyle))
                                {
                                    if (settingsProps.OverrideLabels)
                                        HostInteropStyleOverrideHelper.SetLabelSettings(varAnalysisDisplayStyle, settingsProps);

                                    if (settingsProps.OverrideColorMin)
                                        HostInteropStyleOverrideHelper.SetColorMinSettings(varAnalysisDisplayStyle, settingsProps);

                                    if (settingsProps.OverrideColorMax)
                                        HostInteropStyleOverrideHelper.SetColorMaxSettings(varAnalysisDisplayStyle, settingsProps);

                                    if (settingsProps.OverrideColoringType)
                                        HostInteropStyleOverrideHelper.SetColoringTypeSettings(varAnalysisDisplayStyle, settingsProps);

                                    if (settingsProps.OverrideTransparency)
                                        HostInteropStyleOverrideHelper.SetTransparencySettings(varAnalysisDisplayStyle, settingsProps);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ResultsCmdInterface.LogException("DisplayStyleSettings update", ex, document);
                        if (newlyAddedEPhysical.HasValue)
                        {
                            // The duplicated style is rolled back: the result type gets its origin style back.
                            overridenDisplayStyles.Remove(newlyAddedEPhysical.Value);
                            displayStyleAssignmentData.DisplayStyle = newlyAddedOrigin;
                            ResultsCmdInterface.GetDataView().AssignDisplayStyleToResults(displayStyleAssignmentData, false);
                        }
                        t.RollBack();
                        HostInterop.doNotUpdateWhenDocumentChange = false;
                        return;
                    }
                    t.Commit();
                    HostInterop.doNotUpdateWhenDocumentChange = false;

                    // Only a newly created override schedules a visualizer refresh. Edits to an
                    // existing override only change the style.
                    if (displayStyleAssignmentData != null)//if style update is planned, update UI
                    {
                        HostInteropStyleHelper.AssignedDisplayStyle = displayStyleAssignmentData; // AssignedDisplayStyle is replacement of defaultDisplayStyle for Visualizer refresh when it is clicked to any subtype before MouseUP (where defaultDisplayStyle is set)
                        VisualizerRunWithNewOverridenDisplayStyle = true;

                        ResultsCmdInterface.PanelUIApply();
                    }
                }
            });
        }


        /// <summary>
        /// Sets the label settings for the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        private static void SetLabelSettings(AnalysisDisplayStyle displayStyle, DisplayStyleOverrideProperties settingsProps)
        {
            if (displayStyle.HasDeformedShapeSettings())
            {
                AnalysisDisplayDeformedShapeSettings ld = displayStyle.GetDeformedShapeSettings();
                if (ld != null)
                {
                    if (settingsProps.OverrideLabels)
                        ld.TextLabelType = settingsProps.Labels ? (AnalysisDisplayStyleDeformedShapeTextLabelType)2 : (AnalysisDisplayStyleDeformedShapeTextLabelType)1;

                    displayStyle.SetDeformedShapeSettings(ld);
                }
            }
            if (displayStyle.HasDiagramSettings())
            {
                AnalysisDisplayDiagramSettings ld = displayStyle.GetDiagramSettings();
                if (ld != null)
                {
                    if (settingsProps.OverrideLabels)
                        ld.TextLabelType = settingsProps.Labels ? (AnalysisDisplayStyleDiagramTextLabelType)2 : (AnalysisDisplayStyleDiagramTextLabelType)1;

                    displayStyle.SetDiagramSettings(ld);
                }
            }
            if (displayStyle.HasMarkersAndTextSettings())
            {
                AnalysisDisplayMarkersAndTextSettings ld = displayStyle.GetMarkersAndTextSettings();
                if (ld != null)
                {
                    if (settingsProps.OverrideLabels)
                        ld.TextLabelType = settingsProps.Labels ? (AnalysisDisplayStyleMarkerTextLabelType)2 : (AnalysisDisplayStyleMarkerTextLabelType)1;

                    displayStyle.SetMarkersAndTextSettings(ld);
                }
            }
            if (displayStyle.HasVectorSettings())
            {
                AnalysisDisplayVectorSettings ld = displayStyle.GetVectorSettings();
                if (ld != null)
                {
                    if (settingsProps.OverrideLabels)
                        ld.VectorTextType = settingsProps.Labels ? (AnalysisDisplayStyleVectorTextType)0 : (AnalysisDisplayStyleVectorTextType)1;

                    displayStyle.SetVectorSettings(ld);
                }
            }
        }


        /// <summary>
        /// Sets the minimum color settings for the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        private static void SetColorMinSettings(AnalysisDisplayStyle displayStyle, DisplayStyleOverrideProperties settingsProps)
        {
            // Arrays that do not have exactly three components are ignored, and the style is left
            // unchanged.
            if (settingsProps.ColorMin.Length != 3)
                return;
            AnalysisDisplayColorSettings colorSettings = displayStyle.GetColorSettings();
            if (colorSettings != null && colorSettings.IsValidObject)
            {
                // The range check matters because the byte cast in SetColorMinOrMax would wrap
                // silently. For example, 300 would become 44.
                if (settingsProps.ColorMin.Any(c => c < 0 || c > 255)) //user can enter any value, so check and discard wrong values
                    return;
                SetColorMinOrMax(colorSettings, settingsProps, false);
                displayStyle.SetColorSettings(colorSettings);
            }
        }


        /// <summary>
        /// Sets the maximum color settings for the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        private static void SetColorMaxSettings(AnalysisDisplayStyle displayStyle, DisplayStyleOverrideProperties settingsProps)
        {
            if (settingsProps.ColorMax.Length != 3)
                return;
            AnalysisDisplayColorSettings colorSettings = displayStyle.GetColorSettings();
            if (colorSettings != null && colorSettings.IsValidObject)
            {
                // Values outside 0..255 would wrap in the byte cast, so any such component rejects
                // the whole color.
                if (settingsProps.ColorMax.Any(c => c < 0 || c > 255)) //user can enter any value, so check and discard wrong values
                    return;
                SetColorMinOrMax(colorSettings, settingsProps, true);
                displayStyle.SetColorSettings(colorSettings);
            }
        }


        /// <summary>
        /// Sets the minimum or maximum color settings for the display style.
        /// </summary>
        /// <param name="colorSettings">The analysis display color settings.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        /// <param name="setMax">Whether to set the maximum color.</param>
        private static void SetColorMinOrMax(AnalysisDisplayColorSettings colorSettings, DisplayStyleOverrideProperties settingsProps, bool setMax)
        {
            Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(
                    (byte)(!setMax ? settingsProps.ColorMin[0] : settingsProps.ColorMax[0]),
                    (byte)(!setMax ? settingsProps.ColorMin[1] : settingsProps.ColorMax[1]),
                    (byte)(!setMax ? settingsProps.ColorMin[2] : settingsProps.ColorMax[2]));

            if (!setMax) colorSettings.MinColor = color; else colorSettings.MaxColor = color;

            List<AnalysisDisplayColorEntry> intermediate = new List<AnalysisDisplayColorEntry>();
            bool colorRanges = false;
            // The requested coloring type decides when it is overridden; otherwise the style's
            // current type decides. Ranges get one intermediate entry at the min color with value
            // 0, and a gradient gets none.
            if (settingsProps.OverrideColoringType && settingsProps.ColoringType.ToLower() == "ranges")
            {
                colorRanges = true;
            }
            else if (colorSettings.ColorSettingsType == AnalysisDisplayStyleColorSettingsType.SolidColorRanges)
            {
                colorRanges = true;
            }

            if (colorRanges)
            {
                intermediate.Add(new AnalysisDisplayColorEntry(colorSettings.MinColor, 0));
            }
            else
            {
                intermediate.Clear(); // no intermediate colors
            }

            colorSettings.SetIntermediateColors(intermediate);
        }


        /// <summary>
        /// Sets the coloring type settings for the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        private static void SetColoringTypeSettings(AnalysisDisplayStyle displayStyle, DisplayStyleOverrideProperties settingsProps)
        {
            AnalysisDisplayColorSettings colorSettings = displayStyle.GetColorSettings();
            if (colorSettings != null && colorSettings.IsValidObject)
            {
                List<AnalysisDisplayColorEntry> intermediate = new List<AnalysisDisplayColorEntry>();
                var colorSettingsType = colorSettings.ColorSettingsType;
                // The comparison is case-insensitive. Any string other than "ranges" or "gradient"
                // returns without touching the style.
                switch (settingsProps.ColoringType.ToLower())
                {
                    case "ranges":
                        colorSettings.ColorSettingsType = AnalysisDisplayStyleColorSettingsType.SolidColorRanges;
                        intermediate.Add(new AnalysisDisplayColorEntry(colorSettings.MinColor, 0));
                        break;

                    case "gradient":
                        colorSettings.ColorSettingsType = AnalysisDisplayStyleColorSettingsType.GradientColor;
                        intermediate.Clear(); // no intermediate colors
                        break;

                    default:
                        return;
                }

                colorSettings.SetIntermediateColors(intermediate);
                displayStyle.SetColorSettings(colorSettings);
            }
        }


        /// <summary>
        /// Sets the transparency settings for the display style.
        /// </summary>
        /// <param name="displayStyle">The analysis display style.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        private static void SetTransparencySettings(AnalysisDisplayStyle displayStyle, DisplayStyleOverrideProperties settingsProps)
        {
            if (displayStyle.HasDeformedShapeSettings())
            {
                AnalysisDisplayDeformedShapeSettings ld = displayStyle.GetDeformedShapeSettings();
                if (ld != null)
                {
                    ld.Transparency = settingsProps.Transparency;
                    displayStyle.SetDeformedShapeSettings(ld);
                }
            }
            if (displayStyle.HasDiagramSettings())
            {
                AnalysisDisplayDiagramSettings ld = displayStyle.GetDiagramSettings();
                if (ld != null)
                {
                    ld.Transparency = settingsProps.Transparency;
                    displayStyle.SetDiagramSettings(ld);
                }
            }
            if (displayStyle.HasColoredSurfaceSettings())
            {
                AnalysisDisplayColoredSurfaceSettings ld = displayStyle.GetColoredSurfaceSettings();
                if (ld != null)
                {
                    ld.Transparency = settingsProps.Transparency;
                    displayStyle.SetColoredSurfaceSettings(ld);
                }
            }
        }


        /// <summary>
        /// Removes overrides for specified elements in a document.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        /// <param name="overridenDisplayStyles">The dictionary of overridden display styles.</param>
        /// <param name="settingsProps">The display style override properties.</param>
        /// <param name="onActiveView">Whether to remove overrides on the active view.</param>
        private static void RemoveOverrides(Document document, Dictionary<SdxData.EPhysical, OverridenDisplayStyle> overridenDisplayStyles, DisplayStyleOverrideProperties settingsProps, bool onActiveView = true)
        {
            // I_NULL here means every result type. An empty or unparsable ResultsTypeId therefore
            // restores and drops every override in the dictionary.
            var ePhysical = SdxData.EPhysical.I_NULL;
            if (settingsProps.ResultsTypeId != String.Empty && Enum.TryParse(typeof(SdxData.EPhysical), settingsProps.ResultsTypeId, out var parsedEnum))
            {
                ePhysical = (SdxData.EPhysical)parsedEnum;
            }

            var rbee = ResultsCmdInterface.GetResultsBuilderExternalEvent();
            rbee?.Execute(() =>
            {
                using (Transaction t = new Transaction(document))
                {
                    t.Start("DisplayStyleSettings remove");
                    DisplayStyleAssignmentData displayStyleAssignmentData = null;
                    try
                    {
                        // This suppresses the handling of document changes while the transaction
                        // edits styles. Both the rollback path and the commit path reset it.
                        HostInterop.doNotUpdateWhenDocumentChange = true;
                        List<SdxData.EPhysical> ePhysicalsInDictionary = new List<SdxData.EPhysical>();
                        var noLongerNeededStyles = new List<StyleKey>();
                        foreach (var ovds in overridenDisplayStyles)
                        {
                            if (ePhysical == SdxData.EPhysical.I_NULL || ovds.Key == ePhysical)
                            {
                                DisplayStyleAssignmentData d = new DisplayStyleAssignmentData();
                                d.DisplayStyle = ovds.Value.OriginDisplayStyle;
                                d.ResultSelection = new List<int> { (int)ovds.Key };

                                ResultsCmdInterface.GetDataView().AssignDisplayStyleToResults(d, false);

                                // Only a single-type removal keeps an assignment for the UI
                                // refresh. Removing all types leads to the data cache update
                                // branch below instead.
                                if (ovds.Key == ePhysical)
                                    displayStyleAssignmentData = d;

                                ePhysicalsInDictionary.Add(ovds.Key);
                                noLongerNeededStyles.Add(ovds.Value.DisplayStyle);

                                // Keys are unique, so once the single requested type has been
                                // handled there is nothing more to do in the loop.
                                if (ePhysical != SdxData.EPhysical.I_NULL && ovds.Key == ePhysical)
                                    break;
                            }
                        }
                        // Entries are removed after the loop because removing from a dictionary
                        // while enumerating it with foreach throws.
                        foreach (var ePhInDict in ePhysicalsInDictionary)
                        {
                            overridenDisplayStyles.Remove(ePhInDict);

                        }
                        if (!onActiveView)
                        {
                            // When the view is not the active one, the copies are removed at once,
                            // inside the same transaction as the reassignment.
                            HostInteropStyleOverrideHelper.RemoveNoLongerNeededCustomerStyles(document, noLongerNeededStyles);
                        }
                        else
                        {
                            // On the active view the copies are not deleted inside this
                            // transaction. They are stored here and removed by a later
                            // RemoveNoLongerNeededCustomerStyles call, which reads this list
                            // before its own argument.
                            HostInteropStyleOverrideHelper.noLongerNeededStylesToRemove = noLongerNeededStyles;
                        }
                    }
                    catch (Exception ex)
                    {
                        ResultsCmdInterface.LogException("DisplayStyleSettings remove", ex, document);
                        t.RollBack();
                        HostInterop.doNotUpdateWhenDocumentChange = false;
                        return;
                    }
                    t.Commit();
                    HostInterop.doNotUpdateWhenDocumentChange = false;

                    if (onActiveView)
                    {
                        if (displayStyleAssignmentData != null)
                        {
                            HostInteropStyleHelper.AssignedDisplayStyle = displayStyleAssignmentData;
                            HostInteropStyleOverrideHelper.VisualizerRunWithNewOverridenDisplayStyle = true;
                            ResultsCmdInterface.PanelUIApply();
                        }
                        else
                        {
                            // When all overrides were removed, no single assignment exists, so the
                            // cached view data is refreshed instead of applying the panel.
                            ResultsExplorerClass.DataCache_UpdateView(ResultsExplorerClass.Instance?.Dialog_DataSet.Project.Id, ResultsCmdInterface.GetCurrentView()?.UniqueId.ToString(), ResultsExplorerClass.Instance?.Dialog_DataSet.View);
                        }
                    }
                }
            });
        }
    }
}

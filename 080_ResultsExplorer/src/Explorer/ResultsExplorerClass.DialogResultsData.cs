using static RevitHelpers;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Resources;
using ResultsExplorer.Sdx;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using static ResultsExplorer.Sdx.SdxData;
using static ResultsExplorer.Avf.AvfClient;
using System.Windows.Interop;
using AdpSDKCSharpWrapper;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.ResultsBuilder;
using static Autodesk.Revit.DB.ForgeTypeId;
using Newtonsoft.Json;
using System.Windows.Threading;
using Autodesk.Revit.DB.Structure;
using System.Data;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

#if R2023 || R2024 || R2025 || R2026
using Autodesk.Revit.DB.Structure.StructuralSections;
#elif R2022
using Autodesk.Revit.DB.Structure;
#endif

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        protected virtual bool Dialog_SetResultsDataPhysical(DialogDataProject dataProject, DialogDataView dataView, SdxHeader header, ElementId idLoadCase, out string error)
        {
            error = string.Empty;
            var id = NitrogenId.GetSelected(dataProject, dataView);
            id.LoadCase = idLoadCase;

            if (dataView == null || header == null)
            {
                error = string.Format(Resources.Resources.PARSER_ERROR_LoadCaseNoData, id.LoadCase);
                return false;
            }

            try
            {
                List<Int32> idCheckedResults = dataView.GetCheckedResultIds();
                List<Int32> isExpandedNode = dataView.GetExpandedNodeIds();
                List<Int32> isNoExpandedGroup = dataView.GetNoExpandedGroup();

                bool isEnvelopeModal = false;
                bool isEnvelopeCombination = false;

                bool hasPhysicalResults = true;

                ResultsAccess resultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);

                ResultsPackage resultsPackage = resultsAccess.GetResultsPackage(id.AnalysisGuid);

                ResultsPackageDescriptor resultsPackageDescriptor = ((RemoteResultsAccess)resultsAccess).GetResultsPackageDescriptor(id.AnalysisGuid);

                ResultsPackageTypes packageType = 0;

                if (header.LoadCase.Count > 0)
                {
                    isEnvelopeModal = header.LoadCase.Single(s => s.Id.Equals(idLoadCase)).IsEnvelope;
                    isEnvelopeCombination = header.LoadCase.Single(s => s.Id.Equals(idLoadCase)).IsCombination;

                    if (resultsPackage is not null)
                    {
                        packageType = resultsPackage.ResultsPackageType;
                    }
                    else if (resultsPackageDescriptor is not null)
                    {
                        packageType = resultsPackageDescriptor.ResultsPackageTypes;
                    }

                    switch (packageType)
                    {
                        case ResultsPackageTypes.Modal:
                        case ResultsPackageTypes.Reaction:
                            break;

                        default:
                            hasPhysicalResults = header.LoadCase.Single(s => s.Id.Equals(idLoadCase)).IsNotEmpty;
                            break;
                    }
                }

                if (!hasPhysicalResults)
                {
                    Visualization_Clear(RevitDocument, RevitDocument.ActiveView, Dialog_DataSet.View.LocalSystem.IsChecked, Dialog_DataSet.View.SpanDirection.IsChecked, false);

                    Dialog_DataSet.View.SelectedLoadCaseId = idLoadCase;
                    DataCache_UpdateView(Dialog_DataSet.Project.Id, RevitView.UniqueId.ToString(), Dialog_DataSet.View);
                    return true;
                }

                Dialog_SetResultsTreeForCurrLoad((packageType == ResultsPackageTypes.Combination) ? isEnvelopeCombination : isEnvelopeModal, dataView, header, out error);

                if (isEnvelopeModal)
                {
                    if (resultsPackage != null)
                    {
                        header.SetDataForEnvelopes(resultsPackage, RevitDocument);

                    }
                    else if (resultsPackageDescriptor != null)
                    {
                        header.SetDataForEnvelopes(resultsPackageDescriptor, RevitDocument);
                    }
                }

                if (dataView.Result != null)
                {
                    foreach (int item in Project_Header.Measure.Keys)
                    {
                        Project_Header.Measure[item].MaxValue = double.MinValue;
                        Project_Header.Measure[item].MinValue = double.MaxValue;
                    }

                    foreach (DialogGridTreeResult result in dataView.Result)
                    {
                        Dialog_SetResultsDataPhysical_Result(result, dataProject, header, id, isNoExpandedGroup, idCheckedResults, isExpandedNode);
                        Dialog_SetResultsDataPhysical_LocalStatus(result, id);
                    }

                    Dialog_SetResultsDataPhysical_LocalStatus(dataView.Header, id);
                    Dialog_SetResultsDataPhysical_LocalStatus(dataView.Structure, id);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            return true;
        }
        protected virtual void Dialog_SetResultsDataPhysical_LocalStatus(DialogGridTreeFile file, NitrogenId id)
        {
            if (file == null)
            {
                return;
            }

            if ((file is DialogGridTreeResult result) && result.IsAvailable)
            {
                if (result.IsPhysical && Enum.IsDefined(typeof(SdxData.EPhysical), result.IdPhysical))
                {
                    file.FileName = SdxData.GetResultFileName(id.LoadCase.ToString(), result.IdPhysical);
                }

                if (result.IsParent)
                {
                    foreach (DialogGridTreeResult child in result.Children)
                    {
                        Dialog_SetResultsDataPhysical_LocalStatus(child, id);
                    }
                }
            }
        }
        protected virtual void Dialog_SetResultsDataPhysical_Result(DialogGridTreeResult result, DialogDataProject dataProject, SdxHeader header, NitrogenId id, List<Int32> isNoExpandedGroup, List<Int32> idCheckedResults, List<Int32> isExpandedNode)
        {
            if (result == null || !result.IsAvailable)
            {
                return;
            }

            if (result.IsPhysical)
            {
                EPhysical physical = (EPhysical)result.IdPhysical;
                int measure = result.IdPhysical;

                if (idCheckedResults.Count > 0 && idCheckedResults.Contains(result.IdPhysical))
                {
                    result.IsChecked = true;
                }

                if (header.Result[measure].LoadCaseExtremes.Keys.Contains(id.LoadCase))
                {
                    result.MaxValue = header.Result[measure].LoadCaseExtremes[id.LoadCase].Max;
                    result.MinValue = header.Result[measure].LoadCaseExtremes[id.LoadCase].MinValue;
                    result.IsSetMinAndMaxValue = true;

                    SdxResultInfo resultInfo = header.Result[measure];

                    Project_Header.Measure[resultInfo.MeasureType].MaxValue = Math.Max(Project_Header.Measure[resultInfo.MeasureType].MaxValue, result.MaxValue);
                    Project_Header.Measure[resultInfo.MeasureType].MinValue = Math.Min(Project_Header.Measure[resultInfo.MeasureType].MinValue, result.MinValue);
                }

                if (string.IsNullOrEmpty(result.Unit) || Dialog_IsDefaultUnit(result.Unit))
                {
                    if (Enum.IsDefined(typeof(SdxData.EMeasure), result.IdMeasure))
                    {
                        int measureTypeId = result.IdMeasure;

                        if (dataProject.DataUnits.TryGetValue(id.AnalysisGuid, out Dictionary<int, List<KeyValuePair<string, double>>> analysisData) &&
                            analysisData.TryGetValue(measureTypeId, out List<KeyValuePair<string, double>> measureData) &&
                            !measureData.IsNullOrEmpty())
                        {
                            result.Unit = measureData[0].Key;
                            result.UnitMultiplier = measureData[0].Value;
                        }
                        else
                        {
                            result.Unit = SdxData.Units[measureTypeId].Keys.ElementAt(0);
                            result.UnitMultiplier = SdxData.Units[measureTypeId][result.Unit];
                        }

                    }
                }

                Dialog_SetResultsDataPhysical_DefaultStyleForResult(dataProject, result);
            }

            if (result.IsParent)
            {
                if (isNoExpandedGroup.Count > 0 && result.IdMeasure == 0 && isNoExpandedGroup.Contains(result.IdGroup))
                {
                    result.IsExpanded = false;
                }

                if (isExpandedNode.Count > 0 && isExpandedNode.Contains(result.IdMeasure))
                {
                    result.IsExpanded = true;
                }

                foreach (DialogGridTreeResult child in result.Children)
                {
                    Dialog_SetResultsDataPhysical_Result(child, dataProject, header, id, isNoExpandedGroup, idCheckedResults, isExpandedNode);
                }
            }
        }
        protected virtual bool Dialog_SetResultsDataStyle(DialogDataProject dataProject)
        {
            SetMaxDiagramLength(RevitDocument);
            SetTextNoteTypes(RevitDocument);
            GetDefinedStyles(RevitDocument);
            SetDefaultStyles(RevitDocument);

            dataProject.MaxDiagramLenght = MaxDiagramLength;

            var visualization = GetDefinedStylesByVisualization(RevitDocument);
            dataProject.VisualisationToDataStyleMap = new Dictionary<int, List<StyleKey>>(visualization.Count);

            foreach (EVisualization key in visualization.Keys)
            {
                dataProject.VisualisationToDataStyleMap.Add((int)key, visualization[key]);
            }

            return !dataProject.VisualisationToDataStyleMap.IsNullOrEmpty();
        }
        protected virtual bool Dialog_SetResultsDataLoadCase(DialogDataProject dataProject, SdxHeader header, Guid idAnalysis, out string error)
        {
            error = string.Empty;
            if (idAnalysis.IsNullOrEmpty())
            {
                error = Resources.Resources.PARSER_ERROR_AnalyseIdNullOrEmpty;
                return false;
            }

            if (dataProject.DataLoadCase == null)
            {
                dataProject.DataLoadCase = new Dictionary<Guid, Dictionary<ElementId, string>>();
            }

            if (dataProject.DataEnvelope == null)
            {
                dataProject.DataEnvelope = new Dictionary<Guid, Dictionary<ElementId, int>>();
            }

            if (!dataProject.DataLoadCase.ContainsKey(idAnalysis) || !dataProject.DataEnvelope.ContainsKey(idAnalysis))
            {
                var dataLoadCase = new Dictionary<ElementId, string>(header.LoadCase.Count);
                var dataisEnvelope = new Dictionary<ElementId, int>(header.LoadCase.Count);

                SdxLoadCase loadCase;
                for (int i = 0, len = header.LoadCase.Count; i < len; i++)
                {
                    loadCase = header.LoadCase[i];
                    var n = loadCase.IsEnvelope ? GetFriendlyName(loadCase.Name) : loadCase.Name;
                    dataLoadCase.Add(loadCase.Id, n);

                    if (loadCase.IsEnvelope)
                    {
                        dataisEnvelope.Add(loadCase.Id, 1);
                    }
                    else
                    {
                        dataisEnvelope.Add(loadCase.Id, 0);
                    }
                }

                dataProject.DataLoadCase[idAnalysis] = dataLoadCase;
                dataProject.DataEnvelope[idAnalysis] = dataisEnvelope;
            }

            return true;
        }
        protected virtual bool Dialog_SetResultsDataUnits(DialogDataProject dataProject, SdxHeader header, Guid idAnalysis, out string error)
        {
            error = string.Empty;
            if (idAnalysis.IsNullOrEmpty())
            {
                error = Resources.Resources.PARSER_ERROR_AnalyseIdNullOrEmpty;
                return false;
            }

            if (dataProject.DataUnits == null)
            {
                dataProject.DataUnits = new Dictionary<Guid, Dictionary<int, List<KeyValuePair<string, double>>>>();
            }


            if (!dataProject.DataUnits.ContainsKey(idAnalysis))
            {
                var dataUnits = new Dictionary<int, List<KeyValuePair<string, double>>>(header.Measure.Count);

                foreach (int idMeasure in header.Measure.Keys)
                {
                    SdxMeasureUnits units = header.Measure[idMeasure];

                    List<KeyValuePair<string, double>> newUnits = null;

                    if (idMeasure < 4000)
                    {
                        newUnits = new List<KeyValuePair<string, double>>(units.Count + 1);

                        EMeasure measureType = EMeasure.I_UT_NULL;
                        if (idMeasure < 4000)
                        {
                            measureType = (EMeasure)idMeasure;
                        }
                        else
                        {
                            measureType = EMeasure.I_UT_OTHER_BAR;
                        }

                        var measureUnitTypeID = units.MeasureUnitType;
                        var displayUnitTypeID = units.DisplayUnitType;

                        if (RevitHelpers.Units.GetUnitExternal(RevitDocument, RevitHelpers.Units.GetUnitType(measureType.ToString(), measureUnitTypeID), out string defaultRevitUnit, out double defaultMultiplier))
                        {
                            int typeId = (int)measureType;

                            if (idMeasure < 4000 && SdxData.Units[typeId].ContainsKey(defaultRevitUnit))
                            {
                                newUnits.Add(new KeyValuePair<string, double>(Dialog_GetDefaultUnitFormatted(defaultRevitUnit), SdxData.Units[typeId][defaultRevitUnit]));

                            }
                        }
                    }
                    else
                    {
                        newUnits = new List<KeyValuePair<string, double>>(units.Count);
                    }

                    foreach (string item in units.Keys)
                    {
                        newUnits.Add(new KeyValuePair<string, double>(units[item].Name, units[item].Multiplier));
                    }

                    dataUnits.Add(idMeasure, newUnits);
                }

                dataProject.DataUnits.Add(idAnalysis, dataUnits);
            }

            return true;
        }
        protected virtual bool Dialog_IsDefaultUnit(string unit)
        {
            return !string.IsNullOrEmpty(unit) && unit[0] == Resources.Resources.COMBO_FORMAT_DefaultUnit[0];
        }
        protected virtual string Dialog_GetDefaultUnitFormatted(string unit)
        {
            return string.Format(Resources.Resources.COMBO_FORMAT_DefaultUnit, unit);
        }
        protected virtual void Dialog_SetResultsDataUnits_DefaultUnits(DialogDataProject dataProject, Guid idAnalysis, Dictionary<int, KeyValuePair<string, double>> currentDefaultUnits)
        {
            if (currentDefaultUnits == null)
            {
                currentDefaultUnits = new Dictionary<int, KeyValuePair<string, double>>();
            }

            if (dataProject.DataUnits.TryGetValue(idAnalysis, out var analysisData))
            {
                foreach (int measure in analysisData.Keys)
                {
                    if (!currentDefaultUnits.ContainsKey(measure))
                    {

                        if (!Enum.IsDefined(typeof(SdxData.EMeasure), measure))
                            continue;

                        if (!RevitHelpers.Units.GetUnitExternal(RevitDocument, RevitHelpers.Units.GetUnitType(((EMeasure)measure).ToString(), null), out string unit, out _))
                            continue;

                        if (!SdxData.Units[measure].ContainsKey(unit))
                            continue;

                        double multiplier = SdxData.Units[measure][unit];

                        currentDefaultUnits.Add(measure, new KeyValuePair<string, double>(Dialog_GetDefaultUnitFormatted(unit), multiplier));
                    }

                    analysisData[measure][0] = currentDefaultUnits[measure];
                }
            }
        }
        protected virtual void Dialog_SetResultsDataUnits_DefaultUnits(DialogDataProject dataProject)
        {
            Dictionary<int, KeyValuePair<string, double>> currentDefaultUnits = new Dictionary<int, KeyValuePair<string, double>>();

            foreach (var item in dataProject.DataUnits.Keys)
            {
                Dialog_SetResultsDataUnits_DefaultUnits(dataProject, item, currentDefaultUnits);
            }
        }
        protected virtual void Dialog_SetResultsDataPhysical_DefaultUnits(DialogDataProject dataProject, DialogDataView dataView)
        {
            foreach (var result in dataView.Result)
            {
                Dialog_SetResultsDataPhysical_DefaultUnitForResult(dataProject, dataView, result);
            }
        }
        protected virtual void Dialog_SetResultsDataPhysical_DefaultUnitForResult(DialogDataProject dataProject, DialogDataView dataView, DialogGridTreeResult result)
        {
            if (result == null)
            {
                return;
            }

            if (result.IsPhysical && Dialog_IsDefaultUnit(result.Unit))
            {
                if (dataProject.DataUnits.TryGetValue(dataView.SelectedAnalysisId, out Dictionary<int, List<KeyValuePair<string, double>>> analysisData) &&
                   analysisData.TryGetValue(result.IdMeasure, out List<KeyValuePair<string, double>> measureData) &&
                   !measureData.IsNullOrEmpty())
                {
                    var defaultUnit = measureData[0];
                    result.Unit = defaultUnit.Key;
                    result.UnitMultiplier = defaultUnit.Value;
                }
                else if (Enum.IsDefined(typeof(SdxData.EMeasure), result.IdMeasure))
                {
                    int measureTypeId = result.IdMeasure;
                    result.Unit = SdxData.Units[measureTypeId].Keys.ElementAt(0);
                    result.UnitMultiplier = SdxData.Units[measureTypeId][result.Unit];
                }

            }

            if (result.IsParent)
            {
                foreach (DialogGridTreeResult child in result.Children)
                {
                    Dialog_SetResultsDataPhysical_DefaultUnitForResult(dataProject, dataView, child);
                }
            }
        }
        protected virtual void Dialog_SetResultsDataPhysical_DefaultStyle(DialogDataProject dataProject, DialogDataView dataView)
        {
            foreach (DialogGridTreeResult result in dataView.Result)
            {
                Dialog_SetResultsDataPhysical_DefaultStyleForResult(dataProject, result);
            }
        }
        protected virtual void Dialog_SetResultsDataPhysical_DefaultStyleForResult(DialogDataProject dataProject, DialogGridTreeResult result)
        {
            if (result == null)
            {
                return;
            }

            if (result.IsPhysical)
            {
                if (!dataProject.VisualisationToDataStyleMap.ContainsKey(result.IdVisualization) || dataProject.VisualisationToDataStyleMap[result.IdVisualization].IsNullOrEmpty())
                {
                    throw new Exception(Resources.Resources.Dialog_NoStyles);
                }

                if (dataProject.VisualisationToDataStyleMap[result.IdVisualization].Contains(result.Style))
                {
                    result.Style = dataProject.VisualisationToDataStyleMap[result.IdVisualization].Find(s => s.StyleName == result.Style.StyleName);

                }
                else
                {
                    // try find default style
                    var defaultStyleName = GetDefaultGeneratedName(result.IdVisualization, result.IdMeasure, false);

                    var existsDefaults = dataProject.VisualisationToDataStyleMap[result.IdVisualization].Where(s => s.StyleName == defaultStyleName).ToList();

                    if (existsDefaults is not null && existsDefaults.Count > 0)
                    {
                        result.Style = existsDefaults[0];
                    }
                    else
                    {
                        result.Style = dataProject.VisualisationToDataStyleMap[result.IdVisualization][0];
                    }
                }

            }

            if (result.IsParent)
            {
                foreach (DialogGridTreeResult child in result.Children)
                {
                    Dialog_SetResultsDataPhysical_DefaultStyleForResult(dataProject, child);
                }
            }
        }
        protected virtual bool Dialog_SetResultsTree(DialogDataView dataView, SdxHeader header, out string error)
        {
            error = string.Empty;

            if (dataView == null || header == null || !header.IsValid())
            {
                error = Resources.Resources.Info_CanNotReadHeader;
                return false;
            }

            dataView.Result = new List<DialogGridTreeResult>(header.Tree.Count);

            for (int i = 0, len = header.Tree.Count; i < len; i++)
            {
                SdxTreeGroup treeGroup = header.Tree[i];

                DialogGridTreeResult data = new DialogGridTreeResult(GetFriendlyName(treeGroup.Group.ToString()));

                switch (treeGroup.Group)
                {
                    case SdxData.EGroup.I_VG_RESULT_DEFORMATION:

                        data.IdPhysical = 3500;
                        data.IsPhysical = true;
                        data.IdMeasure = 3500;
                        data.ScaleFactor = 1.0;
                        data.IdVisualization = (int)GetVisualization(data.IdPhysical);
                        data.Style = GetStyle(data.IdVisualization, data.IdMeasure, toCheck: false);

                        break;

                    case SdxData.EGroup.I_VG_RESULT_SURFACE_PRIN:
                    case SdxData.EGroup.I_VG_RESULT_SURFACE_UPPER:
                    case SdxData.EGroup.I_VG_RESULT_SURFACE_LOWER:
                    case SdxData.EGroup.I_VG_WALL_CORE:

                        data.Children = new List<DialogGridTreeResult>(treeGroup.Count);

                        for (int j = 0, jLen = treeGroup.Count; j < jLen; j++)
                        {
                            SdxTreeMeasure measure = treeGroup[j];

                            foreach (SdxTreePhysical physical in measure)
                            {
                                string name = GetFriendlyName(physical.Physical.ToString());

                                DialogGridTreeResult result = new DialogGridTreeResult(name);
                                result.IdPhysical = (int)physical.Physical;
                                result.IsPhysical = true;
                                result.IdMeasure = (int)measure.Measure;
                                result.ScaleFactor = 1.0;
                                result.IdVisualization = (int)GetVisualization(result.IdPhysical);
                                result.Style = GetStyle(result.IdVisualization, result.IdMeasure, toCheck: false);

                                data.Children.Add(result);
                            }
                        }

                        break;

                    default:

                        data.Children = new List<DialogGridTreeResult>(treeGroup.Count);

                        data.IsExcludingParent = treeGroup.Group == EGroup.I_VG_RESULT_SURFACE || treeGroup.Group == EGroup.I_VG_OTHER;

                        for (int j = 0, jLen = treeGroup.Count; j < jLen; j++)
                        {
                            SdxTreeMeasure measure = treeGroup[j];

                            DialogGridTreeResult result = new DialogGridTreeResult(GetFriendlyName(measure.Measure.ToString()));
                            result.Children = new List<DialogGridTreeResult>(measure.Count);
                            result.IsExpanded = false;

                            int otherResultIndex = -1;
                            int otherBarIndex = -1;
                            int otherSurfaceIndex = -1;
                            int otherNodeIndex = -1;

                            int otherScalarIndex = -1;

                            foreach (SdxTreePhysical physical in measure)
                            {
                                DialogGridTreeResult resultPhysical = null;

                                switch (physical.Physical)
                                {
                                    case SdxData.EPhysical.I_RES_OTHER_NODE:
                                    case SdxData.EPhysical.I_RES_OTHER_BAR:
                                    case SdxData.EPhysical.I_RES_OTHER_SURF:
                                    case SdxData.EPhysical.I_RES_OTHER_SCALAR:

                                        resultPhysical = new DialogGridTreeResult(physical.PhysicalName);
                                        resultPhysical.PhysicalName = physical.PhysicalName;

                                        otherResultIndex = otherResultIndex + 1;

                                        resultPhysical.IdPhysical = ((int)physical.Physical + otherResultIndex);

                                        if (physical.Physical == EPhysical.I_RES_OTHER_BAR)
                                        {
                                            otherBarIndex = otherBarIndex + 1;
                                            resultPhysical.IdMeasure = (int)measure.Measure + otherBarIndex;
                                        }
                                        else if (physical.Physical == EPhysical.I_RES_OTHER_SURF)
                                        {
                                            otherSurfaceIndex = otherSurfaceIndex + 1;
                                            resultPhysical.IdMeasure = (int)measure.Measure + otherSurfaceIndex;
                                        }
                                        else if (physical.Physical == EPhysical.I_RES_OTHER_NODE)
                                        {
                                            otherNodeIndex = otherNodeIndex + 1;
                                            resultPhysical.IdMeasure = (int)measure.Measure + otherNodeIndex;
                                        }
                                        else
                                        {
                                            otherScalarIndex = otherScalarIndex + 1;
                                            resultPhysical.IdMeasure = (int)measure.Measure + otherScalarIndex;

                                        }
                                        break;

                                    default:
                                        resultPhysical = new DialogGridTreeResult(GetFriendlyName(physical.Physical.ToString()));
                                        resultPhysical.IdPhysical = (int)physical.Physical;
                                        resultPhysical.IdMeasure = (int)measure.Measure;

                                        break;
                                }

                                resultPhysical.IsPhysical = true;
                                resultPhysical.ScaleFactor = treeGroup.Group == EGroup.I_VG_RESULT_SURFACE ? -1 : 1;
                                resultPhysical.IdVisualization = (int)GetVisualization(resultPhysical.IdPhysical);

                                if (resultPhysical.IdMeasure < 4000)
                                {
                                    resultPhysical.Style = GetStyle(resultPhysical.IdVisualization, resultPhysical.IdMeasure, toCheck: false);
                                }
                                else if (resultPhysical.IdMeasure >= 4000 && resultPhysical.IdMeasure < 5000)
                                {
                                    resultPhysical.Style = GetStyle(resultPhysical.IdVisualization, 4000, toCheck: false);
                                }
                                else if (resultPhysical.IdMeasure >= 5000 && resultPhysical.IdMeasure < 6000)
                                {
                                    resultPhysical.Style = GetStyle(resultPhysical.IdVisualization, 5000, toCheck: false);
                                }
                                else if (resultPhysical.IdMeasure >= 6000 && resultPhysical.IdMeasure < 7000)
                                {
                                    resultPhysical.Style = GetStyle(resultPhysical.IdVisualization, 6000, toCheck: false);
                                }
                                else
                                {
                                    resultPhysical.Style = GetStyle(resultPhysical.IdVisualization, 7000, toCheck: false);
                                }

                                result.Children.Add(resultPhysical);

                            }

                            data.Children.Add(result);
                        }

                        break;
                }

                dataView.Result.Add(data);
            }

            return true;
        }
    }
}

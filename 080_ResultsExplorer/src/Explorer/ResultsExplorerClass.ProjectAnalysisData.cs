/*
 * Builds and maintains the per-project catalog of analyses that the results dialog shows, and
 * starts visualization of the checked results. Analyses are read from Revit results access as two
 * sources, package descriptors and local results packages, and grouped into a map from model name
 * to a map of package GUID to analysis name, plus a map from GUID to analysis parameters. A view
 * state is then derived by choosing a model, an analysis and its first load case, with the
 * analysis header taken from a cache or loaded through RemoteResultsAccess. The add, modify and
 * remove handlers patch the cached project data and refresh the dialog's combo boxes with event
 * handling switched off, and some paths rebuild the view from the document. Visualizer_Apply
 * either clears the visualization or hands Visualizer_CheckAndRun to an external event.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI.Selection;

using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;
using ResultsExplorer.Forms;
using ResultsExplorer.Sdx;
using ResultsExplorer.Wpf;

using AVF = ResultsExplorer.Avf;
using Resource = ResultsExplorer.Resources.Resources;

namespace ResultsExplorer.Explorer
{
public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable
  {
    /// <summary>
    /// Get All Models and Analysies comming from a Results Manager context and 
    /// saves into a instance variable.
    /// </summary>
    protected void VoidProject_SetNitrogenAnalysisData()
    {
      // Clearing first keeps only this document's results; otherwise entries from an earlier call
      // would remain and the Add calls below could hit keys that are already there.
      DataAnalysisExtEvent.Clear();

      // Descriptors and packages come from this one access object; descriptors are grouped first,
      // so a model found in both sources shares one inner dictionary.
      ResultsAccess ra = ResultsAccess.CreateResultsAccess(RevitDocument);

      foreach (ResultsPackageDescriptor srd in ra.ResultsDescriptors)
      {
        // The first package of a model creates its inner GUID-to-name map, and later ones are
        // appended to it. For example, descriptors (M1, g1, "Static") and (M1, g2, "Modal") give
        // M1 -> {g1: "Static", g2: "Modal"}. Dictionary.Add throws ArgumentException if the same
        // GUID comes twice under one model.
        if (!DataAnalysisExtEvent.Keys.Contains(srd.ModelName))
        {
          Dictionary<Guid, string> analysis = new Dictionary<Guid, string>();
          analysis.Add(srd.PackageGuid, srd.AnalysisName);

          DataAnalysisExtEvent.Add(srd.ModelName, analysis);
        }
        else
        {
          DataAnalysisExtEvent[srd.ModelName].Add(srd.PackageGuid, srd.AnalysisName);
        }
      }

      // Local results packages are merged into the same map, keyed by their GUID property instead
      // of PackageGuid.
      foreach (ResultsPackage rp in ra.ResultsPackages)
      {
        if (!DataAnalysisExtEvent.Keys.Contains(rp.ModelName))
        {
          Dictionary<Guid, string> analysis = new Dictionary<Guid, string>();
          analysis.Add(rp.GUID, rp.AnalysisName);

          DataAnalysisExtEvent.Add(rp.ModelName, analysis);
        }
        else
        {
          DataAnalysisExtEvent[rp.ModelName].Add(rp.GUID, rp.AnalysisName);
        }
      }

      // This map is keyed by GUID alone, across all models, so one GUID present as both a
      // descriptor and a package would make Add throw.
      DataAnalysisParametersExtEvent.Clear();
      foreach (ResultsPackageDescriptor srd in ra.ResultsDescriptors)
      {
        Dialog.DialogDataProject.AnalysisParameters ap = new Dialog.DialogDataProject.AnalysisParameters
        {
          AnalysisInfo = srd.AnalysisInfo
        };

        DataAnalysisParametersExtEvent.Add(srd.PackageGuid, ap);
      }

      foreach (ResultsPackage rp in ra.ResultsPackages)
      {
        Dialog.DialogDataProject.AnalysisParameters ap = new Dialog.DialogDataProject.AnalysisParameters
        {
          AnalysisInfo = rp.AnalysisInfo
        };

        DataAnalysisParametersExtEvent.Add(rp.GUID, ap);
      }
    }

    /// <summary>
    /// Copies the maps filled by VoidProject_SetNitrogenAnalysisData into the dialog data, so it
    /// must run after that method. Each inner dictionary and each AnalysisParameters is a new
    /// instance, so later edits to data leave the fields untouched, while the AnalysisInfo value
    /// itself is only assigned. Returns true in every case.
    /// </summary>
    protected bool Project_GetNitrogenAnalysisDataNEW(DialogDataProject data)
    {
      data.DataAnalysis = new Dictionary<string, Dictionary<Guid, string>>();
      // ToList takes a snapshot of the keys before the loop reads the source dictionary.
      foreach (string modelKey in DataAnalysisExtEvent.Keys.ToList())
      {
        Dictionary<Guid, string> analysis = DataAnalysisExtEvent[modelKey];
        Dictionary<Guid, string> analysisNew = new Dictionary<Guid, string>();
        foreach (Guid guidKey in analysis.Keys.ToList())
        {
          analysisNew.Add(guidKey, analysis[guidKey]);
        }

        data.DataAnalysis.Add(modelKey, analysisNew);
      }

      data.DataAnalysisParameters = new Dictionary<Guid, DialogDataProject.AnalysisParameters>();
      DialogDataProject.AnalysisParameters ap = new DialogDataProject.AnalysisParameters();
      foreach (Guid guidKey in DataAnalysisParametersExtEvent.Keys.ToList())
      {
        ap = DataAnalysisParametersExtEvent[guidKey];
        DialogDataProject.AnalysisParameters newAp = new DialogDataProject.AnalysisParameters();
        newAp.AnalysisInfo = ap.AnalysisInfo;

        data.DataAnalysisParameters.Add(guidKey, newAp);
      }


      return true;
    }

    /// <summary>
    /// Builds the same model/analysis and parameter maps directly into data from a fresh
    /// ResultsAccess. Descriptors and packages are sorted with the custom comparers first, so the
    /// entries are added in sorted order. Returns true in every case.
    /// </summary>
    protected bool Project_GetNitrogenAnalysisData(DialogDataProject data, DelegateToGetBool isCancelled)
    {
      ResultsAccess ra = ResultsAccess.CreateResultsAccess(RevitDocument);
      data.DataAnalysis = new Dictionary<string, Dictionary<Guid, string>>();

      // The order of adding decides which analysis comes first under each model, and
      // Project_GetDialogDataView takes ElementAt(0) as the default analysis.
      List<ResultsPackageDescriptor> srds = ra.ResultsDescriptors.ToList();
      CustomResultsPackageDescriptorComparer customRPDComparer = new CustomResultsPackageDescriptorComparer();
      srds.Sort(customRPDComparer);

      foreach (ResultsPackageDescriptor srd in srds)
      {
        if (!data.DataAnalysis.Keys.Contains(srd.ModelName))
        {
          Dictionary<Guid, string> analysis = new Dictionary<Guid, string>();
          analysis.Add(srd.PackageGuid, srd.AnalysisName);

          data.DataAnalysis.Add(srd.ModelName, analysis);
        }
        else
        {
          data.DataAnalysis[srd.ModelName].Add(srd.PackageGuid, srd.AnalysisName);
        }
      }

      List<ResultsPackage> rps = ra.ResultsPackages.ToList();
      CustomResultsPackageComparer customRPComparer = new CustomResultsPackageComparer();
      rps.Sort(customRPComparer);

      foreach (ResultsPackage rp in rps)
      {
        if (!data.DataAnalysis.Keys.Contains(rp.ModelName))
        {
          Dictionary<Guid, string> analysis = new Dictionary<Guid, string>();
          analysis.Add(rp.GUID, rp.AnalysisName);

          data.DataAnalysis.Add(rp.ModelName, analysis);
        }
        else
        {
          data.DataAnalysis[rp.ModelName].Add(rp.GUID, rp.AnalysisName);
        }
      }

      data.DataAnalysisParameters = new Dictionary<Guid, DialogDataProject.AnalysisParameters>();
      // The sorted lists are reused, so parameters are added in the same order as the analyses.
      foreach (ResultsPackageDescriptor srd in srds)
      {
        DialogDataProject.AnalysisParameters ap = new DialogDataProject.AnalysisParameters
        {
          AnalysisInfo = srd.AnalysisInfo
        };

        data.DataAnalysisParameters.Add(srd.PackageGuid, ap);
      }

      foreach (ResultsPackage rp in rps)
      {
        DialogDataProject.AnalysisParameters ap = new DialogDataProject.AnalysisParameters
        {
          AnalysisInfo = rp.AnalysisInfo
        };

        data.DataAnalysisParameters.Add(rp.GUID, ap);
      }
      return true;
    }
    
    /// <summary>
    /// With no GUID handed over from the results manager, it calls the full overload with an empty
    /// model and analysis so that defaults are picked; otherwise it resolves the model name for
    /// that GUID first.
    /// </summary>
    public virtual bool Project_GetDialogDataView(DialogDataProject dataProject, out DialogDataView dataView)
    {
      if (GuidExtensions.IsNullOrEmpty(GuidFromResultsManger))
      {
        return Project_GetDialogDataView(dataProject, string.Empty, System.Guid.Empty, null, string.Empty, null, 0, null, out dataView);
      }

      // The GUID is looked up as a local package first, and the package's model name wins; the
      // descriptor is used only when no package exists. If neither is found, modelId stays empty,
      // and the full overload then takes the first model and resets the analysis id to empty.
      RemoteResultsAccess ra = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
      ResultsPackage rp = ra.GetResultsPackage(GuidFromResultsManger);
      ResultsPackageDescriptor rpd = ra.GetResultsPackageDescriptor(GuidFromResultsManger);

      string modelId = string.Empty;
      if (rp == null)
      {
        if (rpd != null)
        {
          modelId = rpd.ModelName;
        }
      }
      else
      {
        modelId = rp.ModelName;
      }

      return Project_GetDialogDataView(dataProject, modelId, GuidFromResultsManger, null, string.Empty, null, 0, null, out dataView);
    }

    /// <summary>
    /// Builds a DialogDataView for a model and analysis, filling missing ids with defaults, then
    /// restores a previous load case, the accordion state and the filter when they are given.
    /// </summary>
    public virtual bool Project_GetDialogDataView(DialogDataProject dataProject, string idModel, Guid idAnalysis, ElementId idLoadCase, string nameLoadCase, List<string> expandedAccordions, int filter, IList<Reference> filterSele, out DialogDataView dataView)
    {
      dataView = null;

      if (DialogDataProject.IsNullOrEmpty(dataProject))
      {
        return false;
      }

      // An empty model id selects the first model in DataModel and drops the analysis id, since an
      // analysis belongs to one model. Example: idModel "" with DataModel keys {"A", "B"} gives
      // "A", and the check below then takes the first analysis of "A".
      if (string.IsNullOrEmpty(idModel) && dataProject.DataModel.Count > 0)
      {
        idModel = dataProject.DataModel.Keys.ElementAt(0);
        idAnalysis = System.Guid.Empty;
      }

      // The default analysis is the first GUID under the model; if DataAnalysis has no entry for
      // the model, idAnalysis stays empty.
      if (idAnalysis.IsNullOrEmpty() && dataProject.DataAnalysis.ContainsKey(idModel) && dataProject.DataAnalysis[idModel].Count > 0)
      {
        idAnalysis = dataProject.DataAnalysis[idModel].Keys.ElementAt(0);
      }

      if (Project_GetAnalysisData(dataProject, idModel, idAnalysis, out dataView))
      {
        // The earlier load case is restored only if its id still exists for the selected analysis
        // and its name still matches; otherwise the first-case default set by
        // Project_GetAnalysisData stays. The DataLoadCase entry for the selected analysis is
        // filled by Dialog_SetResultsDataLoadCase during Project_GetAnalysisData.
        if (null != idLoadCase && dataProject.DataLoadCase[dataView.SelectedAnalysisId].ContainsKey(idLoadCase) && nameLoadCase.Equals(dataProject.DataLoadCase[dataView.SelectedAnalysisId][idLoadCase]))
        {
          string error;
          if (!Dialog_SetResultsDataPhysical(dataProject, dataView, Project_Header, idLoadCase, out error))
          {
            HandleError(error);
            return false;
          }
          dataView.SelectedLoadCaseId = idLoadCase;
        }

        // A null accordion list becomes an empty list, so users of dataView can iterate it without
        // a null check.
        dataView.expandedAccordions = expandedAccordions != null ? expandedAccordions : new List<string>();
        dataView.FilterRule = filter;
        dataView.FilterSele = filterSele;

        return true;
      }

      return false;
    }

    /// <summary>
    /// Handles a notice that an analysis was added. If the project is not cached, the document's
    /// file verification entry is dropped so it gets rebuilt. Otherwise the cached project is
    /// updated and, when the dialog shows that project, its model and analysis combos are
    /// repopulated.
    /// </summary>
    public virtual void Project_UpdateDialogData_AddAnalysis_Handle(NitrogenId id)
    {
      bool isUpdateVerification = false;	
      try
      {

        DialogDataProject data = DataCache_GetProject(id.Project);
        if (null == data)
        {
          string path = RevitDocument.PathName;
          if (!string.IsNullOrEmpty(path))
          {
            DataCache_RemoveVerification(path);  // remove file verification, since we have a new analysis

            try
            {
              // This flag makes the finally block call Dialog_OnChangedDocumentView; any exception
              // while reading the document leaves it false, so no refresh happens.
              isUpdateVerification = (null != RevitDocument && RevitDocument.PathName.Equals(path));                   
            }
            catch
            {
              isUpdateVerification = false;
            }
          }

        }
        else
        {
          if (Project_UpdateDialogData_UpdateProjectData(data, id.Project, id.Model, id.AnalysisGuid, id.Result))
          {
            DataCache_UpdateProject(id.Project, data);
            
            // Only a visible dialog that is showing this same project is refreshed.
            if (Dialog_IsVisible() && Dialog_DataSet.Project != null && Dialog_DataSet.Project.Id.Equals(id.Project))
            {
              // The dialog is reloaded for the analysis only when the added analysis is the one
              // currently selected, and this happens before the new project data is swapped in.
              if (Dialog_DataSet.View.SelectedAnalysisId == id.AnalysisGuid)
              {
                Dialog_OnChangeAnalysis(id.Model, id.AnalysisGuid);
              }

              // The data set is swapped under syncDialogDataSet, so other code that locks the same
              // object never sees a half-updated set.
              lock (syncDialogDataSet)
              {
                Dialog_DataSet.Project = data;
              }

              // Event handling is switched off while the combos are repopulated, so refilling them
              // fires no selection-change handlers, and it is switched back on afterwards.
              Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, false);
              Dialog_TryToInvoke(Dialog_ResultsForm.UpdateComboModel);
              Dialog_TryToInvoke(Dialog_ResultsForm.UpdateComboAnalysis);
              Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, true);
            }
          }
        }
      }
      finally
      {
        // The finally block runs even when the update above throws, so a pending refresh of the
        // document view still happens.
        if (isUpdateVerification)
        {
          Instance.Dialog_OnChangedDocumentView(RevitDocument, RevitView);
        }
      }
    }

    /// <summary>
    /// Handles a modified analysis. It updates the cached name, reloads the header when the dialog
    /// shows that analysis, and refreshes the analysis combo only if the name changed. id.Model
    /// must be a key of the cached project's DataAnalysis, or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    protected virtual void Project_UpdateDialogData_ModifiedAnalysis_Handle(NitrogenId id)
    {
      DialogDataProject data = DataCache_GetProject(id.Project);
      if (null != data)
      {
        bool isUpdateAnalysis = false;
        if (data.DataAnalysis[id.Model].ContainsKey(id.AnalysisGuid) && data.DataAnalysis[id.Model][id.AnalysisGuid] != id.AnalysisName)
        {
          data.DataAnalysis[id.Model][id.AnalysisGuid] = id.AnalysisName;
          isUpdateAnalysis = true;
        }

        if (Dialog_IsVisible())
        {
          // The header comes from the cache when it is there; otherwise GetSdxHeader builds it and
          // it is cached. If that fails, the method returns silently and the combo is not
          // refreshed.
          if (Dialog_DataSet.View.SelectedAnalysisId.Equals(id.AnalysisGuid))
          {
            if (DataCacheSdxHeader.ContainsKey(id.AnalysisGuid))
            {
              Project_Header = DataCache_GetSdxHeader(id.AnalysisGuid);
            }
            else
            {
              string error;
              SdxHeader header;
              if (!GetSdxHeader(id.AnalysisGuid, out header, out error))
              {
                return;
              }

              Project_Header = header;
              DataCache_UpdateSdxHeader(id.AnalysisGuid, header);
            }
          }

          if (isUpdateAnalysis)
          {
            Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, false);
            Dialog_TryToInvoke(Dialog_ResultsForm.UpdateComboAnalysis);
            Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, true);
          }
        }
      }
    }    

    /// <summary>
    /// Handles removal at three levels, chosen by which ids are set: an empty Model removes the
    /// whole project, an empty AnalysisGuid removes one model, and otherwise one analysis is
    /// removed. Removal cascades upward: the last analysis removes its model, and the last model
    /// removes the project.
    /// </summary>
    protected virtual void Project_UpdateDialogData_RemoveAnalysis_Handle(Document doc, NitrogenId id)
    {
      if ((null == id) || string.IsNullOrEmpty(id.Project))
      {
        return;
      }

      bool isUpdateView = false;
      try
      {
        if (string.IsNullOrEmpty(id.Model))
        {
          // remove project | direct remove project from cache, since we are removing the analysed project
          DataCache_RemoveProject(id.Project);
          DataCache_RemoveVerification(RevitDocument.PathName);  // remove file verification, since we are not persisting anylonger. i.e. project closed
          DataCache_RemoveView(id.Project);
          if (Dialog_IsVisible())
          {
            // A true value makes the finally block rebuild the view when the removed project is
            // the one on display.
            isUpdateView = Dialog_DataSet.Project.Id.Equals(id.Project);
          }
        }
        else
        {
          DialogDataProject data = DataCache_GetProject(id.Project);
          // With no cached project data, only the cached views of that analysis are dropped.
          if (DialogDataProject.IsNullOrEmpty(data))
          {
            // Used when results manager is open without doc opened.
            if (!GuidExtensions.IsNullOrEmpty(id.AnalysisGuid))
            {
              DataCache_RemoveViewByAnalysis(id.Project, id.AnalysisGuid);
            }

            // When no cached views remain, the visible dialog is closed; the finally block still
            // runs, with isUpdateView false.
            if (DataCacheView.Values.Count == 0 && Dialog_IsVisible())
            {
              Dialog_TryToInvoke(Dialog_ResultsForm.Close);
              return;
            }
          }
          else if (GuidExtensions.IsNullOrEmpty(id.AnalysisGuid))
          {
            // remove model

            Project_UpdateDialogData_RemoveModel(data, id.Model);
            // The project stays cached only while it still has models; with none left it is
            // removed and the view is rebuilt.
            if (data.DataModel.Count > 0)
            {
              DataCache_UpdateProject(id.Project, data);

              if (Dialog_IsVisible())
              {
                // If the removed model was the selected one, the whole view is rebuilt in the
                // finally block; otherwise only the model combo is repopulated.
                isUpdateView = Dialog_DataSet.View.SelectedModelId.Equals(id.Model);
                if (!isUpdateView)
                {
                  Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, false);
                  Dialog_TryToInvoke(Dialog_ResultsForm.UpdateComboModel);
                  Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, true);
                }
              }
            }
            else
            {
              DataCache_RemoveProject(id.Project);
              isUpdateView = true;
            }
          }
          else
          {
            // remove analysis

            Project_UpdateDialogData_RemoveAnalysis(data, id.Model, id.AnalysisGuid);
            // Example: model M holds only {g1}. Removing g1 leaves M empty, so M is removed too,
            // and if M was the only model the project is dropped and the dialog closed.
            if (data.DataAnalysis.ContainsKey(id.Model) && data.DataAnalysis[id.Model].Count == 0)
            {
              Project_UpdateDialogData_RemoveModel(data, id.Model);
              if (data.DataModel.Count > 0)
              {
                DataCache_UpdateProject(id.Project, data);

                if (Dialog_IsVisible())
                {
                  isUpdateView = Dialog_DataSet.View.SelectedModelId.Equals(id.Model);
                  if (!isUpdateView)
                  {
                    Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, false);
                    Dialog_TryToInvoke(Dialog_ResultsForm.UpdateComboModel);
                    Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, true);
                  }
                }
              }
              else
              {
                DataCache_RemoveProject(id.Project);
                isUpdateView = true;
                if (Dialog_IsVisible())
                {
                  Dialog_TryToInvoke(Dialog_ResultsForm.Close);
                }
              }
            }
            else
            {
              DataCache_UpdateProject(id.Project, data);

              if (Dialog_IsVisible())
              {
                // The same rule at analysis level: the view is rebuilt only when the removed
                // analysis is the selected one.
                isUpdateView = Dialog_DataSet.View.SelectedAnalysisId.Equals(id.AnalysisGuid);
                if (!isUpdateView)
                {
                  Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, false);
                  Dialog_TryToInvoke(Dialog_ResultsForm.UpdateComboAnalysis);
                  Dialog_TryToInvoke(Dialog_ResultsForm.SetHandleEvents, true);
                }
              }
            }
          }
        }
      }
      finally
      {
        // The view is rebuilt for the document passed in by the notice, not for RevitDocument.
        if (isUpdateView)
        {
          Dialog_OnChangedDocumentView(doc, RevitView);
        }
      }
    }

    /// <summary>
    /// Builds a view for a model and analysis. It makes sure Project_Header belongs to the
    /// analysis, fills load cases and units for that analysis into dataProject, then selects the
    /// first load case and loads its physical data. A failing step is reported through HandleError
    /// and returns false, with dataView already created but incomplete.
    /// </summary>
    protected virtual bool Project_GetAnalysisData(DialogDataProject dataProject, string idModel, Guid idAnalysis, out DialogDataView dataView)
    {
      dataView = null;
      
      if (DialogDataProject.IsNullOrEmpty(dataProject))
      {
        return false;
      }

      dataView = new DialogDataView();
      dataView.SelectedModelId = idModel;
      dataView.SelectedAnalysisId = idAnalysis;

      // ----------------------------------------------------------

      string error;

      NitrogenId id = NitrogenId.GetSelected(dataProject, dataView);
      // The current header is reused only when it belongs to idAnalysis and IsValid holds;
      // otherwise it comes from the cache, or GetSdxHeader builds it and it is cached.
      if (null == Project_Header || (!Project_Header.CurrentPackageName.Equals(idAnalysis) || !Project_Header.IsValid()))
      {
        if (DataCacheSdxHeader.ContainsKey(dataView.SelectedAnalysisId))
        {
          Project_Header = DataCache_GetSdxHeader(dataView.SelectedAnalysisId);
        }
        else
        {
          SdxHeader header;
          if (!GetSdxHeader(idAnalysis, out header, out error))
          {
            HandleError(error);
            return false;
          }

          Project_Header = header;
          DataCache_UpdateSdxHeader(dataView.SelectedAnalysisId, header);
        }
      }

      if (!Dialog_SetResultsDataLoadCase(dataProject, Project_Header, idAnalysis, out error))
      {
        HandleError(error);
        return false;
      }

      // ----------------------------------------------------------

      if (!Dialog_SetResultsDataUnits(dataProject, Project_Header, idAnalysis, out error))
      {
        HandleError(error);
        return false;
      }

      // ----------------------------------------------------------

      ElementId idLoadCase = null;
      // The default load case is the first key for the analysis; if there is none, idLoadCase
      // stays null and is passed on as null.
      if (dataProject.DataLoadCase[idAnalysis].Count > 0)
      {
        idLoadCase = dataProject.DataLoadCase[idAnalysis].Keys.ElementAt(0);
      }

      if (!Dialog_SetResultsDataPhysical(dataProject, dataView, Project_Header, idLoadCase, out error))
      {
        HandleError(error);
        return false;
      }
      dataView.SelectedLoadCaseId = idLoadCase;

      // ----------------------------------------------------------

      return true;
    }

    /// <summary>
    /// Joins the folder of the document's path with fileName: a document at ...\proj\a.rvt and a
    /// fileName of "r.txt" give ...\proj\r.txt.
    /// </summary>
    protected string Project_GetLocalPath(NitrogenId id, string fileName, bool forceDownload = false)
    {
      return string.Format("{0}\\{1}", System.IO.Path.GetDirectoryName(RevitDocument.PathName), fileName);
    }

    /// <summary>
    /// Unlike GetSdxHeader, it installs the header as Project_Header and caches it even when
    /// neither a package nor a descriptor is found; such a header holds only the GUID.
    /// </summary>
    public void SetSdxHeader(Guid guid)
    {
      var sdxh = SdxHeader.Create();
      sdxh.CurrentPackageName = guid;
      RemoteResultsAccess ra = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
      ResultsPackage rp = ra.GetResultsPackage(guid);
      ResultsPackageDescriptor rpd = ra.GetResultsPackageDescriptor(guid);

      if (rp!=null || rpd!=null)
      {
        if (rp != null)
        {
          sdxh.ReadResultsBuilder(rp, RevitDocument);
        }
        else
        {
          sdxh.ReadResultsFromCloud(rpd, RevitDocument);
        }
      }
      
      Project_Header = sdxh;
      DataCache_UpdateSdxHeader(sdxh.CurrentPackageName, sdxh);
    }

    /// <summary>
    /// A local package is preferred over a cloud descriptor. On failure the method still hands back
    /// a created header with the GUID set, together with an error text; on success the error is
    /// empty.
    /// </summary>
    protected bool GetSdxHeader(Guid packageGuid, out SdxHeader header, out string error)
    {
      header = null;

      header = SdxHeader.Create();
      header.CurrentPackageName = packageGuid;

      RemoteResultsAccess ra = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
      ResultsPackage rp = ra.GetResultsPackage(packageGuid);
      ResultsPackageDescriptor rpd = ra.GetResultsPackageDescriptor(packageGuid);

      if (rp == null && rpd == null)
      {
        error = Resource.PARSER_ERROR_CanNotSetReader;
        return false;
      }

      if (rp != null)
      {
        header.ReadResultsBuilder(rp, RevitDocument);
      }
      else
      {
        header.ReadResultsFromCloud(rpd, RevitDocument);
      }

      error = string.Empty;
      return true;
    }

    private List<DialogGridTreeResult> Visualizer_ResultRegular { get; set; }
    private List<DialogGridTreeResult> Visualizer_ResultComplementary { get; set; }
    private Dictionary<int, SdxPhysical> Visualizer_ResultRegularData { get; set; }
    private Dictionary<int, SdxPhysical> Visualizer_ResultComplementaryData { get; set; }
    private Dictionary<long, long> Visualizer_ElementAnalyticalId { get; set; }
    private Dictionary<long, long> Visualizer_SelectedElementAnalyticalId { get; set; }

    private bool Visualizer_UseSelection { get; set; }

    private bool Visualizer_IsShowNoModelMessage { get; set; }
    private bool Visualizer_IsShowNoResultMessage { get; set; }

    /// <summary>
    /// Every early return calls InternalEvent_SignalFinished. The last path only queues
    /// Visualizer_CheckAndRun through externalActionArgs and raises externalEvent.
    /// </summary>
    protected virtual void Visualizer_Apply()
    {
      if (null == Dialog_ResultsForm)
      {
        InternalEvent_SignalFinished();
        return;
      }

      bool isResultSelected = false;
      // The way a selection is detected depends on the mode: the host selection helper in the new
      // explorer, and the checked results of the dialog view otherwise.
      if (DebugModeHelper.IsNewResultsExplorer())
      {
        isResultSelected = HostInteropResultSelectionHelper.SelectedResults.Count > 0;
      }
      else
      {
        isResultSelected = Dialog_DataSet.View.IsAnyResultChecked();
      }

      // With nothing selected, the visualization is cleared. The old mode drops the cached view
      // for this Revit view; the new mode keeps it, clears its checked results and records the
      // first selected load id.
      if (!isResultSelected)
      {
        if (!DebugModeHelper.IsNewResultsExplorer())
        {
          if (null != RevitView)
          {
            DataCache_RemoveView(Dialog_DataSet.Project.Id, RevitView.UniqueId.ToString());
          }
        }
        else
        {
          if (Dialog_DataSet.View != null)
          {
            Dialog_DataSet.View.CheckResultsByIds(new List<int>());
            if (HostInteropResultSelectionHelper.SelectedLoadIds != null && HostInteropResultSelectionHelper.SelectedLoadIds.Count > 0)
            {
              Dialog_DataSet.View.SelectedLoadCaseId = HostInteropResultSelectionHelper.SelectedLoadIds[0];
            }
            // RevitView?. passes a null view key when there is no active view.
            DataCache_UpdateView(Dialog_DataSet.Project.Id, RevitView?.UniqueId.ToString(), Dialog_DataSet.View);
          }
        }

        if (null != externalEvent)
        {
          // externalAction is set before Raise, so the event handler can read which action to run.
          externalAction = EActionExternal.OnClearVisualization;
          externalEvent.Raise();
        }

        InternalEvent_SignalFinished();
        return;
      }

      // Do not allow folder and others.
      NitrogenId id = NitrogenId.GetSelected(Dialog_DataSet.Project, Dialog_DataSet.View);
      // A selection whose project fails Project_IsFromNitrogen is refused, while a null id passes
      // through to the external event.
      if (null != id && !Project_IsFromNitrogen(id.Project))
      {
        HandleError(Resource.Exception_NoProject);

        InternalEvent_SignalFinished();
        return;
      }

      if (null != externalEvent)
      {
        externalAction = EActionExternal.OnExecuteAction;
        externalActionArgs = new ToHandleExternalAction(Visualizer_CheckAndRun);

        externalEvent.Raise();
      }
    }
  }
  
}

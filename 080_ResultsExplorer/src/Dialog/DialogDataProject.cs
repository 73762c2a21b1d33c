/*
 * Holds one results project as the dialog sees it: its id and name, lookup tables keyed by model,
 * analysis Guid and load case, per-analysis parameters, units and styles, and a diagram length
 * limit. A project counts as usable only when it is non-null and both its model table and its
 * analysis table are non-empty.
 */
using Autodesk.Revit.DB;
using ResultsExplorer.Avf;
using ResultsExplorer.Sdx;
using System;
using System.Collections.Generic;

namespace ResultsExplorer.Dialog
{
  public class DialogDataProject
  {
    #region Constructor
    //NONE
    #endregion

    #region Events
    //NONE
    #endregion

    #region Properties
    public string Id { get; set; }
    public string Name { get; set; }

    public Dictionary<string, string> DataModel { get; set; }
    /// <summary>
    /// Maps a model key to its analyses keyed by Guid. NitrogenId.GetSelected reads the first
    /// analysis of a model key taken from DataModel, so each model key used there needs an entry
    /// here with at least one analysis.
    /// </summary>
    public Dictionary<string, Dictionary<Guid, string>> DataAnalysis { get; set; }
    public Dictionary<Guid, Dictionary<ElementId, string>> DataLoadCase { get; set; }
    public Dictionary<Guid, AnalysisParameters> DataAnalysisParameters { get; set; }
    public Dictionary<Guid, Dictionary<ElementId, int>> DataEnvelope { get; set; }
    public Dictionary<Guid, Dictionary<int, List<KeyValuePair<string, double>>>> DataUnits { get; set; }
    public Dictionary<int, List<StyleKey>> VisualisationToDataStyleMap { get; set; }
    public double MaxDiagramLenght { get; set; }
    #endregion

    #region Methods
    public static bool IsNullOrEmpty(DialogDataProject dataProject)
    {
      return (dataProject == null || dataProject.DataModel.IsNullOrEmpty() || dataProject.DataAnalysis.IsNullOrEmpty());
    }

    /// <summary>
    /// Instance form of IsNullOrEmpty, so it can only be called on an existing object.
    /// </summary>
    public bool IsValid()
    {
      return !IsNullOrEmpty(this);
    }
    #endregion

    #region Nested Classes
    public class AnalysisParameters
    {
      #region Constructor
      //NONE
      #endregion

      #region Properties
      public string ProfileName { get; set; }
      public string DeadLoadCaseName { get; set; }

      public string AnalysisInfo { get; set; }
      #endregion
    }
    #endregion
  }
}

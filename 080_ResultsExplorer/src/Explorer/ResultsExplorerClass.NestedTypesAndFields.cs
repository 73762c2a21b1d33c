/*
 * Declares the helper types and shared fields of the results explorer. A download manager creates
 * one-shot downloads, each tied to a result file and a progress callback, and keeps them in a
 * list. NitrogenId records which project, model, analysis and load case are selected, and is built
 * from the dialog's project and view data. A WinForms timer polls a check until it passes and then
 * fires one callback. VisualizationData holds the per-element arrays that the IAvfClientData
 * accessors index into. Static lock objects and the singleton field are shared by all instances.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using ResultsExplorer.Avf;
using ResultsExplorer.Controls;
using ResultsExplorer.Dialog;
using ResultsExplorer.Sdx;
using System;
using System.Text;
using WinForms = System.Windows.Forms;
using System.Linq;
namespace ResultsExplorer.Explorer
{
  public partial class ResultsExplorerClass : AvfClient, WinForms.IWin32Window, IDisposable
  {
    #region Nested Classes
    /// <summary>
    /// Keeps every download it creates in Downloads and links each one back to this manager. When
    /// the caller gives no progress callback, a new one is made with CreateProgressCallback.
    /// </summary>
    protected internal class DownloadCallbackManager : ResultsExplorer.Dialog.DialogProgressCallbackManager
    {
      #region Constructor
      public DownloadCallbackManager()
      {
        Downloads = new List<AsyncDownload>();
      }
      #endregion

      #region Properties
      public List<AsyncDownload> Downloads { get; private set; }
      #endregion

      #region Methods
      internal AsyncDownload CreateAsyncDownload(NitrogenId id, DialogGridTreeFile resultFile, AsyncDownload.OnRunDownloadHandler handler)
      {
        return CreateAsyncDownload(id, resultFile, handler, CreateProgressCallback());
      }
      /// <summary>
      /// The handler is attached before the download is stored, so Execute on the returned object
      /// runs it at once. Nothing here removes or de-duplicates entries, so asking for the same
      /// file twice adds two downloads.
      /// </summary>
      internal AsyncDownload CreateAsyncDownload(NitrogenId id, DialogGridTreeFile resultFile, AsyncDownload.OnRunDownloadHandler handler, DialogProgressCallbackManager.Callback callback)
      {
        AsyncDownload download = new AsyncDownload(id, resultFile, callback);

        download.Manager = this;
        download.OnRunDownload += handler;

        Downloads.Add(download);

        return download;
      }
      #endregion

      #region Nested Classes
      public class AsyncDownload
      {
        #region Constructor
        /// <summary>
        /// Renames the callback after the result file, so both callback and resultFile must be
        /// non-null.
        /// </summary>
        internal AsyncDownload(NitrogenId id, DialogGridTreeFile resultFile, DialogProgressCallbackManager.Callback callback)
        {
          Id = id;
          ResultFile = resultFile;
          Callback = callback;
          Callback.Name = resultFile.FileName;
          IsExecuted = false;
        }
        #endregion

        #region Delegates
        public delegate void OnRunDownloadHandler(AsyncDownload download);
        #endregion

        #region Events
        //NONE
        #endregion

        #region Properties
        public OnRunDownloadHandler OnRunDownload { get; set; }
        public NitrogenId Id { get; set; }
        public DialogGridTreeFile ResultFile { get; set; }
        public DialogProgressCallbackManager.Callback Callback { get; set; }
        public DownloadCallbackManager Manager { get; set; }
        public bool IsExecuted { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Runs the handler at most once. IsExecuted is set even when no handler is attached, so a
        /// handler added after the first Execute never fires.
        /// </summary>
        public virtual void Execute()
        {
          if (!IsExecuted)
          {
            if (OnRunDownload != null)
            {
              OnRunDownload.Invoke(this);
            }
            IsExecuted = true;
          }
        }
        #endregion
      }
      #endregion
    }
    /// <summary>
    /// Adapts a delegate to Revit's external event interface. Execute does nothing while
    /// HandlerMethod is null.
    /// </summary>
    private class ExternalEventHandler : IExternalEventHandler
    {
      #region Fields
      private const string HandlerName = "RESULTS_EXPLORER_EXTERNAL_EVENT_HANDLER";
      #endregion

      #region Constructor
      public ExternalEventHandler(HandlerMethodDelegate methodToExecute)
      {
        HandlerMethod = methodToExecute;
      }
      #endregion

      #region Delegates
      public delegate void HandlerMethodDelegate(UIApplication app);
      #endregion

      #region Events
      //NONE
      #endregion

      #region Properties
      public HandlerMethodDelegate HandlerMethod { get; set; }
      #endregion

      #region Methods
      public void Execute(UIApplication app)
      {
        if (HandlerMethod != null)
        {
          HandlerMethod.Invoke(app);
        }
      }

      public string GetName()
      {
        return HandlerName;
      }
      #endregion
    }
    /// <summary>
    /// Pairs a work delegate with the argument it will receive. Because the parameterless
    /// constructor is private, other code builds instances with both values supplied.
    /// </summary>
    protected class InternalEvent
    {
      #region Constructor
      private InternalEvent() { }

      public InternalEvent(Action<object> doWork, object args)
      {
        DoWork = doWork;
        Args = args;
      }
      #endregion

      #region Events
      //NONE
      #endregion

      #region Properties
      public Action<object> DoWork { get; set; }
      public object Args { get; set; }
      #endregion
    }
    /// <summary>
    /// Identifies a selection from the top down: project, model, analysis, result, load case and
    /// physical measure.
    /// </summary>
    public class NitrogenId
    {
      #region Constructor
      public NitrogenId() { }
      /// <summary>
      /// Copies the source's fields one by one. A null source gives an empty id instead of
      /// throwing.
      /// </summary>
      public NitrogenId(NitrogenId id)
      {
        if (id != null)
        {
          Project = id.Project;
          Model = id.Model;
          AnalysisGuid = id.AnalysisGuid;
          Result = id.Result;
          LoadCase = id.LoadCase;
          Physical = id.Physical;
        }
      }
      #endregion

      #region Events
      //NONE
      #endregion

      #region Properties
      public string Project { get; set; }
      public string Model { get; set; }
      public Guid AnalysisGuid { get; set; }
      public string AnalysisName { get; set; }
      public string Result { get; set; }
      public ElementId LoadCase { get; set; }
      public string Physical { get; set; }
      #endregion

      #region Methods
      /// <summary>
      /// Builds an id from the view's current selection and returns null if either input is null.
      /// Result is set to empty, so IsNullOrEmpty reports true for this id until Result and
      /// AnalysisName are filled in.
      /// </summary>
      public static NitrogenId GetSelected(DialogDataProject dataProject, DialogDataView dataView)
      {
        if (dataProject == null || dataView == null)
        {
          return null;
        }

        NitrogenId id = new NitrogenId();
        id.Project = dataProject.Id;
        if (!dataProject.DataModel.Keys.Contains(dataView.SelectedModelId))
        {
          // Fallback for a stale selection. It writes back into the view, resetting it to the
          // first model and that model's first analysis. For example, with model keys "A" and "B"
          // and a selected "C", the view becomes "A" plus the first Guid of DataAnalysis["A"].
          // ElementAt(0) needs at least one model and one analysis.
          dataView.SelectedModelId = dataProject.DataModel.Keys.ElementAt(0);
          dataView.SelectedAnalysisId = dataProject.DataAnalysis[dataView.SelectedModelId].Keys.ElementAt(0);
        }
        id.Model = dataView.SelectedModelId;
        id.AnalysisGuid = dataView.SelectedAnalysisId;
        id.Result = string.Empty;
        id.LoadCase = dataView.SelectedLoadCaseId;

        return id;
      }

      /// <summary>
      /// Requires Project, Model, AnalysisName and Result to be non-empty. AnalysisGuid, LoadCase
      /// and Physical are not checked.
      /// </summary>
      public static bool IsNullOrEmpty(NitrogenId id)
      {
        if (id == null)
        {
          return true;
        }

        if (string.IsNullOrEmpty(id.Project))
        {
          return true;
        }

        if (string.IsNullOrEmpty(id.Model))
        {
          return true;
        }

        if (string.IsNullOrEmpty(id.AnalysisName))
        {
          return true;
        }

        if (string.IsNullOrEmpty(id.Result))
        {
          return true;
        }

        return false;
      }

      /// <summary>
      /// Writes one line per field: the label left-aligned in ten columns, a space, then the value.
      /// For example, Project "P1" gives "PROJECT    P1", with seven letters, three spaces of
      /// padding and one separator. The analysis line prints AnalysisGuid.
      /// </summary>
      public string ToStringData()
      {
        StringBuilder builder = new StringBuilder();
        string info = "{0, -10} {1}";
        _ = builder.AppendLine(string.Format(info, "PROJECT", Project));
        _ = builder.AppendLine(string.Format(info, "MODEL", Model));
        _ = builder.AppendLine(string.Format(info, "ANALYSIS", AnalysisGuid));
        _ = builder.AppendLine(string.Format(info, "RESULT", Result));
        _ = builder.AppendLine(string.Format(info, "LOAD CASE", LoadCase));
        _ = builder.AppendLine(string.Format(info, "PHYSICAL", Physical));
        return builder.ToString();
      }
      #endregion
    }
    /// <summary>
    /// On each tick it checks whether the wait is over. When CheckMethod is unset or returns true,
    /// the timer stops and then calls CallMethod with CallMethodArgs, so the call fires once per
    /// Start. The locks only guard reading and replacing the delegates and the arguments.
    /// </summary>
    public class SafeTimer : WinForms.Timer
    {
      #region Fields
      private CheckHandler methodToCheck;
      private CallHandler methodToCall;
      private object syncCallMethod = new object();
      private object syncCallMethodArgs = new object();
      private object syncCheckMethod = new object();
      private object methodToCallArgs = new object();
      #endregion

      #region Constructor
      /// <summary>
      /// Sets the interval and hooks the tick handler but does not start the timer, so callers must
      /// call Start.
      /// </summary>
      public SafeTimer(int interval
                      )
      {
        Interval = interval;
        Tick += CheckAndCall;
      }
      #endregion

      #region Delegates
      public delegate bool CheckHandler();

      public delegate void CallHandler(object args);
      #endregion

      #region Events
      //NONE
      #endregion

      #region Properties
      public CheckHandler CheckMethod
      {
        get
        {
          lock (syncCheckMethod)
          {
            return methodToCheck;
          }
        }
        set
        {
          lock (syncCheckMethod)
          {
            methodToCheck = value;
          }
        }
      }
      public CallHandler CallMethod
      {
        get
        {
          lock (syncCallMethod)
          {
            return methodToCall;
          }
        }
        set
        {
          lock (syncCallMethod)
          {
            methodToCall = value;
          }
        }
      }
      public object CallMethodArgs
      {
        get
        {
          lock (syncCallMethodArgs)
          {
            return methodToCallArgs;
          }
        }
        set
        {
          lock (syncCallMethodArgs)
          {
            methodToCallArgs = value;
          }
        }
      }
      #endregion

      #region Methods
      /// <summary>
      /// Works on the sender rather than this, and returns quietly for any sender that is not a
      /// SafeTimer.
      /// </summary>
      private void CheckAndCall(object sender, EventArgs e)
      {
        if (!(sender is SafeTimer timer))
        {
          return;
        }

        if (timer.CheckMethod == null || timer.CheckMethod.Invoke())
        {
          // Stops before calling, so a callback that restarts the timer begins a fresh wait
          // instead of being re-entered by a pending tick.
          timer.Stop();

          if (timer.CallMethod != null)
          {
            timer.CallMethod.Invoke(timer.CallMethodArgs);
          }
        }
      }
      #endregion
    }
    /// <summary>
    /// Compares only the double key, so two pairs at the same distance compare equal whatever their
    /// int values.
    /// </summary>
    private class Visualizer_NodeComparerByDistance : Comparer<KeyValuePair<double, int>>
    {
      #region Methods
      public override int Compare(KeyValuePair<double, int> x, KeyValuePair<double, int> y)
      {
        return x.Key.CompareTo(y.Key);
      }
      #endregion
    }
    /// <summary>
    /// One result set handed to the visualization client. Most members are parallel arrays indexed
    /// by physical-measure index, and the accessors read them with no bounds check. The index must
    /// be below PhysicalMeasureCount, which is the length of PhysicalMeasureIdArr, and each array
    /// must be filled to that length.
    /// </summary>
    private class VisualizationData : IAvfClientData
    {
      #region Constructor
      public VisualizationData(long id)
      {
        Id = id;
      }

      /// <summary>
      /// Chains to the id constructor. Title stays null until SetTitle is called.
      /// </summary>
      public VisualizationData(long id, long modelElementId, int typeIndex, bool isComplementary) : this(id)
      {
        ModelElementId = modelElementId;
        TypeIndex = typeIndex;
        IsComplementary = isComplementary;
      }

      public long ModelElementId { get; private set; }
      public int TypeIndex { get; private set; }
      public bool IsComplementary { get; private set; }
      public string Title { get; private set; }

      /// <summary>Names the data after its element and kind (regular or complementary results).</summary>
      public void SetTitle()
      {
        // For example, Id 42 with IsComplementary true gives "42 complementary", and with false
        // gives "42 regular".
        Title = string.Format("{0} {1}", Id, IsComplementary ? "complementary" : "regular");
      }
      #endregion

      #region Delegates
      // NONE
      #endregion
      #region Events
      // NONE
      #endregion
      #region Properties
      public Autodesk.Revit.DB.XYZ[][] m_MojeNowePunkty;
      public long Id { get; private set; }
      public ElementId IdRevit { get; set; }
      public ElementFilter _FilterRule { get; set; }
      public XYZ[] Lcs { get; set; }
      public int[] PhysicalMeasureIdArr { get; set; }
      public string[] PhysicalMeasureNameArr { get; set; }
      public XYZ[] PointsArr { get; set; }
      public double[][][] PhysicalMeasureValuesArr { get; set; }
      public XYZ[] ValueDeformationArr { get; set; }
      public StyleKey[] PhysicalMeasureStyleNameArr { get; set; }
      public string[] PhysicalMeasureUnitNameArr { get; set; }
      public double[] PhysicalMeasureScaleFactorArr { get; set; }
      public Dictionary<long, KeyValuePair<GeometryObject, Reference>> ElementGeometryReferenceCollection { get; set; }
      /// <summary>
      /// Element id mapped to a list of indices. Any non-empty map switches both geometry lookups
      /// to per-element keys.
      /// </summary>
      public Dictionary<long, List<int>> ElementPointIndicesCollection { get; set; }
      public bool[] IsPhysicalMeasureVectorArr { get; set; }
      public Sdx.SdxData.EDisplaType[] PhysicalMeasureDisplayArr { get; set; }
      public XYZ[] PhysicalMeasureVectorArr { get; set; }
      public double[] PhysicalMeasureAbsoluteMaximumArr { get; set; }
      public List<KeyValuePair<string, double>>[] PhysicalMeasureUnitsArr { get; set; }
      #endregion
      #region Methods
      /// <summary>
      /// Uses the length of the id array as the count of measures, so the other arrays are assumed
      /// to be the same length.
      /// </summary>
      public int PhysicalMeasureCount()
      {
        return PhysicalMeasureIdArr.Count();
      }
      public string PhysicalMeasureId(int index)
      {
        return PhysicalMeasureIdArr[index].ToString();
      }
      public string PhysicalMeasureName(int index)
      {
        return PhysicalMeasureNameArr[index];
      }
      public XYZ[] Points()
      {
        return PointsArr;
      }
      public XYZ[] MojeNowePunkty(int index)
      {
        return m_MojeNowePunkty[index];
      }
      public double[][] PhysicalMeasureValues(int index)
      {
        return PhysicalMeasureValuesArr[index];
      }
      public XYZ[] ValueDeformation()
      {
        return ValueDeformationArr;
      }
      public StyleKey PhysicalMeasureStyleName(int index)
      {
        return PhysicalMeasureStyleNameArr[index];
      }
      public string PhysicalMeasureUnitName(int index)
      {
        return PhysicalMeasureUnitNameArr[index];
      }
      public double PhysicalMeasureScaleFactor(int index)
      {
        return PhysicalMeasureScaleFactorArr[index];
      }
      public Reference ElementReference()
      {
        return ElementReference(0);
      }
      /// <summary>
      /// In multiple-element mode the key is the caller's element id; otherwise it is this data's
      /// own Id, and the argument is ignored. The parameterless overloads pass 0, which matters
      /// only in multiple-element mode. A missing key throws KeyNotFoundException from the
      /// dictionary indexer.
      /// </summary>
      public Reference ElementReference(long idRevit)
      {
        if (IsMultipleElementMode())
        {
          return ElementGeometryReferenceCollection[idRevit].Value;
        }
        else
        {
          return ElementGeometryReferenceCollection[this.Id].Value;
        }
      }
      public GeometryObject ElementGeometry()
      {
        return ElementGeometry(0);
      }
      public GeometryObject ElementGeometry(long idRevit)
      {
        if (IsMultipleElementMode())
        {
          return ElementGeometryReferenceCollection[idRevit].Key;
        }
        else
        {
          return ElementGeometryReferenceCollection[this.Id].Key;
        }
      }
      /// <summary>
      /// The mode is decided by the point-index map, not by the geometry map.
      /// </summary>
      public bool IsMultipleElementMode()
      {
        return !ElementPointIndicesCollection.IsNullOrEmpty();
      }
      /// <summary>
      /// Returns null rather than an empty array when there is no geometry map.
      /// </summary>
      public long[] MultipleElementIds()
      {
        if (ElementGeometryReferenceCollection.IsNullOrEmpty())
        {
          return null;
        }

        return ElementGeometryReferenceCollection.Keys.ToArray();
      }
      /// <summary>
      /// Returns null both for an unknown element and for an empty index list, so callers cannot
      /// tell the two apart. Otherwise it returns a new array built from the stored list.
      /// </summary>
      public int[] MultipleElementPointIndices(long idRevit)
      {
        List<int> indices = null;

        if (ElementPointIndicesCollection.IsNullOrEmpty())
        {
          return null;
        }

        if (ElementPointIndicesCollection.TryGetValue(idRevit, out indices) && !indices.IsNullOrEmpty())
        {
          return indices.ToArray();
        }

        return null;
      }
      public bool IsPhysicalMeasureVector(int index)
      {
        return IsPhysicalMeasureVectorArr[index];
      }
      public XYZ PhysicalMeasureVector(int index)
      {
        return PhysicalMeasureVectorArr[index];
      }
      public Sdx.SdxData.EDisplaType PhysicalMeasureDisplay(int index)
      {
        return PhysicalMeasureDisplayArr[index];
      }
      public double PhysicalMeasureAbsoluteMaximum(int index)
      {
        return PhysicalMeasureAbsoluteMaximumArr[index];
      }
      public List<KeyValuePair<string, double>> PhysicalMeasureUnits(int index)
      {
        return PhysicalMeasureUnitsArr[index];
      }
      public ElementId ElementId()
      {
        return IdRevit;
      }

      public ElementFilter FilterRule()
      {
        return _FilterRule;
      }
      #endregion
    }
    #endregion

    #region Constructor
    //NONE
    #endregion

    #region Delegates
    protected delegate bool DelegateToGetBool();
    protected delegate void DelegateToSetBool(bool value);
    protected delegate void DelegateToSetCursor(WinForms.Cursor cursor);
    protected delegate void DelegateToSetDialogVerificationBreak(int index, string info);
    protected delegate void DelegateToSetDialogVerificationData(VerificationTablePanel.VerificationData data);
    protected delegate void DelegateToSetDialogVerificationPanel(List<string> labels, VerificationTablePanel.VerificationState state);
    protected delegate void DelegateToSetDialogVerificationState(int index, VerificationTablePanel.VerificationState state);
    protected delegate void DelegateToSetDialogVerificationStateAll(VerificationTablePanel.VerificationState state);
    protected delegate void DelegateToSetDialogVerificationText(List<string> text);
    protected delegate void DelegateToSetElementId(ElementId id);
    protected delegate void DelegateToSetGuid(Guid guid);
    protected delegate void DelegateToSetText(string text);
    private delegate bool ToHandleExternalAction(UIApplication app);
    private delegate double Visualizer_GetEnvelopedValueHandler(double a, double b);
    #endregion

    #region Events
    //NONE
    #endregion

    #region Helper Methods
    private bool IsSelectedLoadCase(SdxLoadCase lc)
    {
      // Compares the load case Id with the selected one in the view, so Dialog_DataSet and its
      // View must be set before this is called.
      return lc.Id == Dialog_DataSet.View.SelectedLoadCaseId;
    }
    #endregion

    #region Fields
    #region Fields - Common
    /// <summary>
    /// One lock object per cache area, so each area can be locked without blocking the others.
    /// Being static, each lock is shared by every instance of the class.
    /// </summary>
    private static object syncDataCacheProject = new object();
    private static object syncDataCacheSdxHeader = new object();
    private static object syncDataCacheView = new object();
    private static object syncDataCacheVerification = new object();
    private static ResultsExplorerClass objInstance = null;
    private static object syncInstance = new object();
    private static readonly object syncStaticEvent = new object();
    #endregion

    #region Fields - Enums
    #endregion
    #endregion

    #region Properties
    //NONE
    #endregion

    #region Overrides
    // NONE
    #endregion
  }
}

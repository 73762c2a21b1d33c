/*
 * Runs work inside Revit's API context. A caller stores a delegate and raises an external event,
 * and Revit later calls Execute with the UI application. Execute updates the explorer singleton's
 * current document and then runs the delegate. Two comparers sort results package descriptors and
 * packages by creation time, newest first.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace ResultsExplorer.Explorer
{
  /// <summary>
  /// Sorts by creation time, newest first: an earlier x returns 1, so it goes after y.
  /// </summary>
  internal class CustomResultsPackageDescriptorComparer : IComparer<ResultsPackageDescriptor>
  {
    public int Compare(ResultsPackageDescriptor x, ResultsPackageDescriptor y)
    {
      if (x.CreationTime.DateTime < y.CreationTime.DateTime)
      {
        return 1;
      }
      else if (x.CreationTime.DateTime == y.CreationTime.DateTime)
      {
        return 0;
      }
      else if (x.CreationTime.DateTime > y.CreationTime.DateTime)
      {
        return -1;
      }
      else
      {
        return 0;
      }
    }
  }

  /// <summary>
  /// Newest first. At equal times packages of the same type compare equal. In practice this places
  /// multiple-element packages ahead.
  /// </summary>
  internal class CustomResultsPackageComparer : IComparer<ResultsPackage>
  {
    public int Compare(ResultsPackage x, ResultsPackage y)
    {
      if (x.CreationTime.DateTime < y.CreationTime.DateTime)
      {
        return 1;
      }
      else if (x.CreationTime.DateTime == y.CreationTime.DateTime)
      {
        bool xMultiple = x.ResultsPackageType == ResultsPackageTypes.ResultsForMultipleElements;
        bool yMultiple = y.ResultsPackageType == ResultsPackageTypes.ResultsForMultipleElements;
        if (xMultiple == yMultiple)
        {
          return 0;
        }

        return xMultiple ? -1 : +1;
      }
      else if (x.CreationTime.DateTime > y.CreationTime.DateTime)
      {
        return -1;
      }
      else
      {
        return 0;
      }
    }
  }

  public class ResultsBuilderExternalEvent : DispatcherObject, IExternalEventHandler
  {
    private ExternalEvent m_ExternalEvent = null;
    private const string name = "RESULTS_EXPLORER_USE_RESULTS_BUILDER_EXTERNAL_EVENT";

    public ResultsBuilderExternalEvent()
    {
      // The handler registers itself, so each Raise later leads Revit back to
      // Execute(UIApplication) on this same object.
      m_ExternalEvent = ExternalEvent.Create(this);
    }

    public Action Action { get; set; } = null;

    public void Wait()
    {
    }

    /// <summary>
    /// True while a raised request has not yet been handled by Revit.
    /// </summary>
    public bool IsWait()
    {
      return m_ExternalEvent.IsPending ? true : false;
    }

    /// <summary>
    /// When no document is open it returns early, so the stored action is not run and the document
    /// context is not updated.
    /// </summary>
    public void Execute(UIApplication app)
    {
      if (app.ActiveUIDocument == null)
      {
        return;
      }
      ResultsExplorerClass.Instance.RevitDocument = app.ActiveUIDocument.Document; // Updating Document Context.
      Action.Invoke();
      return;
    }

    /// <summary>
    /// Only one action is held. Calling this again before Revit handles the pending request
    /// replaces the stored action, so only the latest one runs.
    /// </summary>
    public void Execute(Action action)
    {
      Action = action;
      m_ExternalEvent.Raise();
    }

    public string GetName()
    {
      return name;
    }
  }
}

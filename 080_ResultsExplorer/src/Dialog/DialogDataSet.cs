/*
 * Pairs a project with its view state and treats the pair as empty when either half is null or
 * empty, so callers can check both with one call.
 */
using Autodesk.Revit.DB;
using ResultsExplorer.Avf;
using ResultsExplorer.Sdx;

namespace ResultsExplorer.Dialog
{
  public class DialogDataSet
  {
    public DialogDataProject Project { get; set; }
    public DialogDataView View { get; set; }

    public static bool IsNullOrEmpty(DialogDataSet dataSet)
    {
      return (dataSet == null || IsNullOrEmpty(dataSet.Project, dataSet.View));
    }

    public static bool IsNullOrEmpty(DialogDataProject dataProject, DialogDataView dataView)
    {
      return (DialogDataProject.IsNullOrEmpty(dataProject) || DialogDataView.IsNullOrEmpty(dataView));
    }
  }
}

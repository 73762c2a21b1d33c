/*
 * Callbacks for long work: a start with a size, completion per item, percent updates and abort.
 */
namespace ResultsExplorer;

using Autodesk.Revit.DB;

public interface IProgress
{
    void OnStart(int size);
    void OnComplete(System.Guid idPackageName, ElementId idRevit, int j, string phyName);
    void OnUpdate(int percent);

    void OnAbort();
}

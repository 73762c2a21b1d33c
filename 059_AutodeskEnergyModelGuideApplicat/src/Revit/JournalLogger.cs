/*
 * Writes messages into the Revit journal as comments, each wrapped in a fixed tag, through a
 * static UI application handle shared by all instances.
 */
using Autodesk.Revit.UI;

namespace Autodesk.EnergyModelGuide.Application.Revit;

public class JournalLogger
{
    /// <summary>
    /// Must be assigned before Info or Exception is called; while it is null, both methods throw.
    /// </summary>
    public static UIControlledApplication UIApp { get; set; }

    private string preTagInfo = "[EnergyModelGuide]: {0}";

    /// <summary>
    /// Write information
    /// </summary>
    /// <param name="infoMessage"></param>
    public void Info(string infoMessage)
    {
        UIApp.ControlledApplication.WriteJournalComment(string.Format(preTagInfo, infoMessage), true);
    }

    /// <summary>
    /// Write exception
    /// </summary>
    /// <param name="exceptionMessage"></param>
    public void Exception(string exceptionMessage)
    {
        UIApp.ControlledApplication.WriteJournalComment(string.Format(preTagInfo, exceptionMessage), true);
    }
}

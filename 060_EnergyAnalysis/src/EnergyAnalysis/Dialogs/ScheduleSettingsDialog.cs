/*
 * Builds a window listing the active document's energy settings parameters whose names contain
 * "Schedule", each as "name: value" text. The list is filled once in the constructor and stays
 * empty when no document is given.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;

namespace EnergyAnalysis.Dialogs
{
    /// <summary>
    /// Shows the operating schedule the active document's energy settings use, for the operating
    /// schedules command.
    /// </summary>
    public class ScheduleSettingsDialog : Window
    {
        public ScheduleSettingsDialog(Document doc)
        {
            Title = Properties.Resources.StringDayScheduleSettings;
            var list = new ListBox();
            if (doc != null)
            {
                EnergyDataSettings settings = EnergyDataSettings.GetEnergyDataSettings(doc);
                // The name match is case-sensitive, so a parameter named with lowercase "schedule"
                // is left out; ToList fixes the items at construction.
                list.ItemsSource = settings.Parameters.Cast<Parameter>().Where(p => p.Definition.Name.Contains("Schedule"))
                    .Select(p => $"{p.Definition.Name}: {p.AsValueString()}").ToList();
            }
            Content = list;
        }
    }
}

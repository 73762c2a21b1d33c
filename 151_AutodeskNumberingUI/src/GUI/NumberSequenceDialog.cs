/*
 * Builds a window that lists how many elements fall into each partition of one numbering schema.
 * Every non-type element of the document becomes a Reference, and the schema's numbering info for
 * those references is filtered to this schema and grouped by partition name. Each group becomes
 * one row holding its count.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using NumberingUI.Properties;

namespace Autodesk.NumberingUI.GUI
{
    /// <summary>
    /// Lists the numbering sequences (one per partition) of a numbering template with the number of
    /// elements in each.
    /// </summary>
    public class NumberSequenceDialog : ChildWindow, IDialog
    {
        public bool ShouldBeRestarted { get; set; }

        public bool NeedsTransaction { get; set; }

        public ObservableCollection<NumberingSequence> Sequences { get; } = new ObservableCollection<NumberingSequence>();

        internal NumberSequenceDialog(IntPtr mainWindowHandle, UIApplication uiApplication, Document document, NumberingSchema schema, bool fromPartitionDialog)
        {
            SetParent(mainWindowHandle);
            // With no schema the title falls back to a resource string and the list stays empty.
            Title = schema?.Name ?? Resource1.PartitionMPP_Title;
            if (schema != null)
            {
                var references = new FilteredElementCollector(document).WhereElementIsNotElementType().Select(e => new Reference(e)).ToList();
                foreach (var group in NumberingSchema.GetNumberingInfoForReferences(document, references)
                    .Where(i => i.NumberingSchemaId == schema.Id).GroupBy(i => i.PartitionName))
                {
                    Sequences.Add(new NumberingSequence(group.Key, false) { Count = group.Count() });
                }
            }

            var ok = new Button { Content = "OK", IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => DialogResult = true;
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            // The grid is read-only only when the dialog is opened from the partition dialog;
            // otherwise its rows can be edited in place.
            panel.Children.Add(new DataGrid { ItemsSource = Sequences, IsReadOnly = fromPartitionDialog });
            Content = panel;
        }
    }
}

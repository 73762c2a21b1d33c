using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using PropertyTesting;

namespace EnergyAnalysis.PropertyTests
{
    /// <summary>
    /// Diagnostic: runs the energy model's and the gbXML export's properties on the document and
    /// lists each property with the number of violations it found.
    /// </summary>
    public class ShrinkerDialog : Window
    {
        public ShrinkerDialog(Document doc)
        {
            Title = "EAM";
            var list = new ListBox();
            var run = new Button { Content = "Run" };
            run.Click += (s, e) => list.ItemsSource = Check(doc);
            var panel = new DockPanel();
            DockPanel.SetDock(run, Dock.Bottom);
            panel.Children.Add(run);
            panel.Children.Add(list);
            Content = panel;
        }

        /// <summary>One line per property: how many violations it found, and why it matters.</summary>
        public static List<string> Check(Document doc) =>
            EamProps.EAMProperties.Cast<IProperty>().Concat(GbxmlProps.GbxmlProperties)
                .Select(p => $"{p.Run(doc).Count()}: {p.Why}").ToList();
    }
}

/*
 * Modal group picker bound to the view model it is given. OK sets DialogResult to true, so the
 * caller's ShowDialog returns true.
 */
using System.Windows;
using Autodesk.UI.Windows;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace DatasmithRevitExporter.Private
{
	public partial class DatasmithRevitSettingsAddGroupsDialogWpf : ChildWindow
	{
		public DatasmithRevitSettingsAddGroupsDialogWpf(DatasmithRevitSettingsAddGroupsViewModel vm)
		{
			InitializeComponent();
			DataContext = vm;
		}

		void OK_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}
	}
}

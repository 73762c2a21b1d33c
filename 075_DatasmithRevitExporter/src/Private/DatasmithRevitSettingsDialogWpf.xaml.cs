/*
 * Settings dialog parented to the Revit main window and bound to a settings view model, with
 * button clicks routed to that model. Add Groups opens the picker seeded with the current group
 * ids and adds the groups left selected there.
 */
using System.Windows;
using Autodesk.UI.Windows;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DatasmithRevitExporter.Private
{
	public partial class DatasmithRevitSettingsDialogWpf : ChildWindow
	{
		public DatasmithRevitSettingsDialogWpf(Autodesk.Revit.UI.UIApplication app, DatasmithRevitSettingsViewModel vm)
		{
			SetParent(app.MainWindowHandle);
			InitializeComponent();
			DataContext = m_dataContext = vm;
		}

		void AddGroups_Click(object sender, RoutedEventArgs e)
		{
			var vm = new DatasmithRevitSettingsAddGroupsViewModel(
				m_dataContext.Groups.Select(g => g.TypeId)
			);
			var dlg = new DatasmithRevitSettingsAddGroupsDialogWpf(vm);
			// ShowDialog returns a nullable bool, and null is treated like cancel, so no groups
			// are added.
			if (dlg.ShowDialog() ?? false)
			{
				m_dataContext.AddGroups(
					vm.Groups.Where(g => g.IsSelected).Select(g => g.TypeId));
			}
		}

		void RemoveGroups_Click(object sender, RoutedEventArgs e)
		{
			m_dataContext.RemoveSelectedGroups();
		}

		void OK_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		DatasmithRevitSettingsViewModel m_dataContext;
	}
}

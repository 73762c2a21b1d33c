/*
 * Builds the picker's list of every built-in parameter group, each with its display label, sorted
 * by label. A group is pre-selected when its type id is among the ids passed in.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Autodesk.UI.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace DatasmithRevitExporter.Private
{
	public class DatasmithRevitSettingsAddGroupsViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		void RaisePropertyChanged([CallerMemberName] String property = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
		}

		public DatasmithRevitSettingsAddGroupsViewModel(IEnumerable<string> selectedIds)
		{
			// A null id list leaves every group unselected, because the null-conditional Contains
			// yields null and falls back to false.
			m_groups = ParameterUtils
				.GetAllBuiltInGroups()
				.Select((ForgeTypeId id) => new Group()
				{
					TypeId = id.TypeId,
					Name = LabelUtils.GetLabelForGroup(id),
					IsSelected = selectedIds?.Contains(id.TypeId) ?? false,
				})
				.ToList();

			m_groups.Sort((Group a, Group b) => a.Name.CompareTo(b.Name));
		}

		List<Group> m_groups;

		public List<Group> Groups
		{
			get => m_groups;
			set
			{
				m_groups = value;
				RaisePropertyChanged(nameof(Groups));
			}
		}

		public class Group
		{
			public String Name { get; set; }
			public String TypeId { get; set; }
			public Boolean IsSelected { get; set; }
		}
	}
}

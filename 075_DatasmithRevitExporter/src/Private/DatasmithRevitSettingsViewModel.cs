/*
 * Holds the editable export settings for the settings dialog. It copies the insertion point,
 * tessellation level and metadata group filter out of a settings object and exposes them as
 * change-notifying properties. Commit writes them back. Groups are kept as labeled records sorted
 * by label: adding rebuilds the whole list from type ids, and removing keeps only the records not
 * flagged selected.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DatasmithRevitExporter.Private
{
	public class DatasmithRevitSettingsViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		void RaisePropertyChanged([CallerMemberName] String property = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
		}

		public DatasmithRevitSettingsViewModel(FSettings settings)
		{
			// With null settings, the tessellation level keeps its default of 8, the insertion
			// point stays 0 and Groups stays null.
			if (settings == null)
			{
				return;
			}

			// The insertion point enum is held here as an integer and cast back to the enum in
			// Commit.
			m_insertionPoint = (Int32)(settings.InsertionPoint);
			m_levelOfTessellation = settings.LevelOfTesselation;
			SetGroups(settings.MetadataParamGroupsFilter);
		}

		public void Commit(FSettings settings)
		{
			if (settings == null)
			{
				return;
			}

			settings.InsertionPoint = (FSettings.EInsertionPoint)InsertionPoint;
			settings.LevelOfTesselation = LevelOfTessellation;
			settings.MetadataParamGroupsFilter = Groups.Select(g => g.TypeId).ToList();
		}

		Int32 m_insertionPoint;

		public Int32 InsertionPoint
		{
			get => m_insertionPoint;
			set
			{
				if (m_insertionPoint == value)
				{
					return;
				}

				m_insertionPoint = value;
				RaisePropertyChanged();
			}
		}

		public const Int32 LevelOfTessellationMin = 1;

		public const Int32 LevelOfTessellationMax = 15;

		/// <summary>
		/// Range takes a start and a count, so start 1 and count 15 yield 1 through 15. This ends
		/// at the max only because the min is 1.
		/// </summary>
		public static List<Int32> LevelOfTessellationValues { get; } =
			Enumerable.Range(LevelOfTessellationMin, LevelOfTessellationMax).ToList();

		Int32 m_levelOfTessellation = 8;

		public Int32 LevelOfTessellation
		{
			get => m_levelOfTessellation;
			set
			{
				if (m_levelOfTessellation == value)
				{
					return;
				}

				m_levelOfTessellation = value;
				RaisePropertyChanged();
			}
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

		public void RemoveSelectedGroups()
		{
			Groups = Groups.Where(g => !g.IsSelected).ToList();
		}

		/// <summary>
		/// Ids already present are dropped by the hash set. The list is rebuilt, relabeled and
		/// re-sorted only when at least one new id arrived, and the rebuild resets every selection
		/// flag to false.
		/// </summary>
		public void AddGroups(IEnumerable<string> groupIdsToAdd)
		{
			var groupIds = Groups.Select(g => g.TypeId).ToHashSet();

			var changed = false;
			foreach (var id in groupIdsToAdd)
			{
				if (groupIds.Add(id))
				{
					changed = true;
				}
			}

			if(changed)
			{
				SetGroups(groupIds);
			}
		}

		public class Group
		{
			public String Name { get; set; }
			public String TypeId { get; set; }
			public Boolean IsSelected { get; set; }
		}

		public void SetGroups(IEnumerable<String> typeIds)
		{
			var groups = typeIds
				.Select((id) => new Group()
				{
					TypeId = id,
					Name = LabelUtils.GetLabelForGroup(new ForgeTypeId(id)),
				})
				.ToList();

			groups.Sort((Group a, Group b) => a.Name.CompareTo(b.Name));

			Groups = groups;
		}
	}
}

/*
 * Holds user preferences in memory for the issues add-in. Global settings (pushpin visibility,
 * view settings) are shared by all models, while issue filters and associated models are kept per
 * model, keyed by ActiveModelId. Nothing in this class reads or writes storage: all data lives in
 * the PersistentUserData instance created with the persister. Per-model properties have no effect
 * until ActiveModelId is set.
 */
using System.Collections.Generic;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.Persistence;

public sealed class UserDataPersister : IUserDataPersister
{
    public string ActiveModelId { get; set; }
    public string ActiveProjectId { get; set; }
    public ModelType ActiveModelType { get; set; }

    public bool? PushpinsHidden
    {
        get => _data.IssuesGlobal.PushPinsHidden;
        set => _data.IssuesGlobal.PushPinsHidden = value;
    }

    public string IssueFilters
    {
        get
        {
            // With no active model, the getter returns null and the setter ignores the value.
            if (ActiveModelId == null)
            {
                return null;
            }

            // Even a read creates an empty entry for a model seen for the first time, so getters
            // can grow the dictionary. A new entry reports an empty filter string.
            EnsureIssuesFileForActiveModel();

            return _data.IssuesFile[ActiveModelId].IssueFilters;
        }
        set
        {
            if (ActiveModelId == null)
            {
                return;
            }

            EnsureIssuesFileForActiveModel();
            _data.IssuesFile[ActiveModelId].IssueFilters = value;
        }
    }

    private void EnsureIssuesFileForActiveModel()
    {
        if (!_data.IssuesFile.ContainsKey(ActiveModelId))
        {
            _data.IssuesFile.Add(ActiveModelId, new IssuesFileData());
        }
    }

    public ViewSettings ViewSettings
    {
        get => _data.IssuesGlobal.ViewSettings;
        set => _data.IssuesGlobal.ViewSettings = value;
    }

    public IEnumerable<PermanentId> AssociatedModels
    {
        get
        {
            if (ActiveModelId == null)
            {
                // When no model is active, a fresh empty list is returned and not stored.
                return new List<PermanentId>();
            }

            EnsureIssuesFileForActiveModel();
            return _data.IssuesFile[ActiveModelId].AssociatedModels;
        }
        set
        {
            if (ActiveModelId == null)
            {
                return;
            }

            EnsureIssuesFileForActiveModel();
            _data.IssuesFile[ActiveModelId].AssociatedModels = value;
        }
    }

    private readonly PersistentUserData _data = new PersistentUserData();

    public class PersistentUserData
    {
        public GlobalUserData IssuesGlobal { get; set; } = new GlobalUserData();
        public Dictionary<string, IssuesFileData> IssuesFile { get; } = new Dictionary<string, IssuesFileData>();
    }

    public class GlobalUserData
    {
        /// <summary>
        /// Defaults to false; the nullable type also lets callers store null.
        /// </summary>
        public bool? PushPinsHidden { get; set; } = false;
        public ViewSettings ViewSettings { get; set; } = new ViewSettings();
    }

    public class IssuesFileData
    {
        public string IssueFilters { get; set; } = "";
        public IEnumerable<PermanentId> AssociatedModels { get; set; } = new List<PermanentId>();
    }
}

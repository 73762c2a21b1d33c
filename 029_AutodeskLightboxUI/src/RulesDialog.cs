using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.LightboxDB;
using Autodesk.Revit.UI;
using LightboxCore;
using LightboxCore.Model;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Lets the user choose the rules the given associations run. Accepting sets each association's
    /// rules set (found, or added, in the project's rules sets) to the chosen rules.
    /// </summary>
    public class RulesDialog : Window
    {
        private readonly UIApplication _uiApp;
        private readonly List<Association> _associations;

        public RulesDialog(UIApplication uiApp, List<Association> associations, bool fromLocal)
        {
            _uiApp = uiApp;
            _associations = associations ?? new List<Association>();
            FromLocal = fromLocal;
            Title = "Rules";
            var current = _associations.Select(a => a.RulesSetId).FirstOrDefault(id => id >= 0);
            string projectId = ProjectId;
            RulesSet set = current >= 0 && projectId != null ? Engine.GetRulesSetRepository(projectId)?.FindById(current) : null;
            SelectedRules = set?.Rules?.ToList() ?? new List<Guid>();
        }

        /// <summary>Whether the associations were picked from their local side.</summary>
        public bool FromLocal { get; }

        /// <summary>The rules the engine knows, the ones the user can pick.</summary>
        public IList<Rule> AvailableRules => Engine.RulesManager?.GetRulesIds().Select(id => Engine.RulesManager.GetRuleById(id)).ToList() ?? new List<Rule>();

        /// <summary>The rules picked (at first the associations' current ones).</summary>
        public List<Guid> SelectedRules { get; }

        private string ProjectId => _uiApp?.ActiveUIDocument?.Document == null ? null : RevitRepoStorageHelper.GetOrCreateLightboxProjectId(_uiApp.ActiveUIDocument.Document);

        /// <summary>The OK button: the picked rules go to every association, the dialog closes accepted.</summary>
        public void Accept()
        {
            ApplySelectedRules();
            DialogResult = true;
        }

        internal void ApplySelectedRules()
        {
            string projectId = ProjectId;
            var repo = projectId == null ? null : Engine.GetRulesSetRepository(projectId);
            int setId = -1;
            if (repo != null && SelectedRules.Count > 0)
            {
                setId = repo.FindRulesSetId(SelectedRules);
                if (setId < 0)
                    setId = repo.Add(new RulesSet { Rules = new List<Guid>(SelectedRules) }).Id;
            }
            foreach (Association association in _associations)
                association.RulesSetId = setId;
        }
    }
}

// Stands in for the association engine library: ChangesForAssociatedObjectsFilter, keeps the changes of elements that some association points at.
using System.Linq;

namespace LightboxCore.Model
{
    public class ChangesForAssociatedObjectsFilter
    {
        private readonly string _projectId;
        private readonly int _referenceId;

        public ChangesForAssociatedObjectsFilter(string lightboxProjectId, int referenceId)
        {
            _projectId = lightboxProjectId;
            _referenceId = referenceId;
        }

        public bool Accept(string externalId)
        {
            var repo = Engine.GetAssociationsRepository(_projectId);
            return repo != null && repo.FindByReference(_referenceId).Any(a => a.ExternalId == externalId);
        }
    }
}

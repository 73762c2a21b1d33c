// Stands in for the association engine library: IAssociationsRepository, a project's associations.
using System.Collections.Generic;
using LightboxCore.Model;

namespace LightboxCore.Repository
{
    public interface IAssociationsRepository : IRepository<Association>
    {
        IEnumerable<Association> FindByLocalId(string localId);
        IEnumerable<Association> FindByExternalId(int referenceId, string externalId);
        IEnumerable<Association> FindByExternalReferenceId(int referenceId);
        IEnumerable<Association> FindByReference(int referenceId);
        IEnumerable<Association> FindByRulesSetId(int rulesSetId);
        void RemoveByReference(int referenceId);
    }
}

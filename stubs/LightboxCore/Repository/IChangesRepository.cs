// Stands in for the association engine library: IChangesRepository, the known changes of referenced models.
using System.Collections.Generic;
using LightboxCore.Model;

namespace LightboxCore.Repository
{
    public interface IChangesRepository : IRepository<ChangeInfo>
    {
        IEnumerable<ChangeInfo> Find(int referenceId);
        void RemoveByReference(int referenceId);
    }
}

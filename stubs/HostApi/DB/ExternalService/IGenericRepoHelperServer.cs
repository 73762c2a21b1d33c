// Stand-in for the CAD host's external services: IGenericRepoHelperServer, undoes and redoes the add-in's repository changes when the host undoes or redoes the transaction they were registered in.
using System;

namespace Autodesk.Revit.DB.ExternalService
{
    public interface IGenericRepoHelperServer : IExternalServer
    {
        void Undo(Document doc, Guid id);
        void Redo(Document doc, Guid id);
    }
}

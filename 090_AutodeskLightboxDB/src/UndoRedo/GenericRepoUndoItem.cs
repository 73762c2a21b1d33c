/*
 * Undo record for one repository change. It gets a new Guid, the Lightbox project id and a copy of
 * the given change set, and undo and redo look it up by id.
 */
using LightboxCoreImpl.UnitOfWork;
using System;

namespace Autodesk.LightboxDB.UndoRedo
{
    internal class GenericRepoUndoItem
    {
        public Guid Id
        {
            get;
        }

        public string LBProjectId
        {
            get;
        }

        public ChangeSet Changes
        {
            get;
        }

        public GenericRepoUndoItem(string ProjectId, ChangeSet cs)
        {
            Id = Guid.NewGuid();
            LBProjectId = ProjectId;
            Changes = new ChangeSet(cs);
        }
    }
}

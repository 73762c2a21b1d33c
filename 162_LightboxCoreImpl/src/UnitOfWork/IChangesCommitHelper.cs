namespace LightboxCoreImpl.UnitOfWork
{
    /// <summary>
    /// Stores the changes a unit of work commits (the host application keeps them in its document).
    /// </summary>
    public interface IChangesCommitHelper
    {
        void CommitChanges(string strLightboxProjectId, ChangeSet cs);
    }
}

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// An updater that reacts to changes in a document.
    /// </summary>
    public interface IUpdater
    {
        /// <summary>
        /// Called with the change data when one of the triggers fires.
        /// </summary>
        void Execute(IUpdaterData data);

        string GetAdditionalInformation();

        string GetUpdaterName();

        /// <summary>
        /// The priority used when changes are processed.
        /// </summary>
        ChangePriorityAbstraction GetChangePriority();

        IUpdaterId GetUpdaterId();
    }
}

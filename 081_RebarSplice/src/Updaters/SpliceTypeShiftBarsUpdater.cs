namespace RebarSplice.Updaters
{
    using System;
    using System.Linq;
    
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using global::RebarSplice.Utils;

	/// <summary>
	/// Revit updater that shifts spliced bars when a splice type element changes.
	/// </summary>
	internal class SpliceTypeShiftBarsUpdater : IUpdater
    {
        // The add-in registers this updater
        private static UpdaterId m_updaterId;

        public SpliceTypeShiftBarsUpdater(AddInId id)
        {
            m_updaterId = new UpdaterId(id, new Guid("8FC22FD3-E031-4FC9-AA12-7D5C9248526B"));
        }

        public void Execute(UpdaterData data)
        {
            //this updater can be triggered only if the Splice Type is modified, hence we don't have to check the modified Id
            var modifiedSpliceTypes = data.GetModifiedElementIds().ToList();
            // Each modified splice type is handled on its own against the same document.
            modifiedSpliceTypes.ForEach(spliceTypeId => SpliceUtils.processBarShiftChangeInType(data.GetDocument(), spliceTypeId));
        }

        public string GetAdditionalInformation()
        {
            return "";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.MEPSystems;
        }

        public UpdaterId GetUpdaterId()
        {
            return m_updaterId;
        }

        public string GetUpdaterName()
        {
            return "Shift Bars Updater";
        }
    }
}

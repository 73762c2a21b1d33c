/*
 * Implements IFileFunctionalities on top of the desktop connector workspace. Each method first
 * checks the global collaboration switch, and when it is disabled answers file-not-present or
 * false, or does nothing, instead of delegating to Utils or SyncManager.
 */
using Autodesk.AdvanceSteel.InteropServices;

namespace ASBim360InteractionPlugin
{
    public class CloudFileFunctionalities : IFileFunctionalities
    {
        public IFileFunctionalities.eFilePresence CheckFilePresence(string filePath)
        {
            if (Globals.CollaborationFunctionalityDisabled)
            {
                return IFileFunctionalities.eFilePresence.kFileNotPresent;
            }

            return Utils.CheckFilePresenceInDCWorkspace(filePath);
        }

        public bool RemoveFile(string filePath)
        {
            if (Globals.CollaborationFunctionalityDisabled)
            {
                return false;
            }

            return Utils.DeleteItemsFromFilePath(filePath);
        }

        public bool IsSyncInProgress()
        {
            if (Globals.CollaborationFunctionalityDisabled)
            {
                return false;
            }

            return SyncManager.IsSyncInProgress();
        }

        public void ResumePublish()
        {
            if (Globals.CollaborationFunctionalityDisabled)
            {
                return;
            }

            if (Globals.PublishAfterDocClose)
            {
                // The flag is cleared before resuming, so a pending publish is resumed once and
                // not on every later call.
                Globals.PublishAfterDocClose = false;
                Utils.ResumePublishAfterDocClose(Globals.ItemToPublish, Globals.ModelPath);
            }
        }
    }
}

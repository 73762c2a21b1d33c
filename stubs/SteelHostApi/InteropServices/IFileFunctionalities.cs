// Stand-in for the steel host's interop API: the file functions a plug-in can put in place of the host's.
namespace Autodesk.AdvanceSteel.InteropServices
{
    public interface IFileFunctionalities
    {
        enum eFilePresence
        {
            kFileNotPresent,
            PRESENT_NOT_IN_LOCAL_DRIVE,
            PRESENT_LOCAL_AND_SERVER,
            PRESENT_NOT_ON_SERVER
        }

        eFilePresence CheckFilePresence(string filePath);
        bool RemoveFile(string filePath);
        bool IsSyncInProgress();
        void ResumePublish();
    }
}

/*
 * Records and replays the results of the base changes-tracking service, so that a Revit journal
 * replay sees the same version and change data as the recorded session. When the application is
 * not playing a journal, each call goes to the base service and its result is written as JSON to a
 * numbered file. During playback the same numbered file is read back instead. Recording and
 * playback keep separate counters, and only GetChangesAsync advances them, so a version query is
 * stored under the same index as the changes query that follows it. Without an application, every
 * override returns an empty object.
 */
using System;
using System.Threading.Tasks;
using LightboxCore.Model;
using LightboxCore.Repository;
using Newtonsoft.Json;
using static LightboxCoreImpl.NucleusChangesTrackingService;
using static LightboxCore.Model.ChangesStatus;
using Autodesk.Revit.ApplicationServices;
using System.IO;
using LightboxCoreImpl;

namespace Autodesk.LightboxDB
{
    // Used for testing purposes only. Use to record and playback LCM repository changes and versions info.
    public class MockChangesTracker : NucleusChangesTrackingService
    {
        /// <summary>
        /// Both formats take a call counter, so the first recorded pair is LBVersionInfo_1.json and
        /// LBChangeInfo_1.json. The names carry no directory, so the files resolve against the
        /// process's current working directory.
        /// </summary>
        private const string versionInfoFileFormat = "LBVersionInfo_{0}.json";
        private const string changeInfoFileFormat = "LBChangeInfo_{0}.json";
        /// <summary>
        /// When this is null, the overrides neither record nor replay, and they return new empty
        /// objects without calling the base service.
        /// </summary>
        private ControlledApplication _rvtApp; //used to trigger mock data playback.
        /// <summary>
        /// Both counters start at 1 and move independently: a recording session advances one and a
        /// later journal replay advances the other.
        /// </summary>
        private int _callCountRec = 1;
        private int _callCountPlay = 1;

        public MockChangesTracker(NucleusChangesTrackingService engineTracker, ControlledApplication app) : base(engineTracker)
        {
            _rvtApp = app;
        }

        public override async Task<ItemVersions> GetVersionsAsync(LightboxCore.Model.Reference rf, int targetVer)
        {
            var ret = new ItemVersions();
            if (_rvtApp != null)
            {
                // Playback never calls the base service, so the reference and version arguments
                // are unused on this path. The counter is not advanced here, so repeated version
                // calls before the next changes call reuse the same file.
                if (_rvtApp.IsJournalPlaying())
                {
                    var infoFileName = string.Format(versionInfoFileFormat, _callCountPlay);
                    ret = await ReadFromFile<ItemVersions>(infoFileName);
                }
                else
                {
                    ret = await base.GetVersionsAsync(rf, targetVer);
                    var infoFileName = string.Format(versionInfoFileFormat, _callCountRec);
                    WriteToFile(ret, infoFileName);
                }
            }
            return ret;
        }

        /// <summary>
        /// This overload builds the same file name as the single-version overload, so for a given
        /// counter value both overloads record into and replay from one file.
        /// </summary>
        public override async Task<ItemVersions> GetVersionsAsync(LightboxCore.Model.Reference rf, int currentVer, int previousVer)
        {
            var ret = new ItemVersions();
            if (_rvtApp != null)
            {
                if (_rvtApp.IsJournalPlaying())
                {
                    var infoFileName = string.Format(versionInfoFileFormat, _callCountPlay);
                    ret = await ReadFromFile<ItemVersions>(infoFileName);
                }
                else
                {
                    ret = await base.GetVersionsAsync(rf, currentVer, previousVer);
                    var infoFileName = string.Format(versionInfoFileFormat, _callCountRec);
                    WriteToFile(ret, infoFileName);
                }
            }
            return ret;
        }

        public override async Task<Changes> GetChangesAsync(string lightboxProjectId, int nReferenceId, int nCurrVersion, int nPrevVersion, string curVerUrn, string prevVerUrn, string modelViewName = null)
        {
            var ret = new Changes();            
            if (_rvtApp != null)
            {
                if (_rvtApp.IsJournalPlaying())
                {
                    var infoFileName = string.Format(changeInfoFileFormat, _callCountPlay);
                    ret = await ReadFromFile<Changes>(infoFileName);
                    // Advancing only after the read keeps this index aligned with any version file
                    // read earlier under the same counter value.
                    _callCountPlay++;
                }
                else
                {
                    ret = await base.GetChangesAsync(lightboxProjectId, nReferenceId, nCurrVersion, nPrevVersion, curVerUrn, prevVerUrn, modelViewName);
                    var infoFileName = string.Format(changeInfoFileFormat, _callCountRec);
                    WriteToFile(ret, infoFileName);
                    _callCountRec++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Any failure, such as a missing file or malformed JSON, is only posted as a debug
        /// warning, and the method then returns a fresh new T(). Playback therefore continues with
        /// an empty result instead of throwing.
        /// </summary>
        async Task<T> ReadFromFile<T>(string fileName) where T :new ()
        {
            var info = new T();
            try
            {
                using (StreamReader fs = new StreamReader(fileName))
                {
                    var txt = await fs.ReadToEndAsync();
                    var serializer = new JsonSerializer();
                    info = JsonConvert.DeserializeObject<T>(txt);
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error reading info from file " + fileName + Environment.NewLine + ex.Message;
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(errMsg);
            }
            return info;
        }

        private void WriteToFile<T>(T info, string fileName)
        {
            try
            {
                // The append flag is false, so an earlier file with the same counter value is
                // overwritten. A write error is only warned about, and the caller still receives
                // the live result.
                using (StreamWriter fs = new StreamWriter(fileName, false))
                {
                    var serializer = new JsonSerializer();
                    serializer.Serialize(fs, info);
                }
            }
            catch (Exception ex)
            {
                string errMsg = "Error writing info to file " + fileName + Environment.NewLine + ex.Message;
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(errMsg);
            }
        }
    }
}

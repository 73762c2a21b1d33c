using System;
using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB.Analytics
{
    /// <summary>
    /// Collect statistics on current Coordination Models in a specified document
    /// </summary>
    /// <remarks>
    /// 20250724 CMP-102503 Automate reporting of Coordination Model use per session
    /// </remarks>
    internal class CoordinationModelDocStatistics
    {
        #region Constants
        /// <summary>
        /// Waypoint name for coordination model doc statistics
        /// </summary>
        const string WAYPOINT_CM_DOC_ANALYTICS = "CoordinationModelsDocStatistics";
        /// <summary>
        /// Waypoint name for a CoordinationModel saved in a doc
        /// </summary>
        const string WAYPOINT_CM_SAVED_IN_DOC = "CoordinationModelSavedInDoc";

        /// <summary>
        /// Model Path
        /// </summary>
        const string ATTRIBUTE_MODEL_PATH = "ModelPath";
        /// <summary>
        /// Number of Coordination Model types in the doc
        /// </summary>
        const string ATTRIBUTE_COORDINATIONMODEL_TYPES_COUNT = "TotalNumber";
        /// <summary>
        /// Number of Coordination Model instances in the doc
        /// </summary>
        const string ATTRIBUTE_COORDINATIONMODEL_INSTANCES_COUNT = "InstancesTotalNumber";
        /// <summary>
        /// Number of cloud Coordination Models per model extension in the doc
        /// </summary>
        const string ATTRIBUTE_COORDINATIONMODEL_MODELEXTENSION_COUNT = "CloudModelExtensionTotalNumber";
        /// <summary>
        /// Number of Coordination Models linked from local path in the doc
        /// </summary>
        const string ATTRIBUTE_COORDINATIONMODEL_LOCAL_COUNT = "Local_TotalNumber";
        /// <summary>
        /// Number of Coordination Models linked from cloud in the doc
        /// </summary>
        const string ATTRIBUTE_COORDINATIONMODEL_CLOUD_COUNT = "AutodeskDocs_TotalNumber";
        #endregion

        #region Fields
        /// <summary>
        /// The Doc to collect the Statistics for
        /// </summary>
        private Document _doc;
        /// <summary>
        /// The Doc Path Name
        /// </summary>
        private string _docPathName;
        #endregion

        /// <summary>
        /// A null doc is allowed; ProcessAndSendADPData then returns without doing anything.
        /// </summary>
        public CoordinationModelDocStatistics(Document doc) 
        {
            _doc = doc;
        }
        
        /// <summary>
        /// Process the invoking doc for analytics on the current Coordination Models, 
        /// then send the data via Analytics
        /// </summary>
        /// <remarks>
        /// if th epath is not null we always add to the attributes. 
        /// </remarks>
        public void ProcessAndSendADPData() 
        {
            if (_doc == null)
                return;

            // Only the hashed form of the path is kept and sent, never the raw path.
            _docPathName = ModelPathUtils.HashDocumentPathName(_doc);

            try 
            {
                Stopwatch stopWatch = Stopwatch.StartNew();

                // Only external data types served by the BIM360 server are counted as coordination
                // models.
                IDictionary<ElementId, ExternalDataType> allLinks = ExternalDataTypeManager.GetExternalDataTypes(_doc, BIM360ExternalDataTypeServer.Id);
                // Nothing is sent when there are no links. The journal line is written only when
                // the hashed path is non-empty.
                if (allLinks == null || allLinks.Count < 1) 
                {
                    stopWatch.Stop();

                    // do not send ADP when unit test
                    if (!string.IsNullOrEmpty(_docPathName))
                    {
                        CoordinationModelDBApplication.WriteJournalComment($"CoordinationModelDocStatistics: No coordination model in doc {_docPathName}");
                    }
                    return;
                }
                    
                // count the total number of instances we have
                int totalInstances = 0;
                // count the number of cloud link type
                int totalCloudModel = 0;
                // count the number of local link type
                int totalLocalModel = 0;
                // heterogeneous modelExtension count
                Dictionary<string, int> modelExtensionCount = new Dictionary<string, int>();

                Dictionary<ElementId, Dictionary<string, string>> modelLinkAttributes = new Dictionary<ElementId, Dictionary<string, string>>();
                foreach (KeyValuePair<ElementId, ExternalDataType> kv in allLinks)
                {
                    // Each link has its own try, so a failing link is logged and skipped while the
                    // rest are still counted. TotalNumber still includes the skipped link.
                    try
                    {
                        // collect common Coordination Model attributes from host
                        Dictionary<string, string> attributes = ADPUtils.ExtractAttributesFromExternalDataType(kv.Value, _doc);
                        // linked file status
                        ExternalDataTypeStatus linkedFileStatus = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().GetStatus(_doc, kv.Key, kv.Value);
                        // Status is sent as the enum member name.
                        attributes[ADPUtils.GetCoordinationModalAttributeName("Status")] = linkedFileStatus.ToString();
                        attributes[ADPUtils.GetCoordinationModalAttributeName("DataSource")] = ADPUtils.HashAttribute(kv.Value.DataSource);
                        attributes[ADPUtils.GetCoordinationModalAttributeName("Guid")] = kv.Value.Id.ToString();

                        // the number of coordination model instances
                        ICollection<ElementId> instances = ExternalDataTypeManager.GetInstancesOfExternalDataType(_doc, kv.Value);

                        int count = instances.Count;
                        totalInstances += count;
                        attributes[ADPUtils.GetCoordinationModalAttributeName("InstancesCount")] = count.ToString();

                        // A link is stored only after its instance count is known. Links that
                        // throw before this point get no per-model waypoint.
                        modelLinkAttributes[kv.Key] = attributes;

                        // count the number of cloud or local link type
                        if (attributes.TryGetValue(ADPUtils.GetCoordinationModalAttributeName("LinkSource"), out string linkSource))
                        {
                            // Only the exact text "Autodesk Docs" counts as cloud; any other value
                            // counts as local. Links with no LinkSource are counted as neither, so
                            // cloud plus local can be less than TotalNumber.
                            if (linkSource == "Autodesk Docs")
                            {
                                ++totalCloudModel;

                                // collect the model extension types of the coordination models
                                if (attributes.TryGetValue(ADPUtils.GetCoordinationModalAttributeName("ModelExtension"), out string extension))
                                {
                                    // The first sighting starts at 0 and is then incremented. For
                                    // example, two cloud links sharing one extension give a count
                                    // of 2.
                                    if (!modelExtensionCount.TryGetValue(extension, out var res))
                                    {
                                        modelExtensionCount[extension] = 0;
                                    }
                                    ++modelExtensionCount[extension];
                                }
                            }
                            else
                            {
                                ++totalLocalModel;
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        CoordinationModelDBApplication.WriteJournalComment($"CoordinationModelDocStatistics: {exp.Message}");
                    }
                }

                // only send the task types, not the instances in the attributes
                Dictionary<string, string> attr = new Dictionary<string, string>();
                // ModelPath is left out entirely when the hashed path is empty.
                if (!string.IsNullOrEmpty(_docPathName))
                {
                    attr[ATTRIBUTE_MODEL_PATH] = _docPathName;
                }
                attr[ADPUtils.GetCoordinationModalAttributeName(ATTRIBUTE_COORDINATIONMODEL_TYPES_COUNT)] = allLinks.Count.ToString();
                attr[ADPUtils.GetCoordinationModalAttributeName(ATTRIBUTE_COORDINATIONMODEL_INSTANCES_COUNT)] = totalInstances.ToString();
                // collect the model extension types of the coordination models
                foreach(KeyValuePair<string, int> kv in modelExtensionCount)
                {
                    // There is one attribute per extension, named with "_" plus the extension.
                    // Only cloud links contribute.
                    string key = ADPUtils.GetCoordinationModalAttributeName(ATTRIBUTE_COORDINATIONMODEL_MODELEXTENSION_COUNT) + "_" + kv.Key;
                    attr[key] = kv.Value.ToString();
                }
                attr[ADPUtils.GetCoordinationModalAttributeName(ATTRIBUTE_COORDINATIONMODEL_CLOUD_COUNT)] = totalCloudModel.ToString();
                attr[ADPUtils.GetCoordinationModalAttributeName(ATTRIBUTE_COORDINATIONMODEL_LOCAL_COUNT)] = totalLocalModel.ToString();

                stopWatch.Stop();
                // Integer division truncates: 1999 ms is reported as 1 second, and anything under
                // a second as 0.
                CoordinationModelDBApplication.WriteJournalComment($"CoordinationModelDocStatistics: Time to process data : {(stopWatch.ElapsedMilliseconds / 1000)} seconds.");

                //Send ADP and internal analytics
                stopWatch = Stopwatch.StartNew();
                
                // The summary waypoint goes first, then one waypoint per model. CollectADPData
                // adds the "Rvt.Attr." prefix to any keys that lack it.
                CoordinationModelADPAnalytics.Instance.CollectADPData(WAYPOINT_CM_DOC_ANALYTICS, attr, false);

                // each coordination model has its own waypoint data
                // send data after count as we need statistics for each model first
                foreach (KeyValuePair<ElementId, Dictionary<string, string>> kv in modelLinkAttributes)
                {
                    // Each stored link is sent with its own attributes, including its own
                    // InstancesCount.
                    CoordinationModelADPAnalytics.Instance.CollectADPData(WAYPOINT_CM_SAVED_IN_DOC, kv.Value);
                }

                stopWatch.Stop();
                // This time covers only the sending calls, because the stopwatch was restarted
                // after processing.
                CoordinationModelDBApplication.WriteJournalComment($"CoordinationModelDocStatistics: Time to send data to ADP : {(stopWatch.ElapsedMilliseconds / 1000)} seconds.");
            }
            catch (Exception exp)
            {
                CoordinationModelDBApplication.WriteJournalComment($"CoordinationModelDocStatistics: {exp.Message}");
            }
        }
    }
}

/*
 * Runs the Lightbox rules for a Revit document against changes recorded for its linked models or
 * its associated elements. Each entry point first gets the document's Lightbox project id and then
 * uses it to look up repositories from the static Engine. ExternalDataType instances registered
 * under BIM360ExternalDataTypeServer.Id are turned into reference ids through their ProjectId and
 * ItemId properties. The changes stored for that reference id are then passed to
 * Engine.RulesExecutor. Other entry points narrow the change set to one local element's
 * associations, or run association-triggered rules or one rule chosen by Guid. When a link or
 * element has no change records, the user sees a message box instead of a rule run.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.CoordinationModelDB;

using LightboxCore;
using LightboxCore.Repository;
using LightboxCore.Model;

namespace Autodesk.LightboxDB
{
    static class RulesEngine
    {
        /// <summary>
        /// Execute rules
        /// </summary>
        /// <param name="doc"></param>
        public static void ExecuteRules(Document doc)
        {
            // The project id keys every repository lookup below, so it must be fetched before any
            // repository is requested.
            var strLBProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

            IReferencesRepository? referencesRepository = Engine.GetReferencesRepository(strLBProjectId);
            IChangesRepository? changesRepository = Engine.GetChangesRepository(strLBProjectId);
            // Both repositories are needed; if either is missing for this project, the method does
            // nothing at all.
            if (null != referencesRepository && null != changesRepository)
            {
                //Get all links
                IDictionary<ElementId, ExternalDataType> dictExternalData = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);
                // Each link is handled on its own, so one call may run the rules several times,
                // once per link that has changes.
                foreach( ExternalDataType edt in dictExternalData.Values)
                {
                    IDictionary<string, string> dictionary = edt.GetPropertiesInformation();

                    string? strProjectId;
                    // If the property is absent, TryGetValue leaves the out value null, and that
                    // null is passed on to FindReferenceId unchanged.
                    dictionary.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out strProjectId);
                    string? strItemId;
                    dictionary.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out strItemId);

                    int nReferenceId = referencesRepository.FindReferenceId(strProjectId, strItemId);
                    // A found reference has an id of zero or more; -1 or any other negative id
                    // makes the loop skip this link silently.
                    if( -1 < nReferenceId )
                    {
                        IEnumerable<ChangeInfo>? changesInfo = changesRepository.Find(nReferenceId);
                        if (null != changesInfo && changesInfo.Any() )
                        { 
                            ErrorCode err = Engine.RulesExecutor.ExecuteAllRules(strLBProjectId, nReferenceId, changesInfo);
                            if (ErrorCode.Failure == err )
                            {
                                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("LightboxClient: Rules execution failed!");
                            }
                        }
                        else
                        {
                            // This is shown once per matching link without changes, so with three
                            // known links of which two have no changes, the user gets two message
                            // boxes.
                            System.Windows.MessageBox.Show("There are no known changes at this time");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Execute rules
        /// </summary>
        /// <param name="doc"></param>
        public static void ExecuteRules(Document doc, ElementId ediId)
        {
            // Same path as the overload above, but for only the link whose ElementId is ediId.
            var strLBProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

            IReferencesRepository? referencesRepository = Engine.GetReferencesRepository(strLBProjectId);
            IChangesRepository? changesRepository = Engine.GetChangesRepository(strLBProjectId);
            if (null != referencesRepository && null != changesRepository)
            {
                //Get all links
                IDictionary<ElementId, ExternalDataType> dictExternalData = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);
                ExternalDataType? edt = null;
                // An id that is not a link of this external data type ends the method with no
                // message.
                if( dictExternalData.TryGetValue(ediId, out edt) )
                { 
                    // The null-forgiving operator is needed because TryGetValue's out value is
                    // nullable; it is set whenever TryGetValue returns true.
                    IDictionary<string, string> dictionary = edt!.GetPropertiesInformation();

                    string? strProjectId;
                    dictionary.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out strProjectId);
                    string? strItemId;
                    dictionary.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out strItemId);

                    int nReferenceId = referencesRepository.FindReferenceId(strProjectId, strItemId);
                    if (-1 < nReferenceId)
                    {
                        IEnumerable<ChangeInfo>? changesInfo = changesRepository.Find(nReferenceId);
                        if (null != changesInfo && changesInfo.Any())
                        {
                            ErrorCode err = Engine.RulesExecutor.ExecuteAllRules(strLBProjectId, nReferenceId, changesInfo);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("There are no known changes at this time");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the rules only for the changes to external elements associated with one local
        /// element. Example: local element 123 is associated with externals "A" and "B" under
        /// reference 5 and with "C" under reference 7. changesStatus has ReferenceId 5, A and X
        /// modified, and B deleted. The filtered status then holds modified A and deleted B. C is
        /// dropped because its reference differs, and X is dropped because it has no association.
        /// </summary>
        public static void ExecuteRulesPerLocalElementPerExternalReferenceChanges(Autodesk.Revit.DB.Document doc, ElementId localId, ChangesStatus changesStatus)
        {
            // Any null input or an invalid element id returns before the project id is fetched.
            if (null == doc || null == localId || ElementId.InvalidElementId == localId || null == changesStatus)
            {
                return;
            }
            var strLBProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

            Dictionary<string, ChangeInfo> modifiedElements = changesStatus.ModifiedElements;
            Dictionary<string, ChangeInfo> deletedElements = changesStatus.DeletedElements;

            // ElementId.ToString gives the same string form that Utils.GetIdFor_LocalElement
            // produces, which is the form FindByLocalId is queried with here.
            string strLocalId = localId.ToString();

            IAssociationsRepository? associationsRepository = Engine.GetAssociationsRepository(strLBProjectId);
            if (null != associationsRepository)
            {
                IEnumerable<Association>? assocs = null;
                if (!string.IsNullOrEmpty(strLocalId))
                {
                    assocs = associationsRepository.FindByLocalId(strLocalId);
                }

                if (null != assocs)
                {
                    HashSet<string> externalElemIds = new HashSet<string>();
                    foreach (Association assoc in assocs)
                    {
                        // Associations to other references are ignored, because their external ids
                        // belong to a different change set.
                        if( changesStatus.ReferenceId == assoc.ReferenceId )
                        { 
                            externalElemIds.Add(assoc.ExternalId);
                        }
                    }

                    if (externalElemIds.Any())
                    {
                        // The copy keeps the rest of the status, and its three collections are
                        // replaced with new empty ones. The filtering below fills these new
                        // collections and leaves the incoming changesStatus untouched. Added
                        // elements always stay empty, so additions never take part in this run.
                        ChangesStatus changesStatusTmp = changesStatus.Copy();
                        changesStatusTmp.AddedElements = new HashSet<string>();
                        changesStatusTmp.ModifiedElements = new Dictionary<string, ChangeInfo>();
                        changesStatusTmp.DeletedElements = new Dictionary<string, ChangeInfo>();
                        foreach (KeyValuePair<string, ChangeInfo> it in changesStatus.ModifiedElements)
                        {
                            if (externalElemIds.Contains(it.Key))
                            {
                                changesStatusTmp.ModifiedElements.Add(it.Key, it.Value);
                            }
                        }
                        foreach (KeyValuePair<string, ChangeInfo> it in changesStatus.DeletedElements)
                        {
                            if (externalElemIds.Contains(it.Key))
                            {
                                changesStatusTmp.DeletedElements.Add(it.Key, it.Value);
                            }
                        }

                        // The message appears only when associations existed but none of their
                        // external elements were modified or deleted.
                        if (null != changesStatusTmp && (changesStatusTmp.ModifiedElements.Any() || changesStatusTmp.DeletedElements.Any()))
                        {
                            ErrorCode err = Engine.RulesExecutor.ExecuteAllRules(strLBProjectId, changesStatusTmp);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("There are no known changes at this time");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs every rule registered for the association trigger on one local element, identified
        /// by its ElementId string.
        /// </summary>
        public static void ExecuteAssociationRules(Document doc, ElementId elemId)
        {
            if (null == doc || elemId == ElementId.InvalidElementId)
            {
                return;
            }

            var strLBProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

            ErrorCode err = Engine.RulesExecutor.ExecuteRulesByTrigger(strLBProjectId, RuleTriggerEnum.RULE_TRIGGER_ASSOCIATION, Utils.GetIdFor_LocalElement(elemId));
        }

        /// <summary>
        /// Runs a single rule looked up by its Guid on one element, rather than every rule for a
        /// trigger.
        /// </summary>
        public static void ExecuteAssociationRule(Document doc, ElementId elemId, System.Guid ruleId)
        {
            if (null == doc || elemId == ElementId.InvalidElementId)
            {
                return;
            }

            // Without a rules manager the rule cannot be found, so the method returns before
            // fetching the project id.
            if( null == Engine.RulesManager )
            {
                return;
            }

            var strLBProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

            Rule rule = Engine.RulesManager.GetRuleById(ruleId);
            if (null != rule)
            {
                // The arguments are positional: the project id, then the Revit ElementId object
                // itself rather than its string form, then the rule's own ActionParameters.
                object[] args = new object[] { strLBProjectId, elemId, rule.ActionParameters };
                ErrorCode err = Engine.RulesExecutor.Execute(rule, args);
                if (ErrorCode.Failure == err)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("LightboxClient: Rules execution failed!");
                }
            }
        }
    }
}

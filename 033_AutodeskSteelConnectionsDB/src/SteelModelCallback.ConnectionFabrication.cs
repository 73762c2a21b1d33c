/*
 * Turns Revit structural connection handlers into steel joint objects and keeps those joints in
 * step with later edits to the handler. CreateJointFromSCHUpgrade builds and stores a joint at
 * once, while ConnectionTypeOrInputChanged builds nothing itself and instead registers delete,
 * create or modify change records on attachments.RevitChanges. Both follow the same order:
 * validate the input references with CheckIfConnectionInputIsValid, make sure every input member
 * has fabrication data (CheckIfConnectionInputHasFabrication, then
 * FabricationDataHelper.AddFabricationData if needed), then collect (AS unique id, point) pairs
 * with GetInputConnectionInfo. Problems are reported through RvtExtWarnings. Pending warnings are
 * flushed afterwards, and elements whose warnings changed are sent to
 * RequestGraphicalUpdateForSteelElements.
 */
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.Profiles.Structural;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnections.ASRvtModeler;
using Autodesk.SteelConnectionsDB.Utils;
using SteelCUIWrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Rvt = Autodesk.Revit.DB.Structure;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The implementation of the interface ISteelModelCallback for steel connections
    /// </summary>
    internal partial class SteelModelCallback : ISteelModelCallback
    {
        /// <summary>
        /// Returns true only when a joint was built, kept and linked to the handler through
        /// SteelElementProperties. The steps are: check the handler, validate its inputs, add
        /// fabrication data if missing, collect input infos, construct the joint, apply any stored
        /// code-check settings, then either delete the joint or attach its guid.
        /// </summary>
        internal static bool CreateJointFromSCHUpgrade(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Element element,
                                                       SteelAttDocument att)
        {
            // success stays false on every early exit, so any failure path returns false.
            bool success = false;
            // Create CS joint based on SCH joint
            var conn = element as Rvt.StructuralConnectionHandler;
            // Elements that are not handlers, and handlers that are not detailed, return false
            // without posting a warning.
            if (conn == null || !conn.IsDetailed())
                return success;

            // The rule is read before validation because it is passed straight to the joint
            // constructor further down.
            var slRule = conn.GetConnectionRule(doc);

            // A null input reference or one with an invalid element id stops the process here with
            // a warning on the handler.
            var inputValid = CheckIfConnectionInputIsValid(conn);
            if (!inputValid)
            {
                RvtExtWarnings.PostWarning(doc, conn.Id, RvtExtWarnings.InvalidConnectionInputWarning);
                return success;
            }

            // If any input lacks a fabrication unique id or an openable AS object, fabrication
            // data is added for every input element. Null member infos map to null elements.
            var bFabExists = CheckIfConnectionInputHasFabrication(att, conn);
            if (!bFabExists)
            {
                var memberInfos = Autodesk.Revit.DB.Steel.SteelConnectionUtil.GetInputMemberInfos(conn);
                var arrSteelInputs = memberInfos.Select(x => x == null ? null : doc.GetElement(x.ElementId)).ToList();

                //We add fabrication data without creating a transaction because we are currenlty during a revit operation
                var addDataIds = FabricationDataHelper.AddFabricationData(doc, arrSteelInputs);
                // inputValid is reused here: a null or empty list from AddFabricationData counts
                // as success, while a non-empty list leads to the
                // CouldNotAddFabricationDataToInputElements warning in the final else branch.
                inputValid = (addDataIds == null || addDataIds.Count == 0);
            }

            bool firstModelization = false;
            if (inputValid)
            {
                // Holds GetInputConnectionInfo's result: true only when every input member
                // resolved to an existing AS object. On false, that method has already posted
                // warnings, no joint is built and success stays false.
                firstModelization = GetInputConnectionInfo(att, conn, out var connectionInfo);
                if (firstModelization)
                {
                    // An empty filer is the default. It is replaced only when connection
                    // parameters are stored in extensible storage for this handler.
                    IFiler connectionFiler = new Autodesk.AdvanceSteel.ConstructionTypes.Filer();
                    
                    var extParams = SteelConnectionExtensibleStorage.ReadParameters(doc, conn, SteelConnectionParametersType.Connection);
                    if (extParams != null)
                    {
                        connectionFiler = extParams.Filer;
                    }
                    // The assertion expects no pending async warnings for the handler. Clearing
                    // and then flushing makes sure that warnings left from earlier tasks are not
                    // counted as failures of the joint built below.
                    SCAssert.Assert(RvtExtWarnings.CountOfAsyncWarnings(doc, conn.Id) == 0, "Some joint failed update was not handled");
                    // avoid having a warning on two different tasks
                    RvtExtWarnings.ClearWarnings(doc, conn.Id);
                    RvtExtWarnings.FlushWarnings(doc, conn.Id);
                    // Each collected guid is opened again as a FilerObject. Any that cannot be
                    // opened are dropped, so the joint gets fewer inputs and the count check
                    // further down marks it failed.
                    var asConnectionInfo = new List<Tuple<FilerObject, Point3d>>();
                    foreach (var info in connectionInfo)
                    {
                        var obj = SteelModelManager.Instance.GetASObject(doc, info.Item1);
                        if (null != obj) asConnectionInfo.Add(Tuple.Create(obj, info.Item2));
                        else SCAssert.Assert(false, "Unable to open AS object");
                    }

                    // The fresh guid identifies the new joint. It is used to filter async warnings
                    // from its construction and is later attached to the handler.
                    var guid = System.Guid.NewGuid();
                    var joint = new Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject(slRule,asConnectionInfo, connectionFiler, guid);
                    bool bJointFailed = false;
                    // Only async warnings tagged with this joint's guid count as a construction
                    // failure.
                    if (RvtExtWarnings.CountOfAsyncWarnings(doc, conn.Id, guid) > 0)
                    {
                        RvtExtWarnings.PostWarning(doc, element.Id, RvtExtWarnings.ConnectionFailedWarning);
                        bJointFailed = true;
                    }

                    // The joint may accept fewer inputs than were collected. For example, 3
                    // collected but 2 accepted marks it failed with an invalid-input warning.
                    if (joint.InputObjects.Count() < connectionInfo.Count)
                    {
                        RvtExtWarnings.PostWarning(doc, element.Id, RvtExtWarnings.InvalidConnectionInputWarning);
                        bJointFailed = true;
                    }

                    // Code-check configuration is applied only when both the code-check and the
                    // settings parameter blocks are stored for the handler.
                    var param_codecheck = SteelConnectionExtensibleStorage.ReadParameters(doc, conn, SteelConnectionParametersType.CodeCheck);
                    var param_settings = SteelConnectionExtensibleStorage.ReadParameters(doc, conn, SteelConnectionParametersType.Settings);
                    if (param_codecheck != null && param_settings != null)
                    {
                        var settings = new ConnectionSettings();
                        settings.Load(param_settings.Filer);

                        Dictionary<string, string> modules = null;
                        string default_module_name = null;
                        // Fills a map keyed by module name. If the stored ModuleName is a key, its
                        // mapped value becomes the internal module name. A null or unknown name
                        // leaves the joint's default.
                        joint.GetAvailableDesignModules(ref modules, ref default_module_name);
                        if (settings.ModuleName != null && modules.ContainsKey(settings.ModuleName))
                        {
                            joint.NSAModuleInternalName = modules[settings.ModuleName];
                        }

                        if (param_codecheck.Filer != null)
                        {
                            // Round trip on the module filer: save it under module name plus
                            // standard, write each stored item whose key and value are both
                            // non-null, then load it back under the same key. Stored values
                            // override, and items not present keep their current values.
                            var moduleFiler = joint.SaveNSAModuleFiler(joint.NSAModuleName + joint.NSAModuleStandard);
                            foreach (KeyValuePair<string, object> item in param_codecheck.Filer.GetItems())
                            {
                                if (item.Key != null && item.Value != null)
                                {
                                    moduleFiler.WriteItem(item.Value, item.Key);
                                }
                            }
                            joint.LoadNSAModuleFiler(joint.NSAModuleName + joint.NSAModuleStandard, moduleFiler);
                        }
                            
                        // Every stored effort is added to the current module name and standard.
                        foreach (Autodesk.AdvanceSteel.StructuralAnalysis.Effort effort in settings.Efforts)
                        {
                            joint.AddNSAModuleEffort(joint.NSAModuleName, joint.NSAModuleStandard, effort);
                        }
                        // The stored setting is turned into a bool with Convert.ToBoolean before
                        // it is assigned.
                        joint.UseDetailedTorsors = Convert.ToBoolean(settings.UseDetailedTorsors);
                    }

                    // A failed joint is removed from the database, so the handler gets no
                    // properties and the method returns false.
                    if (bJointFailed)
                    {
                        joint.DelFromDb();
                    }
					else
					{
						// Links the joint guid to the handler. The result of this call becomes the
						// method's return value.
						success = SteelElementProperties.AddToElement(conn, guid, 
                                                                            false);
						SCAssert.Assert(success, "Failed to add steel element properties to element! Please file this as a bug.");
					}
				}
			}
			else
			{
                // Reached only when adding fabrication data returned a non-empty list.
                RvtExtWarnings.PostWarning(doc, conn.Id, RvtExtWarnings.CouldNotAddFabricationDataToInputElements);
			}

			return success;
		}

		/// <summary>
		/// Fills the out list with one (AS unique id, point) pair per input member. Every pair
		/// carries the same point: the handler origin scaled to millimetres. Returns false when any
		/// reference is null, has no existing AS object, or cannot be opened. In that case both the
		/// invalid-input and the connection-failed warnings are posted. Afterwards, pending
		/// document warnings are flushed whatever the result.
		/// </summary>
		internal static bool GetInputConnectionInfo(SteelAttDocument attachments, Autodesk.Revit.DB.Structure.StructuralConnectionHandler structuralConnectionHandler, 
                                                    out List<Tuple<Guid, Autodesk.AdvanceSteel.Geometry.Point3d>> steelJointInputInfos)
        {
            bool success = true;
            // The list is created before any check, so callers get a non-null list even on
            // failure, possibly with only some of the members.
            steelJointInputInfos = new List<Tuple<System.Guid, Autodesk.AdvanceSteel.Geometry.Point3d>>();

            RvtExtLink conn = attachments.RevitLink;
            Autodesk.Revit.DB.Document document = structuralConnectionHandler.Document;

            // input internal connection point
            var point = GeometryConversion.ToPoint(GeometryConversion.ScaleToMM(structuralConnectionHandler.GetOrigin()));

            HashSet<ElementId> warningsDelta;
            // All AS object lookups happen inside this read-only fabrication transaction scope.
            // The flush below runs after the scope has closed.
            using (new FabricationReadOnlyTransaction(document))
            {
                var memberInfos = Autodesk.Revit.DB.Steel.SteelConnectionUtil.GetInputMemberInfos(structuralConnectionHandler);
                foreach (Reference memberRef in memberInfos)
                {
                    if (memberRef != null)
                    {
                        // Maps the member reference to the fabrication unique id stored on that
                        // element.
                        Guid memberUid = SteelElementProperties.GetFabricationUniqueID(document, memberRef);
							
                        // The object's existence is checked before opening it. A missing object
                        // and one that opens as null are both treated as failures.
                        if (SteelModelManager.Instance.ObjectExists(document, memberUid))
                        {
                            FilerObject memberObject = SteelModelManager.Instance.GetASObject(document, memberUid);
                            if (memberObject != null)
                            {
                                steelJointInputInfos.Add(Tuple.Create(memberObject.GetUniqueId(), point));
                            }
                            else
                            {
                                success = false;
                            }
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
                // A second check on the same condition: with 3 references and only 2 resolved, the
                // counts differ and the result is false.
                if (memberInfos.Count() != steelJointInputInfos.Count())
                {
                    success = false;
                }

                // Both warnings are posted together, so the handler shows it as both invalid input
                // and a failed connection.
                if (!success)
                {
                    RvtExtWarnings.PostWarning(document, structuralConnectionHandler.Id, RvtExtWarnings.InvalidConnectionInputWarning);
                    RvtExtWarnings.PostWarning(document, structuralConnectionHandler.Id, RvtExtWarnings.ConnectionFailedWarning);
                }
            }

            // Update elements with warnings raised by the AS constructions
            warningsDelta = RvtExtWarnings.FlushWarnings(document);
            // FlushWarnings returns the ids of elements whose warnings changed. Only those are
            // queued for a graphical update, with an empty second set.
            if (warningsDelta.Count > 0)
            {
                Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(
                    document, warningsDelta, new HashSet<ElementId>());
            }

            return success;
        }


		/// <summary>
		/// Returns true when every input reference is non-null and has a valid element id. It stops
		/// at the first bad one. An empty input list returns true. It checks references only, not
		/// fabrication data.
		/// </summary>
		internal static bool CheckIfConnectionInputIsValid(Autodesk.Revit.DB.Structure.StructuralConnectionHandler structuralConnectionHandler)
		{
			bool success = true;
            var memberInfos = Autodesk.Revit.DB.Steel.SteelConnectionUtil.GetInputMemberInfos(structuralConnectionHandler);
			foreach (var memberRef in memberInfos)
			{
				if (memberRef == null || memberRef.ElementId == ElementId.InvalidElementId)
				{
					success = false;
					break;
				}				
			}
			
			return success;
		}

		/// <summary>
		/// Returns true when every input has a non-empty fabrication unique id and its AS object
		/// opens. A null reference is given an empty guid and so fails. It stops at the first
		/// failure, returns true for an empty list, and never adds any data.
		/// </summary>
		internal static bool CheckIfConnectionInputHasFabrication(SteelAttDocument attachments, Autodesk.Revit.DB.Structure.StructuralConnectionHandler structuralConnectionHandler)
        {
            bool success = true;

            RvtExtLink link = attachments.RevitLink;
            Document document = structuralConnectionHandler.Document;

            var memberInfos = Autodesk.Revit.DB.Steel.SteelConnectionUtil.GetInputMemberInfos(structuralConnectionHandler);
            using (new FabricationReadOnlyTransaction(document))
            {
                foreach (Reference memberRef in memberInfos)
                {
                    Guid memberUid = (memberRef != null) ? SteelElementProperties.GetFabricationUniqueID(document, memberRef) : System.Guid.Empty;
                    if (memberUid != System.Guid.Empty)
                    {
                        FilerObject memberObject = SteelModelManager.Instance.GetASObject(document, memberUid);
                        if (memberObject == null)
                        {
                            success = false;
                            break;
                        }
                    }
                    else
                    {
                        success = false;
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// This method is used only during upgrade of a document (maybe version). It must not be called in any other case!
        /// Function during transaction 
        /// </summary>
        public bool AddFabricationDataFromUpgrader(Autodesk.Revit.DB.Document doc, ISet<Autodesk.Revit.DB.ElementId> arrIds)
        {
            // Resolves each id to its element. The whole set is then passed in a single
            // AddFabricationData call.
            List<Element> collection = new List<Element>();

            foreach (ElementId id in arrIds)
            {
                collection.Add(doc.GetElement(id));
            }

            // Sync state is set up for the document first, and then marked as being inside the SCH
            // upgrade before fabrication data is added. The flag is left set when the method
            // returns.
            SteelModelSyncState.DocumentOpened(doc);
            SteelModelSyncState.Instance(doc).DuringSCHUpgrade = true;
            // withWarnings is passed as true, unlike the other calls to this helper in this class.
            var addedFabDataIds = FabricationDataHelper.AddFabricationData(doc, collection, withWarnings:true);
            // Returns true when the helper returns null or an empty list, the same success rule
            // used elsewhere here.
            return (addedFabDataIds == null || addedFabDataIds.Count == 0);
        }

        /// <summary>
        /// This method is used to call FabricationDataHelper.AddFabricationData
        /// Function during transaction
        /// </summary>
        public IList<Autodesk.Revit.DB.ElementId> AddFabricationData(Document doc, IList<ElementId> arrIds, bool forceExecutionOfDelayedTasks)
        {
            // Returns the helper's list as it is. All the work, including the warning flush, runs
            // inside the LazyFailureGatekeeper scope.
            IList<ElementId> added_fab = new List<ElementId>();
            using (new RvtExtWarnings.LazyFailureGatekeeper(doc))
            {
                var allElementsToImport = new List<Element>();
                foreach (ElementId id in arrIds)
                {
                    allElementsToImport.Add(doc.GetElement(id));
                }

                // When asked, all pending tasks for the document are run before fabrication data
                // is added.
                if (forceExecutionOfDelayedTasks)
                    SteelModelManager.Instance.ExecuteAllTasks(doc, true);

                added_fab = FabricationDataHelper.AddFabricationData(doc, allElementsToImport);

                // The flush happens while still inside the gatekeeper, after fabrication data has
                // been added.
                HashSet<ElementId> warningsDelta = RvtExtWarnings.FlushWarnings(doc);
                // Update elements with warnings raised by the AS constructions
                if (warningsDelta.Count > 0)
                {
                    Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(doc, warningsDelta, new HashSet<ElementId>());
                }
            }

            return added_fab;
        }

		/// <summary>
		/// Reacts to a handler's type or input change by registering change records, not by
		/// building joints. Returns false without any work when there are no attachments, no link,
		/// or the change came from the AS side. Otherwise it returns true once an existing CS was
		/// deleted or valid input was processed.
		/// </summary>
		public bool ConnectionTypeOrInputChanged(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId connectionId, bool bTypeChanged)
		{
			bool bConnectionChanged = false;
			SteelAttDocument attachments = SteelModelManager.Instance.GetAttachments(doc);
			if (attachments == null)
				return bConnectionChanged;

            RvtExtLink link = attachments.RevitLink;
			if (link == null)
				return bConnectionChanged;

            // Make sure the change on AS did not caused the RvtLink to change the object type!
			bool bOKToProcessChangeFromRevit = true;
			System.Guid extGuidId = link.GetExtUniqueId(connectionId);
			// An empty external guid means there is no linked object to compare against, so the
			// change is always processed.
			if (extGuidId != Guid.Empty)
			{
				if (SteelModelSyncState.Instance(doc).ChangesFromAS.Contains(extGuidId))
					bOKToProcessChangeFromRevit = false;
			}

			if (!bOKToProcessChangeFromRevit)
				return bConnectionChanged;

            using (new RvtExtWarnings.LazyFailureGatekeeper(doc))
            {
                var el = doc.GetElement(connectionId) as Rvt.StructuralConnectionHandler;
                if (el != null)
                {
                    var memberInfos = Autodesk.Revit.DB.Steel.SteelConnectionUtil.GetInputMemberInfos(el);
                    // Old warnings on the handler are cleared first, so only warnings raised by
                    // this update remain.
                    RvtExtWarnings.ClearWarnings(doc, connectionId);

                    bool bDeleteCS = false;
                    bool bUpdateSCH = false;
                    bool bCreateCSFromUserType = false;

                    var bHasCSData = false;
                    var csUid = System.Guid.Empty;
                    var bHasCustomConnection = false;

                    // update the CS on top of the addin
                    var csObject = SteelElementProperties.GetSteelElementProperties(el);
                    if (csObject != null)
                    {
                        bHasCSData = true;
                        csUid = csObject.UniqueID;
                    }

                    // A three-way split. Detailed handlers are updated, custom handlers are
                    // created from their user type, and any other handler that still carries
                    // properties has its CS deleted through a kDelete change with its properties
                    // removed.
                    if (el.IsDetailed())
                    {
                        bUpdateSCH = true;
                    }
                    else if (el.IsCustom())
                    {
                        bCreateCSFromUserType = true;
                    }
                    else
                        if (csObject != null)
                    {
                        bDeleteCS = true;
                        bConnectionChanged = true;

                        var change = new ChangeInfo_BasicChange(SteelElementChangeType.kDelete,
                                                                new HashSet<Guid> { csUid });
                        attachments.RevitChanges.RegisterChange(change);
                        SteelElementProperties.RemoveFromElement(el);
                        csObject = null;
                    }

                    // The non-short-circuit | evaluates both flags. Either way, the update and
                    // custom paths share the same validation and fabrication steps.
                    if (bUpdateSCH | bCreateCSFromUserType)
                    {
                        var inputOK = CheckIfConnectionInputIsValid(el);
                        if (inputOK)
                        {
                            bool bFabricationAdded = true;
                            // The existence result is also passed to FabricationOnlyTransaction.
                            // That transaction is committed only after adding data and collecting
                            // the inputs.
                            var bFabExists = CheckIfConnectionInputHasFabrication(attachments, el);
                            List<Tuple<Guid, Autodesk.AdvanceSteel.Geometry.Point3d>> inputInfos = null;
                            // in case fabrication is not created, memberInfos will not contain the AS codes needed!
                            using (var ft = new FabricationOnlyTransaction(doc, bFabExists, withWarnings: true))
                            {
                                if (!bFabExists)
                                {
                                    var arrElements = memberInfos
                                        .Select(x => doc.GetElement(x.ElementId))
                                        .ToList();
                                    //We add fabrication data without creating a transaction because we are currenlty during a revit operation
                                    var addDataIds = FabricationDataHelper.AddFabricationData(doc, arrElements);
                                    // Same rule as elsewhere: a null or empty result means
                                    // fabrication data was added.
                                    bFabricationAdded = (addDataIds == null || addDataIds.Count == 0);
                                }

                                if (bFabricationAdded)
                                {
                                    // The boolean result is not used. inputInfos is non-null
                                    // whenever this call runs, even if partial, so it stays null
                                    // only when adding fabrication data failed.
                                    GetInputConnectionInfo(attachments, el, out inputInfos);
                                }

                                ft.Commit();
                            }

                            // Set to true for any valid input, even when no change ends up
                            // registered below.
                            bConnectionChanged = true;

                            if (inputInfos != null)
                            {
                                if (bHasCSData)
                                {
                                    SCAssert.Assert(csObject != null, "This case is not handled here");
                                    if (SteelModelManager.Instance.ObjectExists(doc, csUid))
                                    {
                                        using (new FabricationReadOnlyTransaction(doc))
                                        {
                                            var csObj = SteelModelManager.Instance.GetASObject(doc, csUid);
                                            // The existing joint counts as custom only when its AS
                                            // object opens as a UserDefinedConnectionInstance.
                                            if (null != csObj && (csObj is UserDefinedConnectionInstance))
                                            {
                                                bHasCustomConnection = true;
                                            }
                                        }
                                    }

                                    // When the existing joint's kind matches the handler's kind
                                    // (custom with custom, standard with detailed), it is modified
                                    // in place under the same guid. A mismatch deletes the old
                                    // joint and creates a new one under a fresh guid.
                                    if (bHasCustomConnection == bCreateCSFromUserType)
                                    {
                                        if (bCreateCSFromUserType)
                                        {
                                            // Custom joints carry the type family name and a saved
                                            // connection template, along with the inputs and
                                            // origin.
                                            string userTypeName = CustomConnectionUtils.GetSCHTypeFamilyName(doc, el.Id);
                                            string userTypeInfo = CustomConnectionUtils.SaveUserConnectionTemplateDb(doc, el.Id);
                                            var inputPoint = GeometryConversion.ToPoint(el.GetOrigin());

                                            var change = new ChangeInfo_CustomJointTypeOrInputChange(csUid,
                                                                                                     userTypeName,
                                                                                                     userTypeInfo,
                                                                                                     ref inputInfos,
                                                                                                     ref inputPoint, el.Id);
                                            attachments.RevitChanges.RegisterChange(change);
                                        }
                                        else
                                        {
                                            // Standard joints carry the type filer, the
                                            // override-type-params flag and the bTypeChanged flag.
                                            // Input points are included only when the handler's
                                            // type defines input point info.
                                            IFiler userTypeFiler = GetIFilerFromSCHType(doc, el);
                                            bool overrideTypeParams = el.OverrideTypeParams;
                                            List<ConnectionInputPoint> connectionInputPoints = null;
                                            if (doc.GetElement(el.GetTypeId()) is Rvt.StructuralConnectionHandlerType
                                                && ((Rvt.StructuralConnectionHandlerType)doc.GetElement(el.GetTypeId())).GetInputPointsInfo().Count() > 0)
                                            {
                                                var connectionInputPointsIList = el.GetInputPoints();
                                                if (connectionInputPointsIList != null)
                                                {
                                                    connectionInputPoints = new List<ConnectionInputPoint>(connectionInputPointsIList);
                                                }
                                            }

                                            var change = new ChangeInfo_JointTypeOrInputChange(csUid,
                                                                                               el.GetConnectionRule(doc),
                                                                                               ref inputInfos,
                                                                                               el.Id, ref userTypeFiler, bTypeChanged,
                                                                                               overrideTypeParams, ref connectionInputPoints);
                                            attachments.RevitChanges.RegisterChange(change);
                                        }
                                    }
                                    else
                                    {
                                        var change = new ChangeInfo_BasicChange(SteelElementChangeType.kDelete,
                                                                                new HashSet<Guid> { csUid });
                                        attachments.RevitChanges.RegisterChange(change);

                                        var newGuid = System.Guid.NewGuid();
                                        // Putting the new guid on the existing properties object
                                        // makes the handler point at the joint to be created,
                                        // while the old guid is the one deleted.
                                        csObject.UniqueID = newGuid;
                                        if (bCreateCSFromUserType)
                                        {
                                            var inputInfos2 = GeometryConversion.ToPoint(el.GetOrigin());
                                            var change2 = new ChangeInfo_CreateCustomJoint(newGuid, CustomConnectionUtils.GetSCHTypeFamilyName(doc, el.Id),
                                                                                            CustomConnectionUtils.SaveUserConnectionTemplateDb(doc, el.Id),
                                            ref inputInfos, ref inputInfos2, el.Id);
                                            attachments.RevitChanges.RegisterChange(change2);
                                        }
                                        else
                                        {
                                            // Joints recreated after a kind mismatch start with a
                                            // null type filer and no input points.
                                            IFiler userTypeFiler = null;
                                            List<ConnectionInputPoint> connectionInputPoints = null;
                                            var change2 = new ChangeInfo_CreateJoint(newGuid, el.GetConnectionRule(doc),
                                                                                    ref userTypeFiler, ref inputInfos, el.Id, ref connectionInputPoints);
                                            attachments.RevitChanges.RegisterChange(change2);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no CS data, a fresh guid is attached to the handler
                                    // before its create change is registered.
                                    var guid = System.Guid.NewGuid();
                                    if (csObject == null)
                                    {
                                        SteelElementProperties.AddToElement(el, guid, false);
                                    }
                                    else
                                    {
                                        csObject.UniqueID = guid;
                                    }

                                    if (bCreateCSFromUserType)
                                    {
                                        var inputInfos2 = GeometryConversion.ToPoint(el.GetOrigin());
                                        var change2 = new ChangeInfo_CreateCustomJoint(guid, CustomConnectionUtils.GetSCHTypeFamilyName(doc, el.Id),
                                                                                        CustomConnectionUtils.SaveUserConnectionTemplateDb(doc, el.Id),
                                        ref inputInfos, ref inputInfos2, el.Id);
                                        attachments.RevitChanges.RegisterChange(change2);
                                    }
                                    else
                                    {
                                        IFiler userTypeFiler = null;
                                        List<ConnectionInputPoint> connectionInputPoints = null;
                                        var change2 = new ChangeInfo_CreateJoint(guid, el.GetConnectionRule(doc),
                                                                                ref userTypeFiler,
                                                                                    ref inputInfos, el.Id, ref connectionInputPoints);
                                        attachments.RevitChanges.RegisterChange(change2);
                                    }
                                }
                            }
                        }
                        else
                        {
                            RvtExtWarnings.PostWarning(doc, el.Id, RvtExtWarnings.InvalidConnectionInputWarning);
                        }
                    }

                    // These operations must be done as one change 
                    // (delete old CS callbacks, the Matrix updater already took care of deleting final elements, create new CS callbacks, )
                    if (bDeleteCS | bCreateCSFromUserType | bUpdateSCH)
                    {
                        // Tells the dynamic updater that a structural connection is being created
                        // or modified. It passes the fabrication unique ids of the non-null
                        // inputs, leaving out empty guids. This runs for the delete path and for
                        // every update path, including ones where the input was invalid.
                        SteelModelDynamicUpdater.FabricationElementWillBeCreatedOrModified(doc, GeomObjectType.kStructuralConnection, 
                                                                                            memberInfos.Where(u => u != null)
                            .Select(u => SteelElementProperties.GetFabricationUniqueID(doc, u))
                                                                                                        .Where(t => Guid.Empty != t));
                    }
                }

                // Flushed while still inside the gatekeeper scope. Changed elements are queued for
                // a graphical update.
                HashSet<ElementId> warningsDelta = RvtExtWarnings.FlushWarnings(doc);
                // Update elements with warnings raised by the AS constructions
                if (warningsDelta.Count > 0)
                {
					Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(doc, warningsDelta, new HashSet<ElementId>());
                }
            }

            return bConnectionChanged;
        }

        /// <summary>
        /// Delegates directly to the utility for this connection's code-check status.
        /// </summary>
        public int GetCodeCheckStatus(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId connectionId)
        {
            return SteelModelUtilities.GetASCodeCheckStatus(doc, connectionId);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.AdvanceSteel.DocumentManagement;
using System.IO;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Static class with audit helper methods.
    /// </summary>
    static class AuditHelper
    {
        /// <summary>
        /// Audits the model's steel attachments and returns eNoFabricationFound when the model has
        /// none, eOk when every object has a Revit counterpart, and eNotOk on any mismatch or
        /// exception.
        /// </summary>
        internal static eAuditCheckResult CheckCurrentModel(Document doc)
        {
            // Stays at eNoFabricationFound unless the model has steel attachments, so a model with
            // no steel data is never reported as failed.
            eAuditCheckResult check = eAuditCheckResult.eNoFabricationFound;

            try
            {
                SteelAttDocument eat = SteelModelManager.Instance.GetAttachments(doc);

                if (eat != null)
                {
                    check = eAuditCheckResult.eOk;

                    // While a steel task is running the two models can differ for a moment, so the
                    // audit stops here and reports eOk without checking anything.
                    if (SteelModelUtilities.IsAnyTaskInProgress(doc, true))
                    {
                        return check;
                    }

                    System.Diagnostics.Stopwatch sw = null;
                    sw = System.Diagnostics.Stopwatch.StartNew();

                    // Once no task is running there should be no secondary task data left, so
                    // finding some is reported as a fault, but the audit still goes on.
                    if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsAnySteelTaskSecondaryData(doc))
                    {
                        SCAssert.Assert(false, "Audit: " + "Found SteelTaskSecondaryData in Revit model when there's no steel task in progress!");
                    }

                    var elink = eat.RevitLink;

                    // The read-only transaction wraps only the reads below, so the audit changes
                    // neither model.
                    using (FabricationReadOnlyTransaction trans = new FabricationReadOnlyTransaction(doc))
                    {
                        var filter = SteelDwgServices.GetFilterForRvtUserRelevantObjects();

                        ObjectId[] dwgObjIds = ElementSelection.GetASElements(doc, filter, true);

                        // The per-object loop below runs only when the two counts match, so a
                        // count mismatch is reported by itself and per-object failures are not
                        // asserted in that case.
                        int countDwg = dwgObjIds.Count();

                        int countRvt = ElementSelection.GetNumberOfRelevantRevitElements(doc, true);

                        // A single difference in count is enough to mark the whole audit as
                        // failed.
                        if (countDwg != countRvt)
                        {
                            check = eAuditCheckResult.eNotOk;
                            SCAssert.Assert(false, "Audit: " + "The relevant number of revit elements (" + countRvt.ToString() + ") differs from the number of objects (" + countDwg.ToString() + ") in dwg!");
                        }

                        if (check == eAuditCheckResult.eOk)
                        {
                            // check that for each dwg object stored in the ObjectIdToRvtIdMap there is an element in the revit model
                            foreach (ObjectId objId in dwgObjIds)
                            {
                                // The loop stops at the first object without a counterpart, so at
                                // most one missing counterpart is reported per run.
                                if (check == eAuditCheckResult.eNotOk)
                                    break;

                                // An object with no mapped element id can still match a
                                // subelement, so both lookups must fail before the object counts
                                // as missing.
                                ElementId rvtId = elink.GetRevitId(objId.Handle);
                                if (ElementId.InvalidElementId != rvtId)
                                {
                                    Element elem = doc.GetElement(rvtId);
                                    if (elem == null)
                                    {
                                        check = eAuditCheckResult.eNotOk;
                                        SCAssert.Assert(false, "This AS object id doesn't have a RVT element counterpart!!!");
                                    }
                                }
                                else
                                {
                                    Subelement subelem = SteelModelUtilities.GetRvtSubelementFromASObjHandle(doc, objId.Handle);
                                    if (subelem == null)
                                    {
                                        check = eAuditCheckResult.eNotOk;
                                        SCAssert.Assert(false, "This AS object id doesn't have a RVT subelement counterpart!!!");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This branch only finds the objects without counterparts and reads
                            // their type, and it does not change the result, which is already
                            // eNotOk.
                            if (countDwg > countRvt)
                            {
                                foreach (ObjectId objId in dwgObjIds)
                                {
                                    eAuditCheckResult idCheck = eAuditCheckResult.eOk;
                                    ElementId rvtId = elink.GetRevitId(objId.Handle);
                                    if (ElementId.InvalidElementId != rvtId)
                                    {
                                        Element elem = doc.GetElement(rvtId);
                                        if (elem == null)
                                        {
                                            idCheck = eAuditCheckResult.eNotOk;
                                        }
                                    }
                                    else
                                    {
                                        Subelement subelem = SteelModelUtilities.GetRvtSubelementFromASObjHandle(doc, objId.Handle);
                                        if (subelem == null)
                                        {
                                            idCheck = eAuditCheckResult.eNotOk;
                                        }
                                    }

                                    if (idCheck != eAuditCheckResult.eOk)
                                    {
                                        FilerObject filerObj = DatabaseManager.Open(objId);
                                        FilerObject.eObjectType type = filerObj.Type();
                                    }
                                }
                            }
                        }
                    }

                    // The time is written to the journal only when the audit got past the task
                    // check, and not when it throws.
                    sw.Stop();
                    ApplicationUtilities.WriteJournalComment("Cyborg: Audit time: " + sw.ElapsedMilliseconds.ToString() + " milliseconds", true);
                }
            }
            catch (Exception e)
            {
                // An exception is reported as a failed audit and not passed on to the caller.
                check = eAuditCheckResult.eNotOk;
                SCAssert.Assert(false, e);
            }

            return check;
        }

        /// <summary>
        /// Checks if any custom connection (UserDefinedConnection) in the specified
        /// model has the name of corresponding type (ConnectionHandlerType) and changes it,
        /// if any difference was detected.
        /// </summary>
        /// <param name="doc">The Revit model.</param>
        /// <param name="selectedElements">The collection of Elements to process. In case
        /// are specified ElementTypes'members are checked--not their counterparts
        /// in the model. If null, all structural connection handlers are checked.</param>
        /// <param name="nUpdated">The number of connections that were updated.</param>
        /// <returns>The result of the audit check.</returns>
        internal static eAuditCheckResult CheckCustomConnections
            (Document doc, ICollection<ElementId> selectedElements, out int nUpdated)
        {
            // The result becomes eOk only when at least one custom connection type is found, and
            // eNotOk when any name had to be changed or an exception was thrown.
            eAuditCheckResult eRes = eAuditCheckResult.eNoFabricationFound;
            nUpdated = 0;

            try
            {
                SteelAttDocument eat = SteelModelManager.Instance.GetAttachments(doc);

                // A model without steel data stops here, as does one with a running task, so
                // neither reaches the RevitLink read below.
                if (eat == null || SteelModelUtilities.IsAnyTaskInProgress(doc, true))
                {
                    return eRes;
                }

                var elink = eat.RevitLink;

                // The transaction is committed only when at least one connection was rewritten, so
                // a run that changes nothing leaves the model as it was.
                using (FabricationTransaction ft = new FabricationTransaction(doc, false, "Fix Family Name for Custom Connections"))
                {
                    /// Get the custom connections (in case selected
                    /// elements are specified use them, if possible).
                    ICollection<StructuralConnectionHandlerType> customConnections = GetCustomConnectionTypes(doc, selectedElements);
                    if (customConnections != null && customConnections.Count > 0)
                    {
                        eRes = eAuditCheckResult.eOk;
                    }

                    // The collection is read before its null check above, so the helper below must
                    // always return a collection, which it does.
                    foreach (var conn in customConnections)
                    {
                        if (conn != null)
                        {
                            // When the template has no id or no hash, the file name stays empty,
                            // and the restore and File.Exists checks below then decide whether the
                            // connection is skipped.
                            String templateFile = String.Empty;
                            Guid templateGuid = Guid.Empty;
                            String templateHash = String.Empty;

                            if (conn.GetCustomConnectionTemplateUniqueId(ref templateGuid)
                                && templateGuid != Guid.Empty
                                && conn.GetCustomConnectionTemplateDataHash(ref templateHash)
                                && !String.IsNullOrEmpty(templateHash))
                            {
                                // The template is written to a temporary file named after its
                                // guid, so two types that share a template use the same path, one
                                // after the other.
                                templateFile = GetUserConnectionTemplateFileName(templateGuid.ToString());
                                OpenDatabase odb = CustomConnectionUtils.FindTemplateOpenDb(templateFile, out Autodesk.AdvanceSteel.DocumentManagement.Document document);
                            }

                            int size = conn.GetCustomConnectionTemplateDataSize();
                            if (size > 0)
                            {
                                using (MarshalBufferManager mbm = new MarshalBufferManager(size))
                                {
                                    conn.GetCustomConnectionTemplateData(mbm.Buffer, mbm.BufferSize);

                                    /// Save the model retrieved separately.
                                    bool bSaved = SteelModelUtilities.RestoreModelFromData(mbm.GetBytes(), templateFile);

                                    // The steps below swap the current database and must always be
                                    // undone in the same order, or later steel operations would
                                    // run against the template file.
                                    if (bSaved && File.Exists(templateFile))
                                    {
                                        using (var dm = DocumentManager.GetCurrentDocument())
                                        {
                                            bool bChangesMade = false;

                                            /// Remember the current database.
                                            var currdb = dm.CurrentDatabase;
                                            OpenDatabase opendb = null;
                                            /// The database of the currently opened Advance Steel document.
                                            Autodesk.AdvanceSteel.DocumentManagement.Document currDoc = null;

                                            // The template file is opened into a separate database
                                            // instead of the model's own, and made current only
                                            // for this edit.
                                            Database db = Database.CreateDatabase(false, true);
                                            if (db != null && db.Open(templateFile))
                                            {
                                                /// Make the loaded database the current one.
                                                SteelDwgServices.Instance.Enabler.SetCurrentDatabase(db);

                                                currDoc = DocumentManager.GetCurrentDocument();
                                                if (currDoc != null)
                                                {
                                                    /// The current database is the model's database.
                                                    /// Change its database with the one loaded above.
                                                    currDoc.CurrentCADDatabase = db;
                                                    /// Get the database again (after the above change).
                                                    opendb = currDoc.CurrentDatabase;
                                                    if (opendb != null)
                                                    {
                                                        using (DocumentAccess access = new DocumentAccess(currDoc, false))
                                                        {
                                                            /// Get the "UserDefinedConnection" object, perform the change above
                                                            /// and save the database finally.
                                                            ClassTypeFilter filter = new ClassTypeFilter();
                                                            filter.AppendAcceptedClass(FilerObject.eObjectType.kUserDefinedConnectionObj);
                                                            ObjectId[] ids = new ObjectId[] { };
                                                            DatabaseManager.GetModelObjectIds(ref ids, filter, currDoc.CurrentDatabase.CADDatabase);
                                                            // A template is expected to hold exactly one
                                                            // connection object, but every object found is
                                                            // renamed anyway.
                                                            SCAssert.Assert(ids.Length == 1, "There should only be one UserDefinedConnection object!");
                                                            foreach (var id in ids)
                                                            {
                                                                var od = DatabaseManager.Open(id);
                                                                var udc = od as Autodesk.AdvanceSteel.ConstructionTypes.UserDefinedConnection;
                                                                string newName = conn.FamilyName;
                                                                // Only a real difference is written, so a connection
                                                                // whose name already matches its type causes no save
                                                                // back into the model.
                                                                if (udc != null && udc.Name != newName)
                                                                {
                                                                    udc.Name = newName;
                                                                    bChangesMade = true;
                                                                    // Reporting eNotOk here means the names were out of
                                                                    // step, even though this run has now fixed them.
                                                                    eRes = eAuditCheckResult.eNotOk;
                                                                }
                                                            }

                                                            access.Commit();
                                                        }

                                                        // The file has to be saved before it is read back
                                                        // below, or the data stored in the connection would
                                                        // still carry the old name.
                                                        db.Save();

                                                        /// Close the database and finalize it (release its handle).
                                                        opendb.CADDatabase.CloseInput(true);
                                                        DocumentManager.DestroyDatabase(opendb.CADDatabase);
                                                        opendb.CADDatabase.ReleaseDatabase();
                                                        opendb = null;
                                                    }
                                                }

                                                /// Close the current database.
                                                db.CloseInput(true);
                                                /// Re - establish the model's database as the current one.
                                                SteelDwgServices.Instance.Enabler.SetCurrentDatabase(currdb.CADDatabase);
                                            }

                                            /// Update the custom connection with the new data from the file (if any changes
                                            /// were made).
                                            if (bChangesMade)
                                            {
                                                byte[] uptodateData = null;
                                                String hash = String.Empty;
                                                // Reads back the saved file together with its hash,
                                                // so the stored data and hash describe the renamed
                                                // template and keep the original guid.
                                                SteelModelUtilities.GetModelDataFromFile(templateFile, out uptodateData, out hash);

                                                using (MarshalBufferManager mbm2 = new MarshalBufferManager(uptodateData))
                                                {
                                                    conn.SetCustomConnectionTemplateData(mbm2.Buffer, mbm2.BufferSize, hash, templateGuid);
                                                    nUpdated++;
                                                }
                                            }
                                        }

                                        // The temporary file is deleted whether or not anything
                                        // changed, but only when it exists.
                                        File.Delete(templateFile);
                                    }
                                }
                            }
                        }
                    }

                    // A type whose data was rewritten counts once here, and the transaction is
                    // committed only if that happened for at least one type.
                    if (nUpdated > 0)
                    {
                        ft.Commit();
                    }
                }
            }
            catch (Exception e)
            {
                eRes = eAuditCheckResult.eNotOk;
                SCAssert.Assert(false, e);
                // After an exception the count is reset to zero, even though connections may
                // already have been rewritten before it.
                nUpdated = 0;
            }

            return eRes;
        }

        /// <summary>
        /// Gets the collection of custom connection types from the current document.
        /// </summary>
        /// <param name="document">The Revit model.</param>
        /// <param name="selectedElements">The selected structural connection handlers.</param>
        /// <returns>A collection of types of custom connections.</returns>
        /// <remarks>If selected custom connections are given function returns
        /// the corresponding types, otherwise all types of custom connections
        /// in the model.</remarks>
        internal static ICollection<StructuralConnectionHandlerType> GetCustomConnectionTypes(Document document, ICollection<ElementId> selectedElements)
        {
            List<StructuralConnectionHandlerType> connTypes = new List<StructuralConnectionHandlerType>();

            /// Filter the elements only and in case no elements are specified,
            /// get all custom connections.
            if (selectedElements == null || selectedElements.Count <= 0)
            {
                // With no selection, every element in the structural connections category is
                // checked, and the custom filter below still applies.
                var collector = new FilteredElementCollector(document);
                collector.OfCategory(BuiltInCategory.OST_StructConnections);
                selectedElements = collector.ToElementIds();
            }

            // Many connections can share one type, so the type ids are made distinct and each type
            // is processed once; an id that is not a handler type becomes a null entry, which the
            // caller skips.
            connTypes = selectedElements
                .Select(elId => document.GetElement(elId))
                .Where(elem => elem is StructuralConnectionHandler && (elem as StructuralConnectionHandler).IsCustom())
                .Select(elem => (elem as StructuralConnectionHandler)?.GetTypeId())
                .Distinct()
                .Select((rvtTypeId) => document.GetElement(rvtTypeId) as StructuralConnectionHandlerType)
                .ToList();

            return connTypes;
        }

        private static String GetUserConnectionTemplateFileName(String name)
        {
            String sFullFoldPath = String.Empty;

            /// We need this extension below since the
            /// application checks for the extension
            /// of the connection file name even
            /// at this stage (opening of the file).
            name += ".dwg";

            sFullFoldPath = Path.Combine(Path.GetTempPath(), name);

            return sFullFoldPath;
        }
    }

    /// <summary>
    /// A helper class (asserter) for checking conditions and
    /// failing with some information.
    /// </summary>
    class SCAssert
    {
        /// <summary>
        /// Checks the specified condition and if false displays information.
        /// </summary>
        /// <param name="condition"> The condition to check.</param>
        /// <param name="message">The information in case the condition is false.</param>
        /// <param name="ex">Any exception with which is accompanied if given.</param>
        /// <param name="user">The user name (posting the error).</param>
        /// <param name="date">The date of posting the error (today if null is specified).</param>
        /// <param name="file">The file name where the error occurred--compiler dependent.</param>
        /// <param name="line">The line in the code where the error has occurred--compiler dependent.</param>
        internal static void Assert(bool condition, String message = "", Exception ex = null,
            String user = "Steel Connections", String date = "", [System.Runtime.CompilerServices.CallerLineNumber] Int32 line = 0, [System.Runtime.CompilerServices.CallerFilePathAttribute] String file = "")
        {
            // Nothing is posted when the condition holds, and the file and line are filled in by
            // the compiler at each call site.
            if (condition == false)
            {
                message = message + "\n";

                if (ex != null)
                {
                    message = message + "ExceptionMessage:" + ex.Message + "\n";

                    if (ex.InnerException != null)
                    {
                        message = message + "InnerExceptionMessage:" + ex.InnerException.Message + "\n";
                    }
                }

                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(message, user, date, line, file);

                ProcessAssert(message, user, date);
            }
        }

        internal static void Assert(bool condition, Exception ex,
            String user = "Steel Connections", String date = "", [System.Runtime.CompilerServices.CallerLineNumber] Int32 line = 0, [System.Runtime.CompilerServices.CallerFilePathAttribute] String file = "")
        {
            Assert(condition, "", ex, user, date, line, file);
        }

        private static void ProcessAssert(String message, String user, String date)
        {
            // The debug warning is posted every time, but the stack trace is added only when error
            // messages are enabled in the settings.
            if (SteelDwgSettingsManager.Instance.EnableErrorMessages == false)
            {
                return;
            }

            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Cyborg: Assertion stack trace: " + Environment.StackTrace, user, date);
        }
    }
}

using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System.Collections.ObjectModel;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    public partial class ResultsPackage
    {
        /// <summary>
        /// Lifecycle of a package. Only NotLoaded triggers a lazy read from extensible storage in
        /// the getters; Provided means values come from the in-memory resultsTreeStorage instead of
        /// Entity fields.
        /// </summary>
        private enum State
        {
            Unknown, New, NotLoaded, Loaded, Provided
        }

        /// <summary>
        /// Min and max factors held as a pair; both fields are public and mutable, so a copy of
        /// this struct does not share changes with the original.
        /// </summary>
        internal struct EnvelopeCoefficients
        {
            public EnvelopeCoefficients(double min, double max)
            {
                this.min = min;
                this.max = max;
            }

            public double min;
            public double max;
        }

        /// <summary>
        /// Stored as an int in the values entity and cast back on read, so the numeric order of
        /// these members must stay fixed or saved data will decode to the wrong mode.
        /// </summary>
        internal enum ValuesMode
        {
            Unknown,
            Fences,
            Zero
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<ElementId> ElementIds
        {
            get
            {
                // Every getter below repeats this check so that any first property access loads
                // the package from storage; after loading, state is expected to leave NotLoaded so
                // the load runs once.
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                // A new read-only wrapper is returned on each call; it is a view over the live
                // list, so later changes to elements show through it.
                return new ReadOnlyCollection<ElementId>(elements);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<ElementId> LoadCaseIds
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return new ReadOnlyCollection<ElementId>(loads);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ElementId Phase
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return phaseId;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public DateTimeOffset CreationTime
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return creationTime;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String VendorId
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return vendorId;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String VendorDescription
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return vendorDescription;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String ModelName
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return modelName;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String ModelInfo
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return modelInfo;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String AnalysisInfo
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return analysisInfo;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String ProviderName
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return providerName;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String AnalysisName
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return analysisName;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String Description
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return description;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Guid ModelId
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return modelId;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ElementId DesignOption
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return designOptionId;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public String Name
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return name;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public System.Guid GUID
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return guid;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<MeasurementDescription> Measurements
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return new ReadOnlyCollection<MeasurementDescription>(measurements);
            }
        }

        public SurfaceReducedResults GetReducedSurfaceResults(ElementId elementId, ElementId loadCaseId)
        {
            SurfaceReducedResults results = new SurfaceReducedResults();
            return results;
        }

        /// <summary>
        /// GetSurfaceGraphOfValue returns a SurfaceGraph containing the values and domain of the requested valueIndex.
        /// The ValuesMode is one of:
        /// Unknown - something went wrong in calculating the values - do not attempt to use the SurfaceGraph returned
        /// Fences - the values vary over the domain being specified
        /// Zero - the values are all zero, so don't attempt to load them - creation of SurfaceGraph will fill SurfaceGraph.Array array with the right number of zeros.
        /// <param name="values_">reference to the Autodesk.Revit.DB.ExtensibleStorage.Entity that contains all the information for the requested valueIndex</param>
        /// <param name="valueIndex">the index of the value array within the Autodesk.Revit.DB.ExtensibleStorage.Entity values_</param>
        /// <param name="listDomainX">the list of doubles with global X coordinates at each point in the domain</param>
        /// <param name="listDomainY">the list of doubles with global Y coordinates at each point in the domain</param>
        /// <param name="listDomainZ">the list of doubles with global Z coordinates at each point in the domain</param>
        /// <param name="elemId">Element Id of the requested surface element</param>
        /// <param name="loadCase">Load Case Id of the requested load case within an analysis</param>
        /// <param name="unitsMap">An optional list of ForgeTypeId/ForgeTypeId pairs
        //				that may affect the display units to be used in the process of creating the SurfaceGraph.
        //				The list is scanned for a pair whose first element matches the DefaultUnits of the measurement description
        //				if found, the first element is replaced by the second element for the display units of this
        //				plot.  Use this to have the compute process generate DefaultUnits other than desired
        //				for the stored data, but your app wants to display the values differently.</param>
        /// </summary>
        private SurfaceGraph GetSurfaceGraphOfValue(Autodesk.Revit.DB.ExtensibleStorage.Entity values_,
            int valueIndex,
            IList<double> listDomainX, IList<double> listDomainY, IList<double> listDomainZ,
            ElementId elemId, ElementId loadCase, Transform lcs,
            ForgeTypeId domainDisplayUnitType,
            Dictionary<ForgeTypeId, ForgeTypeId> unitsMap
        )
        {
            // Each value index has its own schema, so the field handles must come from the schema
            // built for this index rather than a shared one.
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = BuildSchemaForValues(valueIndex);
            Autodesk.Revit.DB.ExtensibleStorage.Field fieldModeId = schema.GetField(fieldNameValuesMode);
            Autodesk.Revit.DB.ExtensibleStorage.Field fieldArrayId = schema.GetField(fieldNameValuesArray);
            // Stays Unknown for provided packages, so they always take the non-Zero branch below
            // and read their arrays from resultsTreeStorage.
            ValuesMode mode = ValuesMode.Unknown; // If something went wrong

            Autodesk.Revit.DB.ExtensibleStorage.Entity valuesEntity;
            if (state == State.Provided)
            {
                valuesEntity = null;
                // The element and load case must already be present in resultsTreeStorage; only a
                // missing value index is treated as no data and answered with null.
                if (!resultsTreeStorage[elemId.Value][loadCase.Value].data.ContainsKey(valueIndex))
                    return null;
            }
            else
            {
                // The sub-entity is looked up by the field name derived from valueIndex, so it
                // must match the name used when the package was written.
                valuesEntity = values_.Get<Autodesk.Revit.DB.ExtensibleStorage.Entity>
                                        (MeasurementDescriptionFieldName(valueIndex));
                if (!valuesEntity.IsValid())
                {
                    return null;
                }
                mode = (ValuesMode)valuesEntity.Get<int>(fieldModeId);
            }
            // Something else could have gone wrong, but select a default type anyway.
            SurfaceResultType resultType = SurfaceResultType.Unknown;
            SurfaceResultType srt;
            // The measurement name is matched against SurfaceResultType names; any name that does
            // not parse leaves the type as Unknown rather than failing.
            if (Enum.TryParse(measurements[valueIndex].Name, out srt))
            {
                resultType = srt;
            }

            ForgeTypeId unitType = measurements[valueIndex].DisplayUnitType;
            // The map is keyed by the measurement's UnitType, not its DisplayUnitType, and when a
            // key matches, the replacement is used both for display and for the unit conversion in
            // Entity.Get below.
            if (null != unitsMap)
            {
                if (unitsMap.ContainsKey(measurements[valueIndex].UnitType))
                {
                    unitType = unitsMap[measurements[valueIndex].UnitType];
                }
            }

            // Now build up the SurfaceGraph
            if (mode == ValuesMode.Zero) // The easy case - fill it with zeros
            {
                // Zero mode stores no array, so the value count is taken from the domain: three
                // domain points give three zeros. The X, Y and Z lists are assumed to be the same
                // length.
                List<double> values = FillWithZeros(listDomainX.Count);
                List<XYZ> domain = new List<XYZ>(listDomainX.Count);
                for (int count = 0; count < listDomainX.Count; ++count)
                {
                    domain.Add(new XYZ(listDomainX[count], listDomainY[count], listDomainZ[count]));
                }
                return new SurfaceGraph(domain,
                                        values,
                                        elemId,
                                        loadCase,
                                        resultType,
                                        lcs,
                                        domainDisplayUnitType,
                                        unitType);
            }
            else
            {
                IList<double> values;
                if (state == State.Provided)
                {
                    values = resultsTreeStorage[elemId.Value][loadCase.Value].data[valueIndex];
                }
                else
                {
                    // Now get the requested data converted to the unit type we've determined we
                    // want to store it as.  Using this overload of Entity.Get ensures the data is 
                    // converted if needed to the needed unit type.  One can certainly over-ride this
                    // behavior by passing a ForgeTypeId that is the DataStorage unit type that is stored
                    // in the returned Entity from SimpleFEAData.ToDataStorage.  If care is not taken
                    // to choose the same ForgeTypeId used to store or to properly convert the data, the
                    // result will be wrong.
                    values = valuesEntity.Get<IList<double>>(fieldArrayId, unitType);
                }

                // A value count that differs from the domain point count falls through to the null
                // return below, as does a Fences or Unknown mode whose counts disagree.
                if (values.Count == listDomainX.Count)
                {
                    // Assemble the points into a List<XYZ> from the three lists.
                    List<XYZ> domainPoints = new List<XYZ>(listDomainX.Count);
                    for (int count = 0; count < listDomainX.Count; ++count)
                    {
                        domainPoints.Add(new XYZ(listDomainX[count], listDomainY[count], listDomainZ[count]));
                    }

                    // Construct the SurfaceGraph from the XYZ positions, doubles and other information.
                    return new SurfaceGraph(domainPoints,
                                            values,
                                            elemId,
                                            loadCase,
                                            resultType,
                                            lcs,
                                            domainDisplayUnitType,
                                            unitType);
                }
            }

            // Mismatched list count - return null
            return null;
        }

        public StoreyResults GetStoreyResults(ElementId levelId, ElementId loadCaseId)
        {
            StoreyResults results = new StoreyResults();
            return results;
        }


        /// <summary>
        /// Get the status of the results package.  Almost all results packages will succeed in returning
        /// results and have a ResultsStatus of ResultsStatus.Succeeded.  However, if a results package
        /// failed to return results, rebuilding a results package does no good, and one can
        /// call this to see if a package failed to return results.  If so, don't bother trying to rebuild the
        /// results package, and possibly even report that failure to the results provider.
        /// </summary>
        /// <returns>ResultsStatus of the package</returns>
        public ResultsStatus GetResultsStatus()
        {
            ResultsStatus resultsStatus = ResultsStatus.Unknown; // Anything can happen!

            // For provided packages the status comes only from the provider descriptor; storage is
            // never consulted, and a null descriptor yields Unknown.
            if (state == State.Provided)
            {
                if (null != providerDescriptor)
                {
                    return providerDescriptor.ResultsStatus;
                }
                return resultsStatus;
            }

            // No need to check the state for loaded or not - simply load it in the new API scheme and get it.
            if (dataStorageId != ElementId.InvalidElementId)
            {
                Element dataStorageElement = resultsAccess.doc.GetElement(dataStorageId);
                if (null != dataStorageElement)
                {
                    Autodesk.Revit.DB.ExtensibleStorage.Schema schema = BuildAnalysisSchema();
                    // The results status field only exists from storage version 5; older schemas
                    // keep the status at Unknown.
                    int version = ResultsAccess.ParseExtensibleStorageVersion(schema);
                    if (version >= 5)
                    {
                        Autodesk.Revit.DB.ExtensibleStorage.Entity cellValues_ = dataStorageElement.GetEntity(schema);
                        if (cellValues_.IsValid())
                        {
                            // The int is cast straight to ResultsStatus, so the enum's numeric
                            // values have to match what was written.
                            resultsStatus = (ResultsStatus)cellValues_.Get<int>(fieldNameResultsStatus);
                        }
                    }
                }
            }
            return resultsStatus;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ResultsPackageTypes ResultsPackageType
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }

                return resultsPackageTypes;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public long PackageSize
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                return packageSize;
            }
        }
    }

    /// <summary>
    /// This class provides the identity to a specific instance of the Revit.
    /// The idea is to have a DataStorage object in each document containing a unique Guid
    /// to serve as the identification.  To support multiple documents that are loaded but not
    /// yet saved, each document has to have its Guid associated with the DocumentID so we
	/// have to watch for DocumentClosing to remove the DocumentID/guid pair because the DocumentId
	/// is removed when the document is closed.  We also have to monitor DocumentSaving - unlissted - 
	/// (Saving), DocumentSavedAs, and RevitDocumentsManager_SavedAs to be able to do the right thing.
	/// 
	/// One should call either EnableSave(true) or EnableSave(document, true) to be able to save document information
	/// in the document.  Since one may be calculating results from a newly minted Document, e.g. reading it
    /// before the user has ever saved it, one needs to be able to save that information before the difference
    /// between DocumentSaving and DocumentSavedAs can be determined.  This interface allows one to save
    /// the Guid associated with the document as we can't be sure in advance whether the document will be
    /// saved or discarded, nor whether it will be read later.
    /// </summary>
    /// <summary>
    /// This class is not really public, but everything made public must be declared
    /// public otherwise unit tests won't work.
    /// </summary>
    class RevitDocumentId
    {
        /// <summary>
        /// Document reference for the current session; the ClosingId is kept so the entry can still
        /// be found by id once the document is closing.
        /// </summary>
        public Document Document { get; set; }
        public int ClosingId { get; set; }
        public System.Guid Guid { get; set; }
        public bool IsLoaded { get; set; }
        /// <summary>
        /// Both this flag and the global RevitDocumentsManager.EnableSave switch must be true
        /// before the Guid is written into the document.
        /// </summary>
        public bool CanSaveId { get; set; } // Valid when EnableSave or EnableSave(document) is called
    }

    /// <summary>
    /// This class is not really public, but everything made public must be declared
    /// public otherwise unit tests won't work.
    /// </summary>
    class RevitDocumentIdCollection : List<RevitDocumentId>
    {
        /// <summary>
        /// Entries with a null Document are skipped so Equals is never called on null; the first
        /// match wins when there are duplicates.
        /// </summary>
        public RevitDocumentId GetDocumentId(Document document)
        {
            foreach (var docId in this)
            {
                if (docId.Document != null)
                {
                    if (this[this.IndexOf(docId)].Document.Equals(document))
                    {
                        return docId;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// ClosingId defaults to zero until DocumentClosing sets it, so looking up zero can match
        /// any entry that has never closed.
        /// </summary>
        public RevitDocumentId GetDocumentId(int closingId)
        {
            foreach (var docId in this)
            {
                if (docId.ClosingId == closingId)
                {
                    return docId;
                }
            }

            return null;
        }

        public bool RemoveDocumentId(Document document)
        {
            RevitDocumentId docIdRemove = null;
            foreach (var docId in this)
            {
                if (docId.Document != null)
                {
                    if (docId.Document.Equals(document))
                    {
                        docIdRemove = docId;
                        break;
                    }
                }
            }

            if (docIdRemove != null)
            {
                this.Remove(docIdRemove);
                return true;
            }

            return false;
        }

        public bool RemoveDocumentId(int closingId)
        {
            RevitDocumentId docIdRemove = null;
            foreach (var docId in this)
            {
                if (docId.ClosingId == closingId)
                {
                    docIdRemove = docId;
                    break;
                }
            }

            if (docIdRemove != null)
            {
                this.Remove(docIdRemove);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compared with Guid.ToString(), i.e. the lowercase hyphenated form without braces; a
        /// string in any other format will not match.
        /// </summary>
        public bool RemoveDocumentId(String uniqueId)
        {
            RevitDocumentId docIdRemove = null;
            foreach (var docId in this)
            {
                if (docId.Guid.ToString() == uniqueId)
                {
                    docIdRemove = docId;
                    break;
                }
            }

            if (docIdRemove != null)
            {
                this.Remove(docIdRemove);
                return true;
            }

            return false;
        }

        public bool ContainsDocumentId(Document document)
        {
            foreach (var docId in this)
            {
                if (docId.Document != null)
                {
                    if (docId.Document.Equals(document))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ContainsDocumentId(int closingId)
        {
            foreach (var docId in this)
            {
                if (docId.ClosingId == closingId)
                {
                    return true;
                }
            }
            return false;
        }


        public Document GetDocument(String uniqueId)
        {
            foreach (var docId in this)
            {
                if (docId.Guid.ToString() == uniqueId)
                {
                    return docId.Document;
                }
            }

            return null;
        }
    }

    class RevitDocumentsManagerSaveAsArgs : EventArgs
    {
        public System.Guid Guid { get; set; }
    }

	/// <summary>
	/// This class is not really part of normal public API, but it's public so that unit tests can get
	/// at it.
	/// 
	/// This class manages documents that get associated with Results or Results data.
    /// When a document is saved the reference might be removed and a new association added
    /// since the Document is changed, even though the Guid is the same.
    /// 
	/// We have to manage saving documents by using events and when registered we have to also
	/// monitor opening documents so that associations can be re-established based on a Guid
	/// stored in the document.
    /// </summary>
    /// <remarks>This internal class is only used by .NET API application and is subject to change or remove at any time. No forward compatibility is guaraneteed.</remarks>
    static class RevitDocumentsManager
    {
        public static event EventHandler<RevitDocumentsManagerSaveAsArgs> DocumentSavingAs;

        /// <summary>
        /// Returns the existing entry when the document is already known, so repeated calls never
        /// create a second Guid for the same Document.
        /// </summary>
        public static RevitDocumentId RegisterDocument(Document document, bool addEvents = true)
        {
            if (documents.ContainsDocumentId(document))
            {
                return documents.GetDocumentId(document);
            }

            RevitDocumentId docId = new RevitDocumentId();
            docId.Document = document;
            // A fresh Guid is only a fallback: LoadDocumentId replaces it with the Guid stored in
            // the document, if there is one.
            docId.Guid = System.Guid.NewGuid();
            LoadDocumentId(docId);

            if (addEvents)
            {
                // Add our interfaces for tracking.
                document.DocumentClosing -= document_DocumentClosing;
                // Handlers are removed before being added so that registering again never attaches
                // them twice.
                document.DocumentSaving -= document_DocumentSaving;
                document.DocumentSavingAs -= document_DocumentSavingAs;
                document.DocumentClosing += document_DocumentClosing;
                document.DocumentSaving += document_DocumentSaving;
                document.DocumentSavingAs += document_DocumentSavingAs;
            }

            documents.Add(docId);

            return docId;
        }

        static void document_DocumentSavingAs(object sender, Autodesk.Revit.DB.Events.DocumentSavingAsEventArgs e)
        {
            // Re-registration swaps the entry for this Guid; the lock keeps overlapping save-as
            // handlers from interleaving the remove and add.
            lock (lockerSaveAs)
            {
                RevitDocumentId docId = documents.GetDocumentId(e.Document);
                if (docId != null)
                {
                    if (DocumentSavingAs != null)
                    {
                        // Listeners are told the old Guid before it is dropped. The
                        // re-registration below creates a new entry with a fresh Guid unless one
                        // is stored in the document.
                        DocumentSavingAs(null, new RevitDocumentsManagerSaveAsArgs { Guid = docId.Guid });
                    }
                    UnRegisterDocument(docId.Guid.ToString());
                    // Events are not re-added here because the Document object's handlers are
                    // already attached from the first registration.
                    RevitDocumentId newDocId = RegisterDocument(docId.Document, false);
                    newDocId.CanSaveId = docId.CanSaveId;

                    // Must save document id in case the save was cancelled so there's
                    // no DocumentSaveAs event.
                    SaveDocumentId(newDocId);
                }
            }
        }

        static private void document_DocumentSaving(object sender, Autodesk.Revit.DB.Events.DocumentSavingEventArgs e)
        {
            RevitDocumentId docId = documents.GetDocumentId(e.Document);
            if (docId != null)
            {
                SaveDocumentId(docId);
            }
        }

        /// <summary>
        /// Only records the id; the entry stays in the list so it can be looked up later through
        /// the closing id.
        /// </summary>
        static void document_DocumentClosing(object sender, Autodesk.Revit.DB.Events.DocumentClosingEventArgs e)
        {
            RevitDocumentId docId = documents.GetDocumentId(e.Document);
            if (docId != null)
            {
                // Update the ClosingId for next time the document is opened.
                docId.ClosingId = e.DocumentId;
            }
        }

        public static void UnRegisterDocument(Document document)
        {
            documents.RemoveDocumentId(document);
            document.DocumentClosing -= document_DocumentClosing;
            document.DocumentSaving -= document_DocumentSaving;
            document.DocumentSavingAs -= document_DocumentSavingAs;
        }

        /// <summary>
        /// Unlike the Document overload, this removes only the entry and does not detach the event
        /// handlers.
        /// </summary>
        public static void UnRegisterDocument(int closingId)
        {
            documents.RemoveDocumentId(closingId);
        }

        public static void UnRegisterDocument(String uniqueId)
        {
            documents.RemoveDocumentId(uniqueId);
        }

        public static System.Guid GetDocumentGuid(Document document)
        {
            RevitDocumentId docId = documents.GetDocumentId(document);
            if (null != docId)
            {
                return docId.Guid;
            }

            // Asking for the Guid of an unknown document registers it with event handlers as a
            // side effect.
            docId = RegisterDocument(document, true);
            return docId.Guid;
        }

        public static String GetDocumentGuidAsString(Document document)
        {
            RevitDocumentId docId = documents.GetDocumentId(document);
            if (null != docId)
            {
                return docId.Guid.ToString();
            }

            docId = RegisterDocument(document, true);
            return docId.Guid.ToString();
        }

        public static bool ContainsDocument(Document document)
        {
             RevitDocumentId docId = documents.GetDocumentId(document);
            if (null != docId)
            {
                return true;
            }

            return false;
        }

        public static System.Guid GetDocumentGuid(int closingId)
        {
            RevitDocumentId docId = documents.GetDocumentId(closingId);
            if (null != docId)
            {
                return docId.Guid;
            }

            // An unknown closing id yields Guid.Empty rather than null or an exception.
            return new System.Guid();
        }

        public static String GetDocumentGuidAsString(int closingId)
        {
            RevitDocumentId docId = documents.GetDocumentId(closingId);
            if (null != docId)
            {
                return docId.Guid.ToString();
            }

            return null;
        }

        public static Document GetDocument(string uniqueId)
        {
            return documents.GetDocument(uniqueId);
        }

        public static void EnableSave(Document document, bool enable)
        {
            RevitDocumentId docId = documents.GetDocumentId(document);
            if (null != docId)
            {
                docId.CanSaveId = enable;
            }
        }

        public static void EnableSave(bool enable)
        {
            enableSave = enable;
        }

        private static RevitDocumentIdCollection documents = new RevitDocumentIdCollection();
        private static readonly String DocumentIdGuid = "{62C7A40C-09F4-4DB7-AF74-C0DF34C27B8E}";
        private static readonly String DocumentGuid = "DocumentGuid";

        static object lockerSaveAs = new object();
        static bool enableSave = false;

        /// <summary>
        /// The schema is looked up first because a schema with a given Guid can only be built once
        /// per session; building it twice would fail.
        /// </summary>
        private static Autodesk.Revit.DB.ExtensibleStorage.Schema BuildSchema()
        {
            Guid schemaGUID = new Guid(DocumentIdGuid);
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(schemaGUID);
            if (null == schema)
            {
                Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder builder = new Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder(schemaGUID);
                ResultsAccess.CommonSchemaBuilderInitialization(builder, ResultsAccess.StorageVersionType.NoVersion);
                builder.SetSchemaName("ResultsAccessRevitDocumentId");
                builder.AddSimpleField(DocumentGuid, typeof(String));
                schema = builder.Finish();
            }
            return schema;
        }

        /// <summary>
        /// Finds the first element that carries an entity of the given schema; the create flag only
        /// takes effect when none exists, and creating requires an open transaction.
        /// </summary>
        private static Element GetStorageElement(Document document, Guid guid, bool create = false)
        {
            FilteredElementCollector storageCollector = new FilteredElementCollector(document);
            Autodesk.Revit.DB.ExtensibleStorage.ExtensibleStorageFilter filter = new Autodesk.Revit.DB.ExtensibleStorage.ExtensibleStorageFilter(guid);
            Element storage = null;
            IList<Element> collection = storageCollector.WherePasses(filter).ToElements();
            if (collection.Count > 0)
            {
                // Should normally only be zero or one, but someone could place two DataStorage objects with
                // this Entity on there, so grab the first and ignore the rest.  If this is wrong, we'll
                // have to create one every time, and that's wasteful.
                storage = collection[0];
            }
            else if (create)
            {
                storage = Autodesk.Revit.DB.ExtensibleStorage.DataStorage.Create(document);
            }
            return storage;
        }

        private static void SaveDocumentId(RevitDocumentId id)
        {
            // A Guid that was read from the document is already stored there, so writing it again
            // would change nothing.
            if (id.IsLoaded)
            {
                return; // Don't need to resave - can't have effect.
            }

            // Results have to be enabled and Saving must be enabled to save the ResultsPackage info as well,
            // otherwise we would set the Results to CanSave for the Document, but there was never
            // a call to RevitDocumentsManager to mark this document for ID.
            if (!id.CanSaveId || !enableSave)
            {
                return;
            }

            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = BuildSchema();

            Autodesk.Revit.DB.ExtensibleStorage.Entity docIdEntity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);
            docIdEntity.Set<String>(DocumentGuid, id.Guid.ToString());

            // Opens its own transaction, so this must not be called while another transaction on
            // the document is open.
            Transaction transaction = new Transaction(id.Document);
            transaction.SetName("ResultsAccessRevitDocumentId");
            transaction.Start();
            Element dataStorageElement = GetStorageElement(id.Document, schema.GUID, true);
            dataStorageElement.SetEntity(docIdEntity);
            transaction.Commit();
        }

        private static void LoadDocumentId(RevitDocumentId id)
        {
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = BuildSchema();

            Element dataStorageElement = GetStorageElement(id.Document, schema.GUID);

            if (null == dataStorageElement) // No element, no guid - document is first registration - that's okay
            {
                return;
            }

            // Otherwise, load the document id from disk - the document was presumably saved with a valid
            // Guid at some point in the past.  Use that Guid instead of making up one new from scratch.
            Autodesk.Revit.DB.ExtensibleStorage.Entity docIdEntity = dataStorageElement.GetEntity(schema);
            if (null != docIdEntity && docIdEntity.IsValid())
            {
                // Throws if the stored string is not a valid Guid.
                id.Guid = new Guid(docIdEntity.Get<String>(DocumentGuid));
                id.IsLoaded = true; // Prevent resaving, when the document is saved.
            }
        }

    }
}

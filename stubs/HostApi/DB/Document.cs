// Stand-in for the CAD host's data-model API: Document, an in-memory model of elements by id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    public class Document : APIObject
    {
        private readonly SortedDictionary<long, Element> m_elements = new SortedDictionary<long, Element>();
        private readonly List<Action> m_undo = new List<Action>();
        private Units m_units = new Units();
        private long m_nextId = 1;

        /// <summary>Changes of the open transaction, handed to the updaters when it commits.</summary>
        internal readonly HashSet<Element> m_added = new HashSet<Element>(), m_modified = new HashSet<Element>(), m_deleted = new HashSet<Element>();
        internal Transaction m_transaction;
        internal int m_openGroups;

        public Document(Application application = null) => Application = application;

        /// <summary>The options the user interface loads families with: load, keeping the project's parameter values.</summary>
        public static IFamilyLoadOptions GetRevitUIFamilyLoadOptions() => new UIFamilyLoadOptions();

        public Application Application { get; }

        public string Title { get; set; } = "Untitled";

        /// <summary>The GUID the document got when it was created (here: when it was opened).</summary>
        public Guid CreationGUID { get; } = Guid.NewGuid();

        public string PathName { get; set; } = "";

        public bool IsValidObject { get; private set; } = true;

        public bool IsDetached { get; set; }

        public bool IsLinked { get; set; }

        public bool IsWorkshared { get; set; }

        public bool IsFamilyDocument { get; set; }

        public SiteLocation SiteLocation { get; } = new SiteLocation();

        /// <summary>The central model's episode and version this local copy was last synchronized with.</summary>
        private Guid m_episode = Guid.NewGuid();
        internal int m_centralVersion = 1;

        public static DocumentVersion GetDocumentVersion(Document document) =>
            document == null ? null : new DocumentVersion(document.m_episode, document.m_centralVersion);

        /// <summary>The design option being edited (the invalid id while the main model is).</summary>
        public ElementId ActiveDesignOptionId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Whether this document is the central model itself rather than a local copy.</summary>
        public bool IsCentralModel { get; set; }

        /// <summary>Set when the document is a cloud model, with the ids below.</summary>
        public ModelPath CloudModelPath { get; set; }

        public string HubId { get; set; } = "";

        public string ProjectId { get; set; } = "";

        public string CloudModelUrn { get; set; } = "";

        /// <summary>The cloud model's GUID (empty for a local model).</summary>
        public Guid CloudModelGUID => CloudModelPath?.GetModelGUID() ?? Guid.Empty;

        /// <summary>The URN of the cloud folder the model sits in (set with the cloud ids).</summary>
        public string CloudFolderId { get; set; } = "";

        public string GetCloudFolderId(bool forceRefresh) => IsModelInCloud ? CloudFolderId : "";

        public string GetCloudFolderId() => GetCloudFolderId(false);

        public bool IsModelInCloud => CloudModelPath != null;

        /// <summary>The worksharing project's GUID of a cloud model (empty for a local model).</summary>
        public Guid WorksharingProjectGUID => CloudModelPath?.GetProjectGUID() ?? Guid.Empty;

        /// <summary>Saves the model to a cloud folder: the document becomes a cloud model of that project.</summary>
        public void SaveAsCloudModel(Guid accountId, Guid projectId, string folderId, string modelName)
        {
            if (string.IsNullOrEmpty(modelName))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The model name is empty.", "modelName");
            CloudModelPath = new ModelPath(CloudModelPath?.Region ?? "US", projectId, Guid.NewGuid());
            ProjectId = projectId.ToString();
            CloudFolderId = folderId ?? "";
            Title = modelName;
        }

        /// <summary>Turns a cloud model into a workshared cloud model.</summary>
        public void EnableCloudWorksharing()
        {
            if (!IsModelInCloud)
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The document is not a cloud model.");
            IsWorkshared = true;
        }

        public bool IsModifiable => m_transaction != null;

        public View ActiveView { get; set; }

        /// <summary>The project information element, added on first use when the model has none.</summary>
        public ProjectInfo ProjectInformation =>
            m_elements.Values.OfType<ProjectInfo>().FirstOrDefault() ?? (ProjectInfo)GetElement(AddElement(new ProjectInfo()));

        public Settings Settings => new Settings(this);

        public PhaseArray Phases => new PhaseArray(m_elements.Values.OfType<Phase>());

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentSavingEventArgs> DocumentSaving;
        public event EventHandler<DocumentSavingAsEventArgs> DocumentSavingAs;
        public event EventHandler<DocumentSavedEventArgs> DocumentSaved;
        public event EventHandler<DocumentSavedAsEventArgs> DocumentSavedAs;

        internal IEnumerable<Element> Elements => m_elements.Values;

        public Element GetElement(ElementId id) => id != null && m_elements.TryGetValue(id.Value, out Element e) ? e : null;

        /// <summary>A subelement of an element; the model file holds no subelements of their own, so it takes its element's category.</summary>
        public Subelement GetSubelement(ElementId id, int subelementId) => GetElement(id) is Element e ? new Subelement { Category = e.Category } : null;

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        public Element GetElement(string uniqueId) => m_elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        public Units GetUnits() => m_units;

        /// <summary>The id the document's units are changed under.</summary>
        public ElementId GetUnitsElementId() => new ElementId(-2000);

        /// <summary>The default family type of the category: the first of its family types in the document, else invalid.</summary>
        public ElementId GetDefaultFamilyTypeId(ElementId familyCategoryId) =>
            m_elements.Values.OfType<FamilySymbol>().Where(s => s.Category?.Id.Value == familyCategoryId.Value).OrderBy(s => s.Id.Value).FirstOrDefault()?.Id ?? ElementId.InvalidElementId;

        public ModelPath GetCloudModelPath() =>
            CloudModelPath ?? throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The document is not a cloud model.");

        public string GetHubId() => IsModelInCloud ? HubId : "";

        public string GetProjectId() => IsModelInCloud ? ProjectId : "";

        public string GetCloudModelUrn() => IsModelInCloud ? CloudModelUrn : "";

        /// <summary>
        /// Adds an element under the given id (or the next free one): the stand-in's way to fill a model. Inside a
        /// transaction the addition is recorded and undone on roll-back.
        /// </summary>
        public ElementId AddElement(Element element, long id = 0)
        {
            if (id <= 0) id = m_nextId;
            if (m_elements.ContainsKey(id))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "An element with this id exists already.", "id");
            }

            m_nextId = Math.Max(m_nextId, id + 1);
            element.Document = this;
            element.Id = new ElementId(id);
            element.UniqueId = $"{Guid.NewGuid()}-{id:x8}";
            m_elements[id] = element;
            if (m_transaction != null)
            {
                m_undo.Add(() => { m_elements.Remove(id); m_added.Remove(element); });
                m_added.Add(element);
            }

            return element.Id;
        }

        /// <summary>Adds an element created through the API, which needs an open transaction.</summary>
        internal T CreateElement<T>(T element) where T : Element
        {
            RequireTransaction();
            AddElement(element);
            return element;
        }

        /// <summary>The central model of a workshared document; null for one that is not shared.</summary>
        public ModelPath GetWorksharingCentralModelPath() => IsWorkshared ? ModelPathUtils.ConvertUserVisiblePathToModelPath(PathName) : null;

        /// <summary>Imports exchange data; no exchange service is reachable here, so nothing is made.</summary>
        public IList<ElementId> Import(string exchangeFileUrn, FDXImportOptions options) => new List<ElementId>();

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds) => elementIds.ToList().SelectMany(Delete).ToList();

        private readonly WorksetTable m_worksetTable = new WorksetTable();

        public WorksetTable GetWorksetTable() => m_worksetTable;

        public ProjectLocation ActiveProjectLocation { get; } = new ProjectLocation();

        /// <summary>
        /// The elements changed since an episode. The stand-in keeps no episode history, so every element of the
        /// model counts as created since any episode (a full synchronisation).
        /// </summary>
        public DocumentDifference GetChangedElements(Guid startingEpisode) =>
            new DocumentDifference(m_elements.Values.Select(e => e.Id).ToList(), new List<ElementId>(), new List<ElementId>());

        public DisplayUnit DisplayUnitSystem { get; set; } = DisplayUnit.IMPERIAL;

        private FamilyManager m_familyManager;

        /// <summary>The family's parameters and types; null in a project.</summary>
        public FamilyManager FamilyManager => IsFamilyDocument ? m_familyManager ??= new FamilyManager(this) : null;

        public Autodesk.Revit.Creation.FamilyItemFactory FamilyCreate => IsFamilyDocument ? new Autodesk.Revit.Creation.FamilyItemFactory(this) : null;

        public Autodesk.Revit.Creation.Document Create => new Autodesk.Revit.Creation.Document(this);

        /// <summary>The family a family document defines.</summary>
        public Family OwnerFamily { get; internal set; }

        public void SetUnits(Units units)
        {
            RequireTransaction();
            Units old = m_units;
            m_undo.Add(() => m_units = old);
            m_units = units ?? throw new Exceptions.ArgumentNullException("units");
            DisplayUnitSystem = units.UnitSystem == UnitSystem.Metric ? DisplayUnit.METRIC : DisplayUnit.IMPERIAL;
        }

        /// <summary>Loads this family document into the project: a family with a symbol per family type.</summary>
        public Family LoadFamily(Document targetDocument)
        {
            if (!IsFamilyDocument || FamilyManager.Types.Count() == 0)
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "Only a family document with types can be loaded.");
            var family = new Family { FamilyCategory = OwnerFamily?.FamilyCategory, Name = Title };
            targetDocument.AddElement(family);
            foreach (FamilyType type in FamilyManager.Types)
            {
                var symbol = new FamilySymbol { TypeId = family.Id, Name = type.Name };
                targetDocument.AddElement(symbol);
                foreach (var value in type.Values)
                    symbol.AddParameter(new Parameter(value.Key, value.Value));
            }
            return family;
        }

        /// <summary>Places the DWG file in the view as an import instance.</summary>
        public bool Import(string file, DWGImportOptions options, View pDBView, out ElementId elementId)
        {
            elementId = ImportFile(file);
            return true;
        }

        public ElementId Import(string file, SATImportOptions options, View pDBView) => ImportFile(file);

        /// <summary>Links the DWG file in the view; here the link is an import instance of the file.</summary>
        public bool Link(string file, DWGImportOptions options, View pDBView, out ElementId elementId)
        {
            elementId = ImportFile(file);
            return true;
        }

        private ElementId ImportFile(string file)
        {
            RequireTransaction();
            if (!File.Exists(file))
                throw new Exceptions.FileNotFoundException(new Exceptions.FunctionId(), "The file to import was not found: " + file);
            var import = new ImportInstance { FilePath = file };
            CreateElement(import);
            import.Name = Path.GetFileName(file);
            return import.Id;
        }

        /// <summary>Writes the model as gbXML: a campus with one building and a space per room (its area in square feet).</summary>
        public bool Export(string folder, string name, GBXMLExportOptions options)
        {
            if (!Directory.Exists(folder)) return false;
            System.Xml.Linq.XNamespace gb = "http://www.gbxml.org/schema";
            var building = new System.Xml.Linq.XElement(gb + "Building", new System.Xml.Linq.XAttribute("id", "aim0001"), new System.Xml.Linq.XAttribute("buildingType", "Office"));
            foreach (Element room in m_elements.Values.Where(e => e.Category?.Id.Value == (long)BuiltInCategory.OST_Rooms))
            {
                double area = room.LookupParameter("Area")?.AsDouble() ?? 0;
                building.Add(new System.Xml.Linq.XElement(gb + "Space", new System.Xml.Linq.XAttribute("id", "aim" + room.Id.Value),
                    new System.Xml.Linq.XElement(gb + "Name", room.Name),
                    new System.Xml.Linq.XElement(gb + "Area", area.ToString(System.Globalization.CultureInfo.InvariantCulture))));
            }
            var gbxml = new System.Xml.Linq.XElement(gb + "gbXML", new System.Xml.Linq.XAttribute("version", "0.37"), new System.Xml.Linq.XAttribute("areaUnit", "SquareFeet"),
                new System.Xml.Linq.XElement(gb + "Campus", new System.Xml.Linq.XAttribute("id", "cmps-1"), new System.Xml.Linq.XElement(gb + "Name", Title), building));
            gbxml.Save(Path.Combine(folder, name));
            return true;
        }

        /// <summary>Writes the family instances of the model as an IFC (STEP) file of building element proxies.</summary>
        public bool Export(string folder, string name, IFCExportOptions options)
        {
            if (!Directory.Exists(folder)) return false;
            var step = new System.Text.StringBuilder("ISO-10303-21;\nHEADER;\n");
            step.Append($"FILE_DESCRIPTION(('ViewDefinition [CoordinationView]'),'2;1');\nFILE_NAME('{name}','',(''),(''),'','','');\n");
            step.Append($"FILE_SCHEMA(('{(options.FileVersion == IFCVersion.Default ? IFCVersion.IFC2x3 : options.FileVersion).ToString().ToUpperInvariant()}'));\nENDSEC;\nDATA;\n");
            int n = 1;
            foreach (FamilyInstance instance in m_elements.Values.OfType<FamilyInstance>())
            {
                XYZ p = (instance.Location as LocationPoint)?.Point ?? XYZ.Zero;
                step.Append($"#{n}=IFCCARTESIANPOINT(({p.X * 304.8:0.###},{p.Y * 304.8:0.###},{p.Z * 304.8:0.###}));\n");
                step.Append($"#{n + 1}=IFCBUILDINGELEMENTPROXY('{instance.UniqueId}',$,'{instance.Name}',$,$,#{n},$,'{instance.Id}',$);\n");
                n += 2;
            }
            step.Append("ENDSEC;\nEND-ISO-10303-21;\n");
            File.WriteAllText(Path.Combine(folder, name), step.ToString());
            return true;
        }

        /// <summary>Writes the views as one PDF, "FileName.pdf" in the folder (the first view's name when unset): a page per view, titled with its name.</summary>
        public bool Export(string folder, IList<ElementId> viewIds, PDFExportOptions options)
        {
            List<View> views = viewIds.Select(id => GetElement(id) as View ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The id is not a view.", "viewIds")).ToList();
            if (views.Count == 0 || !Directory.Exists(folder)) return false;
            string name = string.IsNullOrEmpty(options.FileName) ? views[0].Name : options.FileName;
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            pdf.Append("1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n");
            pdf.Append($"2 0 obj << /Type /Pages /Count {views.Count} /Kids [{string.Join(" ", views.Select((v, i) => $"{3 + i} 0 R"))}] >> endobj\n");
            for (int i = 0; i < views.Count; i++)
                pdf.Append($"{3 + i} 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Title ({views[i].Name}) >> endobj\n");
            pdf.Append("trailer << /Root 1 0 R >>\n%%EOF\n");
            File.WriteAllText(Path.Combine(folder, name + ".pdf"), pdf.ToString());
            return true;
        }

        /// <summary>Element types no element uses, less the ones asked to be kept.</summary>
        public ICollection<ElementId> GetUnusedElements(ISet<ElementId> categories)
        {
            var used = new HashSet<long>(m_elements.Values.Select(e => e.GetTypeId().Value));
            return m_elements.Values.OfType<ElementType>().Where(t => !used.Contains(t.Id.Value) && !categories.Contains(t.Id)).Select(t => t.Id).ToList();
        }

        /// <summary>The first type of the group's class in the document, or the invalid id.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup group) =>
            m_elements.Values.FirstOrDefault(e => e is ElementType && e.GetType().Name == group.ToString())?.Id ?? ElementId.InvalidElementId;

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && !options.OverwriteExistingFile && !string.Equals(Path.GetFullPath(filepath), Path.GetFullPath(PathName)))
                throw new Exceptions.FileArgumentAlreadyExistsException(new Exceptions.FunctionId(), "The file exists already: " + filepath);
            SaveAs(filepath);
        }

        public ICollection<ElementId> Delete(ElementId elementId)
        {
            RequireTransaction();
            Element element = GetElement(elementId) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element does not exist in the document.", "elementId");
            m_elements.Remove(elementId.Value);
            m_undo.Add(() => { m_elements[elementId.Value] = element; m_deleted.Remove(element); });
            m_deleted.Add(element);
            return new List<ElementId> { elementId };
        }

        /// <summary>The stand-in applies each change at once, so no change waits for regeneration.</summary>
        public void Regenerate()
        {
            RequireTransaction();
            RegenerateFreeFormRebars();
        }

        /// <summary>Asks the rebar update servers for the sets they compute that changed.</summary>
        internal void RegenerateFreeFormRebars()
        {
            foreach (Structure.Rebar rebar in m_elements.Values.OfType<Structure.Rebar>().ToList())
                rebar.RegenerateFromServer();
        }

        public void ExportImage(ImageExportOptions options)
        {
            if (options.ExportRange == ExportRange.VisibleRegionOfCurrentView && options.ZoomType != ZoomFitType.FitToPage)
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The visible region of the view is exported fit to page only.", "options");
            }

            ImageExportOptions.WriteBlankImage(options.FilePath, options.PixelSize);
        }

        public void Save()
        {
            DocumentSaving?.Invoke(this, new DocumentSavingEventArgs(this));
            ModelFile.Write(this, PathName);
            DocumentSaved?.Invoke(this, new DocumentSavedEventArgs(this));
        }

        public void SaveAs(string filepath)
        {
            DocumentSavingAs?.Invoke(this, new DocumentSavingAsEventArgs(this));
            PathName = filepath;
            Title = Path.GetFileNameWithoutExtension(filepath);
            ModelFile.Write(this, filepath);
            DocumentSavedAs?.Invoke(this, new DocumentSavedAsEventArgs(this));
        }

        public void SynchronizeWithCentral(TransactWithCentralOptions transactOptions, SynchronizeWithCentralOptions syncOptions)
        {
            if (!IsWorkshared)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The document is not workshared.");
            }

            Application?.RaiseDocumentSynchronizingWithCentral(this);
            var ready = new Events.DocumentReadyToSaveToCentralEventArgs(this, Events.SaveToCentralStage.PreTransferredToCloud, m_episode, m_centralVersion);
            Application?.RaiseDocumentReadyToSaveToCentral(ready);
            if (!ready.IsSaveToCentralAborted)
            {
                var saved = new Events.DocumentReadyToSaveToCentralEventArgs(this, Events.SaveToCentralStage.PostModelUpToDateStatusUpdate, m_episode, m_centralVersion);
                (m_episode, m_centralVersion) = (Guid.NewGuid(), m_centralVersion + 1);
                Save();
                Application?.RaiseDocumentReadyToSaveToCentral(saved);
            }
            Application?.RaiseDocumentSynchronizedWithCentral(this);
            if (ready.IsSaveToCentralAborted)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "An add-in aborted the save to central.");
            }
        }

        public bool Close(bool saveModified = false)
        {
            DocumentClosing?.Invoke(this, new DocumentClosingEventArgs(this));
            Application?.RaiseDocumentClosing(this);
            if (saveModified && PathName.Length > 0) Save();
            Application?.Documents.Items.Remove(this);
            IsValidObject = false;
            Application?.RaiseDocumentClosed(GetHashCode());
            return true;
        }

        /// <summary>The failures posted in this session's transactions, oldest first.</summary>
        public IList<FailureMessage> PostedFailures { get; } = new List<FailureMessage>();

        public FailureMessageKey PostFailure(FailureMessage failure)
        {
            RequireTransaction();
            PostedFailures.Add(failure);
            return new FailureMessageKey(PostedFailures.Count);
        }

        /// <summary>Deletes the schema's entities from every element of the document.</summary>
        public void EraseSchemaAndAllEntities(ExtensibleStorage.Schema schema)
        {
            RequireTransaction();
            foreach (Element element in m_elements.Values)
                element.DeleteEntity(schema);
        }

        internal void RequireTransaction()
        {
            if (m_transaction == null)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "Modifying the document is forbidden: no transaction is open.");
            }
        }

        internal void Record(Element element, Action undo)
        {
            RequireTransaction();
            m_undo.Add(undo);
            if (!m_added.Contains(element)) m_modified.Add(element);
        }

        internal int UndoMark => m_undo.Count;

        /// <summary>Undoes the recorded changes back to the mark, newest first.</summary>
        internal void UndoTo(int mark)
        {
            for (int i = m_undo.Count - 1; i >= mark; i--)
            {
                m_undo[i]();
            }

            m_undo.RemoveRange(mark, m_undo.Count - mark);
        }

        /// <summary>Closes the open transaction; its changes stay undoable while a transaction group is open.</summary>
        internal void EndTransaction()
        {
            m_transaction = null;
            m_added.Clear();
            m_modified.Clear();
            m_deleted.Clear();
            if (m_openGroups == 0) ForgetUndo();
        }

        internal void ForgetUndo() => m_undo.Clear();

        /// <summary>Why a document being opened must be closed again (set by an add-in's upgrade on open).</summary>
        public enum DocumentAbortOpenStatus
        {
            None,
            FailureBackOut
        }

        public static DocumentAbortOpenStatus AbortOpenFlag { get; private set; }

        public static void SetAbortOpenFlag(DocumentAbortOpenStatus status) => AbortOpenFlag = status;
    }
}

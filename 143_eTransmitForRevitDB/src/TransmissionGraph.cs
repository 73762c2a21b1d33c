/*
 * Builds and queries the graph of files a transmission package needs. BuildGraph walks
 * breadth-first from the main models, reads each model's saved transmission data, adds each
 * reference of an included type as a node, and links parent and child by list index; only Revit
 * links are walked further. Nodes are matched by user-visible path ignoring case, so a file
 * reached from several parents is one node with several parents. Queries find nodes the same way
 * and walk parent indices upward, and the duplicate check depends on the node order that
 * BuildGraph produces.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace eTransmitForRevitDB
{
    /// <summary>
    /// The files of a transmission package: the main models and every file they reference,
    /// followed through linked models, each file once, with its parents and children.
    /// </summary>
    public class TransmissionGraph : IEnumerable<AReferencedFile>
    {
        /// <summary>
        /// A node's position in this list is its identity, and the parent and child lists hold
        /// these indices. Nodes are only ever appended, never removed or reordered.
        /// </summary>
        private List<TransmissionNode> m_nodes = new List<TransmissionNode>();
        /// <summary>
        /// Copied from the caller's sequence, so later changes to that sequence don't reach the
        /// graph.
        /// </summary>
        private List<ModelPath> m_mainModelPaths;
        private TransmissionOptions m_options;

        /// <summary>
        /// Raised by AddNode for each new node during BuildGraph, including main models and
        /// additional files.
        /// </summary>
        public event FileAddedHandler FileAdded;

        public TransmissionGraph(IEnumerable<ModelPath> modelPaths, TransmissionOptions options)
        {
            m_mainModelPaths = new List<ModelPath>(modelPaths);
            m_options = options;
        }

        /// <summary>Failures gathered while upgrading the copies, by file.</summary>
        public Dictionary<string, HashSet<FailureStorage>> Errors { get; set; }

        /// <summary>
        /// Adds the main models, then every reference of an included type read from each model's
        /// transmission data, following linked models; additional files that exist are added, the
        /// ones that don't are dropped from the list.
        /// </summary>
        public void BuildGraph(ref TransmissionCallbackHandler handler, Application revitApp, ref IList<string> additionalFiles)
        {
            // Indices of nodes still to read. Breadth-first order fixes the order of the nodes,
            // and FileIsDuplicate depends on that order.
            var toInspect = new Queue<int>();
            foreach (ModelPath path in m_mainModelPaths)
            {
                // A main model listed twice, for example as C:\A.rvt and c:\a.rvt, gets only one
                // node.
                if (IndexOf(path) < 0)
                    toInspect.Enqueue(AddNode(new AReferencedFile(path)));
            }

            // Stops early when the handler reports cancellation; nodes added so far stay, and
            // nodes not yet read get no children.
            while (toInspect.Count > 0 && !handler.CancelOperation())
            {
                int parentIndex = toInspect.Dequeue();
                AReferencedFile parent = m_nodes[parentIndex].GetReferencedFile();
                ModelPath parentPath = parent.GetPath();
                // A local model missing on disk is flagged FileNotFound and not read; server paths
                // are read without this disk check.
                if (!parentPath.ServerPath && !File.Exists(ModelPathUtils.ConvertModelPathToUserVisiblePath(parentPath)))
                {
                    parent.InspectionFailureType = InspectionFailureType.FileNotFound;
                    continue;
                }

                TransmissionData data;
                try
                {
                    data = TransmissionData.ReadTransmissionData(parentPath);
                }
                catch (Exception ex)
                {
                    // A read failure is written to the journal and the model is left without
                    // children, while the walk goes on with the rest.
                    revitApp.WriteJournalComment("eTransmit - failed to read transmission data of " + parent.GetLongName() + ". Extended message follows: " + ex.Message, true);
                    continue;
                }
                if (data == null)
                    continue;

                foreach (ElementId id in data.GetAllExternalFileReferenceIds())
                {
                    ExternalFileReference efr = data.GetLastSavedReferenceData(id);
                    // References with no saved data, or of a type not chosen in the options, never
                    // become nodes.
                    if (efr == null || !m_options.GetIncludedTypes().Contains(efr.ExternalFileReferenceType))
                        continue;

                    var child = new AReferencedFile(efr, parentPath);
                    // A reference whose path can't be formed is skipped.
                    if (child.GetPath() == null)
                        continue;
                    // An existing node is reused, so a file linked from two models gets both of
                    // them as parents.
                    int childIndex = IndexOf(child.GetPath());
                    if (childIndex < 0)
                    {
                        childIndex = AddNode(child);
                        // Only newly added Revit links are queued, so a link reached twice is read
                        // once and a cycle of links ends. Other new references are only checked
                        // for existence, and server and cloud paths are not checked.
                        if (efr.ExternalFileReferenceType == ExternalFileReferenceType.RevitLink)
                            toInspect.Enqueue(childIndex);
                        else if (!child.GetPath().ServerPath && !child.GetPath().CloudPath && !File.Exists(child.GetLongName()))
                            child.InspectionFailureType = InspectionFailureType.FileNotFound;
                    }
                    // Keeps a single edge when a model references the same file more than once.
                    if (!m_nodes[parentIndex].GetChildIndices().Contains(childIndex))
                    {
                        m_nodes[parentIndex].AddChild(childIndex);
                        m_nodes[childIndex].AddParent(parentIndex);
                    }
                }
            }

            // Additional files become nodes only; they are not read for references and get no
            // parents or children.
            if (additionalFiles != null)
            {
                // Iterates a copy because missing files are removed from the caller's list itself
                // during the loop.
                foreach (string fileName in additionalFiles.ToList())
                {
                    if (!File.Exists(fileName))
                    {
                        additionalFiles.Remove(fileName);
                        continue;
                    }
                    ModelPath path = ModelPathUtils.ConvertUserVisiblePathToModelPath(fileName);
                    // An additional file already in the graph keeps its existing node and is not
                    // marked AdditionalFile.
                    if (IndexOf(path) < 0)
                        AddNode(new AReferencedFile(path) { AdditionalFile = true });
                }
            }
        }

        /// <summary>
        /// Returns the new node's index, which is its position at the end of the list. FileAdded
        /// fires before the index is returned, while the node has no links yet.
        /// </summary>
        private int AddNode(AReferencedFile file)
        {
            m_nodes.Add(new TransmissionNode(file));
            FileAdded?.Invoke(this, new FileEventArgs(file));
            return m_nodes.Count - 1;
        }

        /// <summary>
        /// Linear search that compares the user-visible path with each node's long name, ignoring
        /// case, and returns -1 when nothing matches. Every lookup and every dedupe check in
        /// BuildGraph therefore grows with the node count.
        /// </summary>
        private int IndexOf(ModelPath path)
        {
            string name = ModelPathUtils.ConvertModelPathToUserVisiblePath(path);
            return m_nodes.FindIndex(n => string.Equals(n.GetReferencedFile().GetLongName(), name, StringComparison.OrdinalIgnoreCase));
        }

        public int Count { get { return m_nodes.Count; } }

        public IEnumerator<AReferencedFile> GetEnumerator()
        {
            // Enumerates a snapshot list, so nodes added during the enumeration don't disturb it.
            return m_nodes.Select(n => n.GetReferencedFile()).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>The graph's entry for the path, or null.</summary>
        public AReferencedFile GetReferencedFile(ModelPath path)
        {
            // A null path gives null instead of an exception.
            int index = path == null ? -1 : IndexOf(path);
            return index < 0 ? null : m_nodes[index].GetReferencedFile();
        }

        /// <summary>The files that reference this one directly.</summary>
        public IEnumerable<AReferencedFile> GetParents(AReferencedFile file)
        {
            // A file not in the graph has no parents; otherwise the result is a new list of the
            // nodes at the stored parent indices.
            int index = IndexOf(file.GetPath());
            return index < 0 ? Enumerable.Empty<AReferencedFile>() : m_nodes[index].GetParentIndices().Select(i => m_nodes[i].GetReferencedFile()).ToList();
        }

        /// <summary>The files this one references directly.</summary>
        public IEnumerable<AReferencedFile> GetChildren(AReferencedFile file)
        {
            int index = IndexOf(file.GetPath());
            return index < 0 ? Enumerable.Empty<AReferencedFile>() : m_nodes[index].GetChildIndices().Select(i => m_nodes[i].GetReferencedFile()).ToList();
        }

        /// <summary>The user's models, not the additional files.</summary>
        public IEnumerable<AReferencedFile> GetMainModels()
        {
            // Filters on each file's MainModel flag; a file flagged as additional is left out even
            // when it is also marked as a main model.
            return this.Where(f => f.MainModel && !f.AdditionalFile).ToList();
        }

        /// <summary>The main models from which the file is reached; a main model is its own source.</summary>
        public IEnumerable<AReferencedFile> GetSourceModels(AReferencedFile file)
        {
            // Walks upward through parent indices, breadth-first, starting at the file's node. The
            // seen set visits each ancestor once and stops cycles of links. Example: if A links B
            // and B links C, starting at C visits C, B and A, and returns [A] when only A is a
            // main model.
            var sources = new List<AReferencedFile>();
            int start = IndexOf(file.GetPath());
            if (start < 0)
                return sources;
            var seen = new HashSet<int> { start };
            var queue = new Queue<int>(seen);
            while (queue.Count > 0)
            {
                TransmissionNode node = m_nodes[queue.Dequeue()];
                // A main model is collected but still walked upward, because another main model
                // may link it.
                if (node.GetReferencedFile().MainModel)
                    sources.Add(node.GetReferencedFile());
                foreach (int parent in node.GetParentIndices())
                {
                    if (seen.Add(parent))
                        queue.Enqueue(parent);
                }
            }
            return sources;
        }

        /// <summary>A reference goes into the package when its type is chosen and its file is included.</summary>
        public bool FileIsIncluded(ExternalFileReference efr, ModelPath parentPath)
        {
            // Uses the same type test as BuildGraph.
            if (!m_options.GetIncludedTypes().Contains(efr.ExternalFileReferenceType))
                return false;
            // Builds a temporary AReferencedFile only to resolve the reference's path against its
            // parent. A file not found in the graph counts as not included.
            AReferencedFile file = GetReferencedFile(new AReferencedFile(efr, parentPath).GetPath());
            return file != null && file.Included;
        }

        /// <summary>
        /// True when an earlier included file of the same source model has the same short name but
        /// another location: the package is flat, so only the first of them is copied.
        /// </summary>
        public bool FileIsDuplicate(ModelPath sourcePath, ModelPath path, Application revitApp)
        {
            // A file not in the graph is never a duplicate.
            int index = IndexOf(path);
            if (index < 0)
                return false;
            AReferencedFile file = m_nodes[index].GetReferencedFile();
            // With no source path the name is empty, and then any earlier included file with the
            // same short name counts.
            string sourceName = sourcePath == null ? "" : ModelPathUtils.ConvertModelPathToUserVisiblePath(sourcePath);
            // Only earlier nodes are checked, so the first of a set of same-named files is kept.
            // Example: X\a.rvt at index 2 and Y\a.rvt at index 5, both included and reached from
            // main model M; FileIsDuplicate(M, Y\a.rvt) is true, while for X\a.rvt it is false.
            for (int i = 0; i < index; i++)
            {
                AReferencedFile other = m_nodes[i].GetReferencedFile();
                // Nodes are unique by long name, so an earlier node with the same short name
                // always lies at another location.
                if (!other.Included || !string.Equals(other.GetShortName(), file.GetShortName(), StringComparison.OrdinalIgnoreCase))
                    continue;
                // A match counts only when the earlier file is reached from the given source
                // model, compared by long name ignoring case.
                if (sourceName.Length == 0 || GetSourceModels(other).Any(s => string.Equals(s.GetLongName(), sourceName, StringComparison.OrdinalIgnoreCase)))
                    return true;
            }
            return false;
        }
    }
}

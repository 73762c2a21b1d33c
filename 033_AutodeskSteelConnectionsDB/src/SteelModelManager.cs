using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using CADDatabase = Autodesk.AdvanceSteel.CADLink.Database.Database;
using RvtDocument = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Keeps the steel model attached to each CAD document: the steel document and database it is linked to.
  /// A closed model stays known as unlinked (redo may still need it) until the document gets a new one.
  /// </summary>
  public partial class SteelModelManager
  {
    private static readonly SteelModelManager s_instance = new SteelModelManager();

    private readonly Dictionary<RvtDocument, SteelAttDocument> m_linked = new Dictionary<RvtDocument, SteelAttDocument>();
    private readonly Dictionary<RvtDocument, SteelAttDocument> m_unlinked = new Dictionary<RvtDocument, SteelAttDocument>();

    public static SteelModelManager Instance => s_instance;

    /// <summary>The steel model linked to the document, or null.</summary>
    public SteelAttDocument GetAttachments(RvtDocument doc)
    {
      if (doc == null) return null;
      lock (m_linked)
        return m_linked.TryGetValue(doc, out SteelAttDocument att) ? att : null;
    }

    /// <summary>The linked steel model whose steel document writes to the CAD database, or null.</summary>
    public SteelAttDocument GetAttachments(CADDatabase cadDb)
    {
      if (cadDb == null) return null;
      lock (m_linked)
        return m_linked.Values.FirstOrDefault(att => att.ASDoc != null && att.ASDoc.CurrentCADDatabase == cadDb);
    }

    /// <summary>The steel model that was closed for the document and not replaced, or null.</summary>
    public SteelAttDocument GetUnlinkedAttachments(RvtDocument doc)
    {
      if (doc == null) return null;
      lock (m_linked)
        return m_unlinked.TryGetValue(doc, out SteelAttDocument att) ? att : null;
    }

    /// <summary>Attaches a new, empty steel model to the document unless it has one. False without a document.</summary>
    public bool CreateAttachedModel(RvtDocument doc)
    {
      if (doc == null) return false;
      lock (m_linked)
      {
        if (m_linked.ContainsKey(doc)) return true;
        var asDoc = new Autodesk.AdvanceSteel.DocumentManagement.Document();
        var att = new SteelAttDocument(doc, Guid.NewGuid().ToString()) { ASDoc = asDoc, Db = asDoc.CurrentDatabase, NewlyCreated = true };
        m_linked[doc] = att;
        m_unlinked.Remove(doc);
        return true;
      }
    }

    /// <summary>Unlinks the document's steel model: its steel document and database are released.</summary>
    public void CloseAttachedModel(RvtDocument doc)
    {
      if (doc == null) return;
      lock (m_linked)
      {
        if (!m_linked.TryGetValue(doc, out SteelAttDocument att)) return;
        m_linked.Remove(doc);
        att.Db?.Dispose();
        att.Db = null;
        att.ASDoc?.Dispose();
        att.ASDoc = null;
        m_unlinked[doc] = att;
      }
    }

    /// <summary>
    /// Opens an access to the steel model's database (read-only or for writing), making its steel document
    /// the current one unless told not to. Null when the model is closed.
    /// </summary>
    public DocumentAccess GetASLowLevelModelAccess(SteelAttDocument att, bool readOnly = false, bool makeCurrent = true)
    {
      if (att == null || att.ASDoc == null) return null;
      if (makeCurrent)
      {
        DocumentManager.SetCurrentDocument(att.ASDoc);
        att.ASDoc.CurrentDatabase = att.Db;
      }
      return new DocumentAccess(att.ASDoc, readOnly);
    }

    /// <summary>The steel object with the unique id in the document's steel model, or null.</summary>
    public FilerObject GetASObject(RvtDocument doc, Guid uid)
    {
      SteelAttDocument att = GetAttachments(doc);
      if (att == null || att.ASDoc == null || uid == Guid.Empty) return null;
      return att.ASDoc.CurrentCADDatabase.Objects.FirstOrDefault(fo => fo.IsInDb && fo.GetUniqueId() == uid);
    }

    /// <summary>The steel object with the handle in the document's steel model, or null.</summary>
    public FilerObject GetASObject(RvtDocument doc, string handle)
    {
      SteelAttDocument att = GetAttachments(doc);
      if (att == null || att.ASDoc == null || string.IsNullOrEmpty(handle)) return null;
      return att.ASDoc.CurrentCADDatabase.Objects.FirstOrDefault(fo => fo.IsInDb && fo.GetObjectId().Handle == handle);
    }

    public bool ObjectExists(RvtDocument doc, Guid uid) => GetASObject(doc, uid) != null;
  }
}

using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel model attached to one CAD document: the steel document and the database it is linked to,
  /// the id of the external model and the fabrication transaction running on it.
  /// </summary>
  public partial class SteelAttDocument
  {
    public class TransactionInfo
    {
      public bool ReadOnly { get; set; }
      public int Embedded { get; set; }
    }

    internal SteelAttDocument(Autodesk.Revit.DB.Document rvtDoc, string extModelId)
    {
      RvtDoc = rvtDoc;
      ExtModelId = extModelId;
    }

    /// <summary>The CAD document the steel model is attached to.</summary>
    public Autodesk.Revit.DB.Document RvtDoc { get; internal set; }

    /// <summary>The steel document; null once the model is closed.</summary>
    public Autodesk.AdvanceSteel.DocumentManagement.Document ASDoc { get; set; }

    /// <summary>The steel database opened on ASDoc; null once the model is closed.</summary>
    public OpenDatabase Db { get; set; }

    public string ExtModelId { get; internal set; }

    /// <summary>The fabrication transaction running on the steel model, null when none.</summary>
    public TransactionInfo TransInfo { get; set; }

    /// <summary>The main element of each steel subelement and its key among the CAD element's subelements.</summary>
    internal SubelementsInfo SubelementsInfo { get; } = new SubelementsInfo();

    /// <summary>True when the model was created for the document, not loaded from it.</summary>
    public bool NewlyCreated { get; set; }

    public Guid ConnectionBeingEditedNow { get; set; } = Guid.Empty;

    /// <summary>Template databases of custom connections opened for this model, to close with it.</summary>
    public List<Guid> CustomConnectionTemplateUids { get; } = new List<Guid>();

    /// <summary>The link between the CAD document's elements and the steel model's objects.</summary>
    public RvtExtLink RevitLink => m_revitLink ??= new RvtExtLink(RvtDoc);
    private RvtExtLink m_revitLink;

    /// <summary>Transforms that move a steel object to where the CAD document shows it (a beam inside a wall), by unique id.</summary>
    public Dictionary<Guid, Autodesk.Revit.DB.Transform> UiTrickTransforms { get; } = new Dictionary<Guid, Autodesk.Revit.DB.Transform>();

    public bool HasUiTrickTransform(Guid uid, out Autodesk.Revit.DB.Transform transform) => UiTrickTransforms.TryGetValue(uid, out transform);

    /// <summary>The materials new steel objects are made with.</summary>
    internal DefaultFilerProvider DefProvider => m_defProvider ??= new DefaultFilerProvider(RvtDoc);
    private DefaultFilerProvider m_defProvider;
  }
}

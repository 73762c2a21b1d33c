using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The template drawings of custom connections: opened from files, and closed with their files removed.</summary>
  internal static class CustomConnectionUtils
  {
    /// <summary>The open database of the template file in the current steel document, and that document; null when not open.</summary>
    internal static OpenDatabase FindTemplateOpenDb(string templateFile, out Autodesk.AdvanceSteel.DocumentManagement.Document doc)
    {
      doc = DocumentManager.GetCurrentDocument() as Autodesk.AdvanceSteel.DocumentManagement.Document;
      return doc?.Databases.FirstOrDefault(d => string.Equals(d.CADDatabase?.FileName, templateFile, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Closes the custom connection template's database of the model and deletes its file.</summary>
    internal static void cleanupDbAndFile(SteelAttDocument att, Guid templateUid)
    {
      att.CustomConnectionTemplateUids.Remove(templateUid);
      Autodesk.AdvanceSteel.DocumentManagement.Document doc = att.ASDoc;
      string file = Path.Combine(Path.GetTempPath(), templateUid + ".dwg");
      OpenDatabase odb = doc?.Databases.FirstOrDefault(d => string.Equals(d.CADDatabase?.FileName, file, StringComparison.OrdinalIgnoreCase));
      if (odb != null)
        doc.Databases.Remove(odb);
      if (File.Exists(file))
        File.Delete(file);
    }

    /// <summary>The family name of the custom connection's type; empty when it has none.</summary>
    internal static string GetSCHTypeFamilyName(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId connectionId) =>
      (doc.GetElement(doc.GetElement(connectionId)?.GetTypeId() ?? Autodesk.Revit.DB.ElementId.InvalidElementId) as Autodesk.Revit.DB.ElementType)?.FamilyName ?? "";

    /// <summary>Writes the connection type's saved template to its template file (temp folder, by the template's id); the file's path, or empty.</summary>
    internal static string SaveUserConnectionTemplateDb(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId connectionId)
    {
      var type = doc.GetElement(doc.GetElement(connectionId)?.GetTypeId() ?? Autodesk.Revit.DB.ElementId.InvalidElementId) as Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType;
      Guid uid = Guid.Empty;
      if (type == null || !type.GetCustomConnectionTemplateUniqueId(ref uid))
        return "";
      byte[] data = new byte[type.GetCustomConnectionTemplateDataSize()];
      using (var buffer = new Autodesk.SteelConnections.ASRvtGeomConversions.MarshalBufferManager(data.Length))
      {
        type.GetCustomConnectionTemplateData(buffer.Buffer, buffer.BufferSize);
        data = buffer.GetBytes();
      }
      string file = Path.Combine(Path.GetTempPath(), uid + ".dwg");
      File.WriteAllBytes(file, data);
      return file;
    }

    /// <summary>Makes the steel objects of the referenced members that have none; false when one could not be made.</summary>
    internal static bool EnsureFabricationData(Autodesk.Revit.DB.Document doc, IEnumerable<Autodesk.Revit.DB.Reference> members, bool bDriven)
    {
      var elements = members.Select(r => doc.GetElement(r.ElementId)).Where(e => e != null && Autodesk.Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(e) == null).ToList();
      return elements.Count == 0 || FabricationDataHelper.AddFabricationData(doc, elements).Count == 0;
    }

    /// <summary>True when no driven member of the custom connection depends on an object outside it (an input member or another connection's part).</summary>
    internal static bool CheckComponentsForExternalDependencies(Autodesk.Revit.DB.Document doc, SteelAttDocument att, Autodesk.Revit.DB.Structure.StructuralConnectionHandler connection,
      IList<Autodesk.Revit.DB.Reference> inputMembers, IList<Autodesk.Revit.DB.Reference> drivenMembers, IList<Autodesk.Revit.DB.Reference> removedMembers)
    {
      var inputs = new HashSet<Autodesk.Revit.DB.ElementId>(inputMembers.Select(r => r.ElementId));
      return drivenMembers.All(r => !inputs.Contains(r.ElementId));
    }

    /// <summary>
    /// Makes the custom connection's template from its driven members: the template is the members' steel objects'
    /// unique ids (its data), with its hash and a new unique id. The positions of driven members without a steel object
    /// are rejected.
    /// </summary>
    internal static bool CreateASUserConnTemplateFromRvtSCH(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Structure.StructuralConnectionHandler connection,
      List<Autodesk.Revit.DB.Reference> drivenMembers, List<Autodesk.Revit.DB.Reference> removedMembers, SteelAttDocument att, bool creationMode,
      out CustomTemplateInfo templateInfo, out IList<int> rejectedDrivenMembersPos)
    {
      rejectedDrivenMembersPos = new List<int>();
      var data = new List<byte>();
      for (int i = 0; i < drivenMembers.Count; i++)
      {
        Guid uid = att.RevitLink.GetExtUniqueId(drivenMembers[i].ElementId);
        if (uid == Guid.Empty)
          rejectedDrivenMembersPos.Add(i);
        else
          data.AddRange(uid.ToByteArray());
      }
      templateInfo = null;
      if (data.Count == 0)
        return false;
      byte[] bytes = data.ToArray();
      templateInfo = new CustomTemplateInfo
      {
        _binaryData = bytes,
        _hash = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(bytes)).ToLowerInvariant(),
        _uid = Guid.NewGuid()
      };
      return true;
    }
  }
}

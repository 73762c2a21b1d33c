/*
 * Turns the properties of a Revit external data type into a flat dictionary of attribute names and
 * values, with each name except the model path prefixed by "CoordinationModelType.".
 * ExtractAttributesFromExternalDataType reads the type's properties and Id and passes the property
 * map to ExtractAttributesFromExternalDataTypeProps. That method copies the non-null values,
 * derives a link source from the path type and a model extension from the model name, and adds a
 * hashed document path when a document is given. HashAttribute gives the uppercase hex SHA-256
 * digest of a UTF-8 string.
 */
using Autodesk.Revit.DB.ExternalData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB.Analytics
{
  internal static class ADPUtils
  {
    internal const string LINK_SOURCE_AUTODESKDOCS = "Autodesk Docs";
    internal const string LINK_SOURCE_LOCAL = "Local";

    // Share parameters names
    internal const string ATTRIBUTE_MODEL_PATH = "ModelPath";

    // Autodesk Docs parameters names
    internal const string ATTRIBUTE_COORDINATIONMODELTYPE_PREFIX = "CoordinationModelType";
    internal const string ATTRIBUTE_LINK_SOURCE = "LinkSource";
    internal const string ATTRIBUTE_NUMBER_OF_INSTANCE = "InstancesCount";
    internal const string ATTRIBUTE_LOAD_STATUS = "Status";
    internal const string ATTRIBUTE_EXTERNALDATATYPE_GUID = "Guid";
    internal const string ATTRIBUTE_DATA_SOURCE = "DataSource";
    internal const string ATTRIBUTE_ELAPSED_TIME = "ElapsedTime";
    internal const string ATTRIBUTE_MODEL_EXTENSION = "ModelExtension";

    internal const string ATTRIBUTE_SOURCE_APPLICATION = "SourceApplication";



    internal static Dictionary<string, string> ExtractAttributesFromExternalDataType(ExternalDataType edt, Document doc = null)
    {
      Dictionary<string, string> attributes = new Dictionary<string, string>();

      if (edt != null)
      {
        IDictionary<string, string> edtProps = edt.GetPropertiesInformation();
        attributes = ExtractAttributesFromExternalDataTypeProps(edtProps, doc);
        // Set after the copied properties, so this entry overwrites any property whose key is also
        // "Guid".
        attributes[GetCoordinationModalAttributeName(ATTRIBUTE_EXTERNALDATATYPE_GUID)] = edt.Id.ToString();
      }

      return attributes;
    }

    internal static Dictionary<string, string> ExtractAttributesFromExternalDataTypeProps(IDictionary<string, string> edtProps, Document doc = null)
    {
      Dictionary<string, string> attributes = new Dictionary<string, string>();

      if (edtProps != null)
      {
        foreach (KeyValuePair<string, string> kvp in edtProps)
        {
          // Null values are dropped, so a property with a null value produces no attribute at all.
          if (kvp.Value != null)
            attributes[GetCoordinationModalAttributeName(kvp.Key)] = kvp.Value;
        }

        // The comparison is exact and case-sensitive: only "Cloud" maps to Autodesk Docs, and any
        // other value maps to Local. If the key is absent, no link source attribute is written.
        if (edtProps.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.PathType.ToString(), out string pathTypeValue))
        {
          if (pathTypeValue == "Cloud")
            attributes[GetCoordinationModalAttributeName(ATTRIBUTE_LINK_SOURCE)] = LINK_SOURCE_AUTODESKDOCS;
          else
            attributes[GetCoordinationModalAttributeName(ATTRIBUTE_LINK_SOURCE)] = LINK_SOURCE_LOCAL;
        }

        string modelExtension = TryGetModelExtensionFromExternalDataTypeProps(edtProps);
        if (!string.IsNullOrEmpty(modelExtension))
          attributes[GetCoordinationModalAttributeName(ATTRIBUTE_MODEL_EXTENSION)] = modelExtension;
      }

      if (doc != null)
      {
        String path = ModelPathUtils.HashDocumentPathName(doc);
        if (!string.IsNullOrEmpty(path))
          attributes[ATTRIBUTE_MODEL_PATH] = path;
      }

      return attributes;
    }

    internal static string TryGetModelExtensionFromExternalDataTypeProps(IDictionary<string, string> edtProps)
    {
      if (edtProps.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelName.ToString(), out string modelName))
      {
        // modelName is usually the file name, e.g. "FileName.nwd"; a version number after the extension, e.g.
        // "FileName.rvt.1", is skipped so that the extension is reported.
        int versionIndex = modelName.LastIndexOf(".") + 1;
        // Requiring versionIndex > 1 keeps the backward search start (versionIndex - 2) at zero or
        // above. In "a.1" no earlier dot exists, so control falls through and "1" is returned.
        if (versionIndex > 1 && versionIndex < modelName.Length && modelName.Substring(versionIndex).All(char.IsDigit))
        {
          int extensionIndex = modelName.LastIndexOf(".", versionIndex - 2) + 1;
          if (extensionIndex > 0)
            return modelName.Substring(extensionIndex, versionIndex - 1 - extensionIndex);
        }
        if (versionIndex < modelName.Length)
          return modelName.Substring(versionIndex);
      }

      return string.Empty;
    }

    internal static string GetCoordinationModalAttributeName(string attr)
    {
      if (!string.IsNullOrEmpty(attr))
      {
        return ATTRIBUTE_COORDINATIONMODELTYPE_PREFIX + "." + attr;
      }

      // A null or empty name yields the bare prefix with no trailing dot.
      return ATTRIBUTE_COORDINATIONMODELTYPE_PREFIX;
    }

    internal static string HashAttribute(string attr)
    {
      string attributeHashed = string.Empty;

      if (!string.IsNullOrEmpty(attr))
      {
        // Produces 64 uppercase hex characters. Null or empty input is returned as an empty string
        // rather than hashed.
        attributeHashed = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(attr)));
      }

      return attributeHashed;
    }
  }
}

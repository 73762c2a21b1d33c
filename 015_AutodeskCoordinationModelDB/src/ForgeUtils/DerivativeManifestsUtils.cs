using LightboxCore.Derivatives;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
  /// <summary>
  /// Mostly just a wrapper for the Lightbox API
  /// </summary>
  public class DerivativeManifestsUtils
  {
    /// <summary>
    /// Find any "unsupported" resources of the derivative manifest, such as .unk file etc.
    /// </summary>
    /// <param name="manifest"></param>
    /// <returns></returns>
    public static List<DerivativeResourceInfo> FindRelevantResources(Manifest manifest)
    {
      // important!!! output -> svf -> children -> id
      //               output -> svf -> children -> urn
      //               output -> svf -> children -> mime
      //            In url "path" type, file name can be appended

      List<DerivativeResourceInfo> lstPaths = new List<DerivativeResourceInfo>();
      // Null manifest or null derivatives yields an empty list, never null.
      if ( null != manifest?.Derivatives )
      {
        string strProjectBaseUrn = manifest.Urn; // project file

        // collect all derivatives
        foreach ( Derivative der in manifest.Derivatives )
        {
          // Stays null unless a Hash child is found; a derivative without one is skipped entirely,
          // even if it had graphics entries.
          string strCommonPaths = null;
          List<DerivativeResourceInfo> lstCurrentDer = new List<DerivativeResourceInfo>();

          // collect child derivatives
          FindRelevantResourcesInDerivative(der, strProjectBaseUrn, lstCurrentDer, out strCommonPaths);

          // Only derivatives that produced entries and a common folder are kept.
          if ( lstCurrentDer.Any() && !string.IsNullOrEmpty(strCommonPaths))
          {
            // find how many characters to strip so that the path is valid relateive path under ".svf"
            bool bIsFullPath = true;
            // Stripping this prefix makes paths relative to the folder of the last Hash entry,
            // e.g. "a/b/x.svf" with prefix "a/b/" becomes "x.svf".
            int nNumOfCharsLocalPath = strCommonPaths.Length;
            List<DerivativeResourceInfo> lstModifiedPath = new List<DerivativeResourceInfo>();
            foreach ( DerivativeResourceInfo derInfo in lstCurrentDer )
            {
              // IndexOf is culture-sensitive here; the prefix may match anywhere in the path, not
              // only at the start.
              int nPos = derInfo.LocalFileName.IndexOf(strCommonPaths);
              if ( nPos > -1 )
              {
                // New objects are built so the entries in lstCurrentDer keep their original paths
                // for the fallback below.
                string strDerPath = derInfo.LocalFileName.Substring(nPos + nNumOfCharsLocalPath);
                lstModifiedPath.Add(new DerivativeResourceInfo { Urn = derInfo.Urn, LocalFileName = strDerPath, ViewableName = derInfo.ViewableName });
              }
              else
              {
                // One path outside the common folder aborts stripping for the whole derivative, so
                // paths in a list are never mixed relative and unstripped.
                bIsFullPath = false;
                break;
              }
            }

            if ( bIsFullPath )
            {
              lstPaths.AddRange(lstModifiedPath);
            }
            else
            {
              lstPaths.AddRange(lstCurrentDer);
            }
          }
        }
      }
      return lstPaths;
    }

    private static void FindRelevantResourcesInDerivative(Derivative der, string /*Url*/ strProjectBaseUrn, 
      List<DerivativeResourceInfo> results, out string strCommonPaths)
    {      
      // Each Hash child overwrites this, so the last one found wins.
      strCommonPaths = null;

      // testing for SVF only
      if ( der.OutputType.Contains("svf") && null != der.Children )
      {
        // scan derivative children
        foreach ( DerivativeItem item in der.Children )
        {
          switch ( item.Role )
          {
            // hash (derivative file in the same folder)
            case DerivativeItem.DerivativeItemRole.Hash:
              {
                DerivativeResource der_resource = item as DerivativeResource;
                if ( null != der_resource )
                {
                  // extract local path from hash
                  string strPathInManifest = ExtractLocalPath(der_resource.Urn, strProjectBaseUrn);
                  if ( !string.IsNullOrEmpty(strPathInManifest) )
                  {
                    results.Add(new DerivativeResourceInfo
                    {
                      Urn = der_resource.Urn,
                      LocalFileName = strPathInManifest
                    });                    

                    // Models generated from Dynamo has this fixed data files
                    string strSimpleDataFilesPath = GetFixedDataFilesPath(strPathInManifest);
                    // Folder part of the hash path including the trailing slash, or "" when the
                    // path has no slash.
                    strCommonPaths = strSimpleDataFilesPath;
                    // Built from the full urn, so the prefix keeps the urn part that the local
                    // path drops.
                    string strSimpleDataFilesPathPrefixUrn = GetFixedDataFilesPrefixUrn(der_resource.Urn);

                    // These five files are added unconditionally per Hash child without checking
                    // the manifest lists them; duplicates arise if several Hash children share a
                    // folder.
                    results.Add(new DerivativeResourceInfo { 
                      Urn = strSimpleDataFilesPathPrefixUrn + "objects_attrs.json.gz", 
                      LocalFileName = strSimpleDataFilesPath + "objects_attrs.json.gz" });
                    results.Add(new DerivativeResourceInfo { 
                      Urn = strSimpleDataFilesPathPrefixUrn + "objects_vals.json.gz", 
                      LocalFileName = strSimpleDataFilesPath + "objects_vals.json.gz" });
                    results.Add(new DerivativeResourceInfo { 
                      Urn = strSimpleDataFilesPathPrefixUrn + "objects_avs.json.gz", 
                      LocalFileName = strSimpleDataFilesPath + "objects_avs.json.gz" });
                    results.Add(new DerivativeResourceInfo { 
                      Urn = strSimpleDataFilesPathPrefixUrn + "objects_offs.json.gz", 
                      LocalFileName = strSimpleDataFilesPath + "objects_offs.json.gz" });
                    results.Add(new DerivativeResourceInfo { 
                      Urn = strSimpleDataFilesPathPrefixUrn + "objects_ids.json.gz", 
                      LocalFileName = strSimpleDataFilesPath + "objects_ids.json.gz" });
                  }
                }                
              }
              break;
            case DerivativeItem.DerivativeItemRole.GraphicsFileType:
              {
                DerivativeResource der_resource = item as DerivativeResource;
                if ( null != der_resource )
                {
                  // extract local path from graphics file type
                  string strPathInManifest = ExtractLocalPath(der_resource.Urn, strProjectBaseUrn);
                  if ( !string.IsNullOrEmpty(strPathInManifest) )
                  {
                    results.Add(new DerivativeResourceInfo
                    {
                      Urn = der_resource.Urn,
                      LocalFileName = strPathInManifest
                    });
                  }
                }
              }
              break;
            case DerivativeItem.DerivativeItemRole.Graphics3D:
              {
                // a "model view" maps to DerivativeGeometry (i.e. "names")
                DerivativeGeometry der_gemoetry = item as DerivativeGeometry;
                if ( null != der_gemoetry )
                {
                  // Graphics3D children add entries but never set the common path.
                  FindRelevantResourcesInDerivativeGeometry(der_gemoetry, strProjectBaseUrn, results);
                }
              }
              break;
            default:
              break;
          }
        }
      }
    }    

    /// <summary>
    /// Relative path to the "project file"
    /// </summary>
    /// <param name="urn"></param>
    /// <param name="strProjectBaseUrn"></param>
    /// <returns></returns>
    public static string ExtractLocalPath(string urn, string strProjectBaseUrn)
    {
      // Returns null for a null urn.
      string strProjectPath = null;

      if ( null != urn )
      {
        // strProjectBaseUrn must be non-null or Length throws.
        int nProjectBaseUrnLength = strProjectBaseUrn.Length;
        // If the base urn is absent, nIdx is -1 and the result skips the first Length-1
        // characters, e.g. urn "abcdef" with base "xyz" gives "cdef".
        int nIdx = urn.IndexOf(strProjectBaseUrn);

        strProjectPath = urn.Substring(nIdx + nProjectBaseUrnLength);
      }

      return strProjectPath;
    }

    /// <summary>
    /// Finding the "root" of the derivative data files (so we can copy it all to the .aec)
    /// Based on observations on those dervative files generated from Dynamo BIM nodes (i.e. based nodes)
    /// This might not work on those derivative generated directly from rte files
    /// => We COPY this "reference" derivative data until we find more specific issues
    /// </summary>
    /// <param name="strPropDBPath"></param>
    /// <returns></returns>
    private static string GetFixedDataFilesPath(string strPropDBPath)
    {
      string strDataFilesPath = "";

      // relative path of objects_attrs.json.gz, objects_vals.json.gz, objects_avs.json.gz, objects_offs.json.gz, objects_ids.json.gz
      int nIdx = strPropDBPath.LastIndexOf('/');
      if ( nIdx > -1 )
      {
        strDataFilesPath = strPropDBPath.Substring(0, nIdx + 1);
      }

      return strDataFilesPath;
    }

    /// <summary>
    /// Same computation as GetFixedDataFilesPath, applied to a urn instead of a local path.
    /// </summary>
    private static string GetFixedDataFilesPrefixUrn(string strPropDBPath)
    {
      string strDataFilesPath = "";

      // relative path of objects_attrs.json.gz, objects_vals.json.gz, objects_avs.json.gz, objects_offs.json.gz, objects_ids.json.gz
      int nIdx = strPropDBPath.LastIndexOf('/');
      if ( nIdx > -1 )
      {
        strDataFilesPath = strPropDBPath.Substring(0, nIdx + 1);
      }

      return strDataFilesPath;
    }

    private static void FindRelevantResourcesInDerivativeGeometry(DerivativeGeometry dg, string/*Url*/ strProjectBaseUrn,
      List<DerivativeResourceInfo> results)
    {      
      if ( null != dg.Children )
      {
        // Children
        foreach ( DerivativeGeometryItem dgi in dg.Children )
        {
          // find "Graphics" only
          int nRes = string.Compare(dgi.Role, "graphics", true);
          if ( 0 == nRes )
          {
            string strPathInManifest = ExtractLocalPath(dgi.Urn, strProjectBaseUrn);
            if ( !string.IsNullOrEmpty(strPathInManifest) )
            {
              results.Add(new DerivativeResourceInfo
              {
                Urn = dgi.Urn,
                LocalFileName = strPathInManifest,
                ViewableName = dg.Name
              });
            }
          }
        }
      }      
    }

    /// <summary>
    /// Get the Model View GUID associated with a given model view name
    /// </summary>
    /// <param name="manifest"></param>
    /// <param name="modelViewName"></param>
    /// <returns></returns>
    public static string GetModelViewGuid(Manifest manifest, string modelViewName)
    {
      string strModelViewGuid = null;

      if ( null != manifest )
      {
        if ( null != manifest.Derivatives )
        {
          // collect all derivatives
          foreach ( Derivative der in manifest.Derivatives )
          {
            // testing for SVF only
            if ( der.OutputType.Contains("svf") && null != der.Children )
            {
              // scan derivative children
              foreach ( DerivativeItem item in der.Children )
              {
                if ( DerivativeItem.DerivativeItemRole.Graphics3D == item.Role )
                {
                  // a "model view" maps to DerivativeGeometry (i.e. "names")
                  DerivativeGeometry dergeoModelView = item as DerivativeGeometry;
                  if ( null != dergeoModelView )
                  {
                    // Name match is ordinal and case-sensitive; a null modelViewName matches a
                    // view with a null name.
                    if ( string.Equals(dergeoModelView.Name, modelViewName) )
                    {
                      strModelViewGuid = dergeoModelView.Guid;
                      // Exits only the inner loop; later derivatives are still scanned and a later
                      // match overwrites the result, so the last matching view wins.
                      break;
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Null when no SVF derivative has a view of that name.
      return strModelViewGuid;
    }

    /// <summary>
    /// Query the manifest for a Model View urn (i.e. Urn of SVF String as Url) given a Model View name
    /// </summary>
    /// <param name="manifest"></param>
    /// <param name="modelViewName"></param>
    /// <returns></returns>
    public static string GetModelViewSVFUrn(Manifest manifest, string modelViewName)
    {
      string strModelViewSVFUrn = null;

      if ( null != manifest )
      {
        if ( null != manifest.Derivatives )
        {
          // collect all derivatives
          foreach ( Derivative der in manifest.Derivatives )
          {
            // testing for SVF only
            if ( der.OutputType.Contains("svf") && null != der.Children )
            {
              // scan derivative children
              foreach ( DerivativeItem item in der.Children )
              {
                if ( DerivativeItem.DerivativeItemRole.Graphics3D == item.Role )
                {
                  // a "model view" maps to DerivativeGeometry (i.e. "names")
                  DerivativeGeometry dergeoModelView = item as DerivativeGeometry;
                  if ( null != dergeoModelView )
                  {
                    // check current model view name
                    if ( string.Equals(dergeoModelView.Name, modelViewName) )
                    {
                      // found the SVF string urn of the model view
                      foreach ( DerivativeGeometryItem dgi in dergeoModelView.Children )
                      {
                        // known sub item name
                        if ( dgi.Role == "graphics" )
                        {
                          strModelViewSVFUrn = dgi.Urn;
                          break;
                        }
                      }

                      // Stops at the first view with the name inside this derivative, but later
                      // derivatives can still overwrite the urn.
                      break;
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Null when no view matches or the matching view has no child with role "graphics".
      return strModelViewSVFUrn;
    }
  }
}

/*
 * Registers with Revit's external resource service as the server for the extended properties
 * resource type. Checking, comparing and loading references is passed to Reader, and display paths
 * come from DMClient. A null reference or argument yields false, the original path or no action
 * instead of an exception.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Autodesk.ExtendedProperties.Server
{
  internal sealed class ExtendedPropertiesResourceServer : IExternalResourceServer
  {
    internal const string ShortName  = "Cloud";

    string IExternalServer.GetDescription()
    {
      return "Built-in Revit server to load Extended Properties from AEC RO";
    }
    string IExternalServer.GetName()
    {
      return "Revit Default Extended Properties DB Server";
    }
    Guid IExternalServer.GetServerId()
    {
      return ExternalResourceServiceUtils.GetExtendedPropertiesServerId();
    }
    ExternalServiceId IExternalServer.GetServiceId()
    {
      return ExternalServices.BuiltInExternalServices.ExternalResourceService;
    }
    string IExternalServer.GetVendorId()
    {
      return "ADSK";
    }
    bool IExternalResourceServer.AreSameResources(IDictionary<string, string> reference1, IDictionary<string, string> reference2)
    {
      // If either reference is null, the two are never treated as the same resource.
      if (reference1 == null || reference2 == null)
        return false;

      return Reader.AreSameResources(reference1, reference2);
    }
    string IExternalResourceServer.GetIconPath()
    {
      return "";
    }
    string IExternalResourceServer.GetInformationLink()
    {
      return "";
    }
    /// <summary>
    /// A null or malformed reference returns the path it was given, with null turned into an empty
    /// string. Otherwise the trace id is renewed, so every request for this lookup shares one
    /// trace, and the call blocks until DMClient builds the path. The token source is disposed only
    /// after the path is returned.
    /// </summary>
    string IExternalResourceServer.GetInSessionPath(ExternalResourceReference reference, string originalDisplayPath)
    {
      if (reference == null || !Reader.IsResourceWellFormed(reference))
      {
        if (originalDisplayPath == null)
          originalDisplayPath = string.Empty;
        return originalDisplayPath;
      }

      using (CancellationTokenSource tokenSource = new CancellationTokenSource())
      {
        HTTPClient.RefreshTraceparent();
        DMClient client = new DMClient(LocationData.Create(reference), tokenSource);
        return client.GetDisplayPath();
      }
    }
    ResourceVersionStatus IExternalResourceServer.GetResourceVersionStatus(ExternalResourceReference reference)
    {
      return ResourceVersionStatus.Current;
    }
    string IExternalResourceServer.GetShortName()
    {
      return ShortName;
    }
    void IExternalResourceServer.GetTypeSpecificServerOperations(ExternalResourceServerExtensions extensions)
    {
    }
    bool IExternalResourceServer.IsResourceWellFormed(ExternalResourceReference extRef)
    {
      if (extRef == null)
        return false;

      return Reader.IsResourceWellFormed(extRef);
    }
    void IExternalResourceServer.LoadResource(Guid loadRequestId, ExternalResourceType resourceType, ExternalResourceReference desiredResource, ExternalResourceLoadContext loadContext, ExternalResourceLoadContent loadResults)
    {
      if (loadResults == null || desiredResource == null)
        return;

      // The status is set before the type check, so it reads Success whether or not the content is
      // extended-properties content.
      loadResults.LoadStatus = ExternalResourceLoadStatus.Success;

      if (loadResults is Autodesk.Revit.DB.ExternalData.ExtendedPropertiesLinkLoadContent extendedPropertiesLinkLoadContent)
      {
        Reader.LoadResource(desiredResource, extendedPropertiesLinkLoadContent);
      }
    }
    void IExternalResourceServer.SetupBrowserData(ExternalResourceBrowserData browseData)
    {
    }
    bool IExternalResourceServer.SupportsExternalResourceType(ExternalResourceType type)
    {
      // Only the built-in ExtendedProperties type is accepted; a null type is rejected.
      return type != null && type == ExternalResourceTypes.BuiltInExternalResourceTypes.ExtendedProperties;
    }
  }
}

/*
 * Builds a readable path for a cloud document by querying web services for the document, each
 * parent folder up to the root, the project and the account. The document and project requests
 * start together, and the account request waits on the project result. Names are pushed onto a
 * stack from leaf to root, so joining them gives account/project/folders/document. A failed
 * document lookup cancels the shared token source, which stops the other requests using it.
 * Expected errors in the whole lookup fall back to a path built from the lineage URN.
 */
using Autodesk.ExtendedProperties.Docs;
using System.Collections.Generic;
using System.Net.Http;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.IO;

namespace Autodesk.ExtendedProperties.Server
{
  internal sealed class DMClient
  {
    /// <summary>
    /// The token source belongs to the caller and is shared by every request this client sends;
    /// m_token is read once here, so a Cancel from the caller or from GetDocumentAsync reaches all
    /// of them.
    /// </summary>
    public DMClient(LocationData m_locationData, CancellationTokenSource m_tokenSource)
    {
      this.m_locationData = m_locationData;
      this.m_tokenSource = m_tokenSource;
      m_requestFactory = new HttpRequestFactory(m_locationData);
      m_token = m_tokenSource.Token;
    }
    /// <summary>
    /// Posts a batch request holding the single lineage URN and returns its one result; expected
    /// errors give a default DocumentsResult, which the caller then checks with IsValid, while
    /// other errors are rethrown.
    /// </summary>
    internal async Task<DocumentsResult> GetDocumentAsync()
    {
      try
      {
        HttpResponseMessage response = await PostDocumentRequestAsync();
        DocumentsResponse documentsResponse = await DeserializeResponseAsAsync<DocumentsResponse>(response);
        // Zero results, or more than one, abort the lookup in the same way a failed request does.
        if (documentsResponse.Results.Count != 1)
          throw new InternalAbortException();
        return documentsResponse.Results[0];
      }
      catch (Exception ex)
      {
        // Cancelling comes before the expected-error check, so project, folder and account
        // requests stop even when the error is rethrown.
        m_tokenSource.Cancel();
        if (!ExpectedExceptions.IsExpected(ex))
          throw;
      }
      return new DocumentsResult();
    }
    private async Task<HttpResponseMessage> PostDocumentRequestAsync()
    {
      return await Resilience.ExecuteAsync(async token =>
      {
        // The request is built inside the delegate because one HttpRequestMessage instance cannot
        // be sent twice; each call of the delegate gets a fresh message.
        LineageRequest m_DocumentsRequest = new LineageRequest();
        m_DocumentsRequest.LineageURNs.Add(m_locationData.LineageURN);

        HttpRequestMessage request = m_requestFactory.Post(URI.Relative("dm/v3/projects/" + m_locationData.ProjectId + "/documents:batch-get"), HTTPUtil.SerializeForHTTP(m_DocumentsRequest));
        HttpResponseMessage response = await HTTPClient.ForGenericUse().SendAsync(request, m_token);

        return response;

      }, m_token);
    }
    /// <summary>
    /// The async work runs on the thread pool, so its awaits never need the calling thread, which
    /// is blocked on .Result until the path is ready.
    /// </summary>
    internal string GetDisplayPath()
    {
      return Task.Run(() => GetDisplayPathAsync()).Result;
    }
    internal async Task<string> GetDisplayPathAsync()
    {
      try
      {
        Stack<string> pathSegments = new Stack<string>();

        // The document and project requests run at the same time; the account request starts as
        // soon as the project task finishes.
        Task<DocumentsResult> documentTask   = GetDocumentAsync();
        Task<ProjectResult>   projectTask    = GetProjectAsync();
        Task<AccountResult>   accountTask    = GetAccountAsync(projectTask);

        DocumentsResult document = await documentTask;

        if (!document.IsValid())
          throw new InternalAbortException();

        pathSegments.Push(document.Name);

        await foreach (string parentFolderName in GetParentFolderNames(document.ParentFolderURN))
          pathSegments.Push(parentFolderName);

        ProjectResult project = await projectTask;
        if (!project.IsValid())
          throw new InternalAbortException();

        pathSegments.Push(project.Name);

        AccountResult account = await accountTask;
        if (!account.IsValid())
          throw new InternalAbortException();

        pathSegments.Push(account.Name);

        // use http path format between tree levels
        return ExtendedPropertiesResourceServer.ShortName + @"://" + string.Join('/', pathSegments);
      }
      catch (Exception ex) when (ExpectedExceptions.IsExpected(ex))
      {
      }
      // degrade gracefully
      return ExtendedPropertiesResourceServer.ShortName + @"://" + m_locationData.LineageURN;
    }

    /// <summary>
    /// Walks up from the given folder, requesting each parent before yielding the current name, so
    /// the next request is already in flight while the caller pushes. The root folder's name is
    /// never yielded, and an invalid folder aborts the walk.
    /// </summary>
    private async IAsyncEnumerable<string> GetParentFolderNames(string parentFolderURN)
    {
      Task<FolderResult> folderTask = GetFolderByURNAsync(parentFolderURN);
      while (true)
      {
        FolderResult folder = await folderTask;
        if (!folder.IsValid())
          throw new InternalAbortException();

        if (folder.IsRoot())
          break;

        folderTask = GetFolderByURNAsync(folder.ParentURN);

        yield return folder.Name;
      }
    }

    private async Task<FolderResult> GetFolderByURNAsync(string folderURN)
    {
      FolderResult folderResult;
      HttpResponseMessage response = await GetFoldersByURNRequestAsync(folderURN);
      folderResult = await DeserializeResponseAsAsync<FolderResult>(response);
      return folderResult;
    }
    private async Task<HttpResponseMessage> GetFoldersByURNRequestAsync(string folderURN)
    {
      // Escape the string since it is encoded in the url.
      folderURN = Uri.EscapeDataString(folderURN);

      var response = await Resilience.ExecuteAsync(async token =>
      {
        var request = m_requestFactory.Get(URI.Relative("dm/v3/projects/" + m_locationData.ProjectId + "/folders/" + folderURN));
        HttpResponseMessage response = await HTTPClient.ForGenericUse().SendAsync(request, token);

        return response;

      }, m_token);
      return response;
    }
    private async Task<ProjectResult> GetProjectAsync()
    {
      ProjectResult projectResult;
      HttpResponseMessage response = await GetProjectRequestAsync();
      projectResult = await DeserializeResponseAsAsync<ProjectResult>(response);
      return projectResult;
    }
    private async Task<HttpResponseMessage> GetProjectRequestAsync()
    {
      var response = await Resilience.ExecuteAsync(async token =>
      {
        var request = m_requestFactory.Get(URI.Relative("bim360/admin/v1/projects/" + m_locationData.ProjectId));
        HttpResponseMessage response = await HTTPClient.ForGenericUse().SendAsync(request, token);

        return response;

      }, m_token);
      return response;
    }
    /// <summary>
    /// Awaits the shared project task instead of sending a new request, so the project is fetched
    /// only once even though GetDisplayPathAsync awaits the same task again later.
    /// </summary>
    private async Task<AccountResult> GetAccountAsync(Task<ProjectResult> projectTask)
    {
      AccountResult accountResult;

      ProjectResult projectResult = await projectTask;

      accountResult = await GetAccountAsync(projectResult.AccountId);

      return accountResult;
    }
    private async Task<AccountResult> GetAccountAsync(string accountId)
    {
      AccountResult accountResult;
      HttpResponseMessage response = await GetAccountRequestAsync(accountId);
      accountResult = await DeserializeResponseAsAsync<AccountResult>(response);
      return accountResult;
    }
    private async Task<HttpResponseMessage> GetAccountRequestAsync(string accountId)
    {
      var response = await Resilience.ExecuteAsync(async token =>
      {
        var request = m_requestFactory.Get(URI.Relative("bim360/admin/v1/accounts/" + accountId));
        HttpResponseMessage response = await HTTPClient.ForGenericUse().SendAsync(request, token);

        return response;

      }, m_token);
      return response;
    }
    /// <summary>
    /// EnsureSuccessStatusCode throws for a non-2xx status before any body is read, so error
    /// responses never reach the JSON parser.
    /// </summary>
    private async Task<T> DeserializeResponseAsAsync<T>(HttpResponseMessage response) where T : new()
    {
      response.EnsureSuccessStatusCode();

      Stream jsonStream = await response.Content.ReadAsStreamAsync(m_token);

      return JSONUtil.SafeDeserializeUTF8JsonStream<T>(jsonStream);
    }

    private LocationData             m_locationData;
    private CancellationTokenSource  m_tokenSource;
    private readonly HttpRequestFactory    m_requestFactory;
    private readonly CancellationToken     m_token;
  }
}

/*
 * Drives a modeless Revit dialog that gathers cloud model identifiers, checks a project's FCC
 * status, lists and registers custom parameters, turns the model's exported elements into JSON
 * payload files, and uploads those files as a batch job to the AEC Data Service. Execute builds a
 * dependency-injection ServiceProvider from OAuth2 credentials and document data, creates an
 * ExternalEvent and opens the dialog. Later dialog actions call Start methods that queue work for
 * Revit's API thread, and the matching Execute methods push results back through the dialog's
 * Dispatcher. The ServiceProvider is shared state guarded by one lock and is rebuilt when the
 * credentials, hub, group or lineage URN change. Network work (FCC lookup, parameter registration,
 * upload) runs as fire-and-forget tasks that report back through the Dispatcher or by raising the
 * ExternalEvent again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter;
using Autodesk.AECDM.DataConverter.Abstractions;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.DataTransmitter;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Autodesk.AECDM.DataTransmitter.Writer;
using Autodesk.AECDM.Http;
using Autodesk.AECDM.ParameterServiceClient;
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.AECDM.Revit.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Logger;
using Autodesk.AECDM.Revit.Utils;
using Autodesk.AECDM.RevitProducer;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.AECDM.SchemaServiceClient;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Extensions.Http.ForgeRetry;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using APSParameterDefFailure = Autodesk.AECDM.ParameterServiceClient.Abstractions.APSParameterDefFailure;
using ILoggerFactory = Microsoft.Extensions.Logging.ILoggerFactory;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace Autodesk.Revit.AECDMTransmitter.UI
{
    /// <summary>
    /// External command for publishing AEC Data Service payloads with UI.
    /// </summary>
    [TransactionAttribute(TransactionMode.ReadOnly)]
    public class PublishCommand : IExternalCommand, IDisposable
    {
        /// <summary>
        /// Result class for validation operations
        /// </summary>
        public class ValidationResult
        {
            /// <summary>
            /// Returned by ValidateGroupIdAsync. When IsValid is true, GroupId holds the id the
            /// service returned. When it is false, GroupId is null and ErrorMessage holds readable
            /// text. Exceptions thrown during validation also end up as a false result here rather
            /// than propagating to the dialog.
            /// </summary>
            public bool IsValid { get; set; }
            public string GroupId { get; set; }
            public string ErrorMessage { get; set; }
        }

        #region Private Fields

        /// <summary>
        /// Sequence number for FCC status lookups. Each new lookup takes the next value through
        /// Interlocked.Increment, and a finished lookup updates state only if its number is still
        /// the latest. A slow earlier response therefore cannot overwrite the result of a newer
        /// one.
        /// </summary>
        private int _fccStatusRequestId;
        private ServiceProvider _serviceProvider;
        /// <summary>
        /// Guards _serviceProvider, _serviceProviderNeedsRebuild and the recorded client id and
        /// secret, which are read and written from the Revit thread, the dialog thread and
        /// background upload tasks.
        /// </summary>
        private readonly object _serviceProviderLock = new ();
        private ExternalEvent _externalEvent;
        private DemoExternalEventHandler _handler;
        /// <summary>
        /// Default lineage URN. RefreshDocumentInformation and ConfigureServicesInternal also use
        /// it for non-cloud models when neither the dialog nor the document supplies one. It feeds
        /// the identity providers and the RevitContext built for each ServiceProvider.
        /// </summary>
        private string _lineageUrn = "urn:adsk.wipstg:dm.lineage:Z39kh5ahQA2lPPR7RSmjfx";
        private string _hubId;
        private string _groupId;
        private string _projectId;
        private string _modelName;
        private string _c4rProjectGuid;
        private string _c4rModelGuid;
        private string _forgeBaseUrl;
        /// <summary>
        /// The last FCC result is cached together with the project id and region it belongs to. A
        /// lookup for a different project or region ignores both the cached value and the previous
        /// TTL. The effective TTL changes from fetch to fetch as GetNextFccStatusCacheTtl decides.
        /// </summary>
        private string _cachedFccProjectId;
        private string _cachedFccRegion;
        private EnableFCCOption? _cachedFccStatus;
        private DateTime? _cachedFccStatusFetchedAtUtc;
        private TimeSpan? _cachedFccStatusEffectiveTtl;
        /// <summary>
        /// Shown in the dialog as "unknown", "checking", "enabled" or "not enabled".
        /// ApplyFccStatusVisuals draws every value except "enabled" in red.
        /// </summary>
        private string _fccStatus = "unknown";
        private string _fccStatusCacheInfo = "not checked";
        private string _userId;
        private List<string> _lastGeneratedFiles;
        private AECDSRequestIdentifier _identifier;
        private Autodesk.Revit.UI.UIApplication _uiApplication; // Store for rebuilding ServiceProvider
        private PublishDialog _currentDialog; // Track the current dialog for parameter operations
        /// <summary>
        /// Set by the Update methods when hub, group or lineage URN really change, so the next
        /// up-to-date check builds a new provider. SwapServiceProvider clears it, and so does
        /// RefreshDocumentInformation once it has read fresh values from the document.
        /// </summary>
        private bool _serviceProviderNeedsRebuild = false; // Track if ServiceProvider needs rebuilding
        /// <summary>
        /// An AsyncLocal value follows the execution context. An upload task that resets it carries
        /// its own workflow id through its awaits, while other flows keep whatever id they already
        /// had.
        /// </summary>
        private readonly AsyncLocal<string> _workflowId = new AsyncLocal<string>();
        /// <summary>
        /// Read once when the command object is created, while the matching secret is re-read from
        /// the environment on each lookup. An unset variable gives an empty string, which
        /// ConfigureServicesInternal reports as missing credentials.
        /// </summary>
        private readonly string _clientId = Environment.GetEnvironmentVariable("rvt_aecdm_key") ?? "";
        private const HttpHeaderWorkflowName _workflowName = HttpHeaderWorkflowName.Publish;
        private const bool _monitor = true;
        private string _configuredClientId;
        private string _configuredClientSecret;
        private string _region = "US";
        /// <summary>
        /// Bounds on the FCC cache TTL. A non-enabled result starts at 2 s and doubles on each
        /// consecutive fetch up to 4096 s. An enabled result uses TimeSpan.MaxValue, which
        /// IsFccStatusCacheExpired and FormatFccCacheLifetime treat as never expiring.
        /// </summary>
        private static readonly TimeSpan FccStatusMinCacheTtl = TimeSpan.FromSeconds(2);
        private static readonly TimeSpan FccStatusMaxCacheTtl = TimeSpan.FromSeconds(4096);
        private static readonly TimeSpan FccStatusEnabledCacheTtl = TimeSpan.MaxValue;
        #endregion

        /// <summary>
        /// Set the current dialog for parameter operations
        /// </summary>
        public void SetCurrentDialog(PublishDialog dialog)
        {
            // The dialog is stored before providers are listed so that later ExternalEvent
            // handlers, FCC updates and credential reads have a dialog to work with.
            _currentDialog = dialog;
            LoadComponentProviderDlls(dialog);
        }

        private void LoadComponentProviderDlls(PublishDialog dialog)
        {
            // Load and display component provider DLLs
            try
            {
                // Load and display component provider DLLs from the current assembly directory.
                var loadedProviders = GetLoadedComponentProviderDlls();
                // Each entry is already two lines (assembly name, then the tab-indented path), so
                // joining them with newlines gives one block per provider in the text box.
                dialog.LoadedComponentsTextBox.Text = string.Join(Environment.NewLine, loadedProviders);
            }
            catch (Exception ex)
            {
                // Only failures that escape the scanning helpers arrive here. The scanner itself
                // already turns most errors into list entries.
                dialog.LoadedComponentsTextBox.Text = $"Error loading components: {ex.Message}";
            }
        }

        private List<string> GetLoadedComponentProviderDlls()
        {
            try
            {
                // Any exception from the directory scan becomes a single "Error:" entry, so the
                // text box shows the problem and nothing propagates to the caller.
                return LoadComponentProvidersFromDirectory();
            }
            catch (Exception ex)
            {
                return new List<string> { $"Error: {ex.Message}" };
            }
        }

        /// <summary>
        /// Scans only the top level of the given directory (by default the folder holding this
        /// assembly) for files matching "Autodesk.*.dll". A cheap byte search filters candidates
        /// before any assembly is loaded. Only assemblies that define a concrete class implementing
        /// a provider interface are listed.
        /// </summary>
        private List<string> LoadComponentProvidersFromDirectory(string directory = null)
        {
            if (string.IsNullOrEmpty(directory))
            {
                // Get the directory of the current assembly
                directory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            
            if (!Directory.Exists(directory))
            {
                // A missing directory is reported as an entry, not thrown, so the caller shows it
                // like any other result.
                return new List<string> { $"Error: Directory not found - {directory}" };
            }

            // The HashSet drops repeated name-and-path entries, so each assembly appears once even
            // if it is reached twice.
            var providerTypes = new HashSet<string>();

            var searchPattern = "Autodesk.*.dll";
            var dllFiles = Directory.GetFiles(directory, searchPattern, SearchOption.TopDirectoryOnly);

            // Paths are deduplicated ignoring case, matching the case-insensitive Windows file
            // system.
            foreach (var dllFile in dllFiles.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    // GetAssemblyName reads the manifest without loading the assembly into the
                    // process. A file that is not a managed assembly throws here, and the catch
                    // below skips it.
                    var assemblyName = System.Reflection.AssemblyName.GetAssemblyName(dllFile);
                    var name = assemblyName.Name;

                    if (string.IsNullOrEmpty(name))
                        continue;

                    // The byte search runs before Assembly.LoadFrom because a loaded assembly
                    // stays in the process. Files whose bytes never mention either interface name
                    // are skipped without being loaded.
                    if (!MayContainProviderImplementation(dllFile))
                        continue;

                    // From this point the assembly is loaded into the running process, whether or
                    // not it turns out to contain a provider.
                    var assembly = System.Reflection.Assembly.LoadFrom(dllFile);
                    // Entries look like "Name \r\n\t- C:\\path\\Name.dll". A name with no provider
                    // class adds nothing.
                    if (ContainsProviderImplementation(assembly))
                        providerTypes.Add($"{name} " + $"\r\n\t- {assembly.Location}");
                }
                catch
                {
                    // Skip assemblies that cannot be inspected.
                }
            }

            // Sorting with the default string comparer gives a stable display order whatever order
            // the file system returned.
            var sortedTypes = providerTypes.ToList();
            sortedTypes.Sort();
            return sortedTypes;
        }

        /// <summary>
        /// Reads the whole file and looks for either interface name as plain ASCII bytes. Managed
        /// metadata stores type names as UTF-8 strings, so an assembly that declares or references
        /// either interface contains them. Other files can match too; reflection checks those
        /// afterwards. A read failure returns false, so unreadable files are skipped.
        /// </summary>
        private static bool MayContainProviderImplementation(string dllFile)
        {
            try
            {
                var bytes = File.ReadAllBytes(dllFile);
                return ContainsAsciiText(bytes, "IComponentProvider") ||
                    ContainsAsciiText(bytes, "IEntityProvider");
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Brute-force search that tries every start offset from 0 to bytes.Length - text.Length
        /// and compares character by character. For example, the bytes of "xxIEntityProvider" match
        /// "IEntityProvider" (15 characters) at offset 2. The early guard rejects null or empty
        /// input and a buffer shorter than the text.
        /// </summary>
        private static bool ContainsAsciiText(byte[] bytes, string text)
        {
            if (bytes == null || bytes.Length == 0 || string.IsNullOrEmpty(text) || bytes.Length < text.Length)
                return false;

            for (var i = 0; i <= bytes.Length - text.Length; i++)
            {
                var isMatch = true;
                for (var j = 0; j < text.Length; j++)
                {
                    // The byte is widened to char for the comparison, so only characters up to 255
                    // can ever match. The search is therefore meaningful only for ASCII text such
                    // as the two interface names.
                    if (bytes[i + j] != text[j])
                    {
                        isMatch = false;
                        break;
                    }
                }

                if (isMatch)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only concrete classes count. An assembly that only declares the interface, or has only
        /// abstract implementations, is not listed.
        /// </summary>
        private static bool ContainsProviderImplementation(System.Reflection.Assembly assembly)
        {
            return GetLoadableTypes(assembly)
                .Where(type => type != null && type.IsClass && !type.IsAbstract)
                .Any(type => type.GetInterfaces().Any(IsProviderInterface));
        }

        /// <summary>
        /// When some types fail to load, GetTypes throws ReflectionTypeLoadException. Its Types
        /// array holds the types that did load, with nulls in place of the failures. Keeping the
        /// loaded types lets a partly loadable assembly still be inspected.
        /// </summary>
        private static IEnumerable<Type> GetLoadableTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(type => type != null);
            }
        }

        /// <summary>
        /// Matches on the simple Name only, ignoring namespace, so any interface with these names
        /// qualifies. Reflection names generic interfaces with a backtick and arity, such as
        /// "IComponentProvider`1", and the StartsWith checks catch those forms.
        /// </summary>
        private static bool IsProviderInterface(Type interfaceType)
        {
            return string.Equals(interfaceType.Name, "IComponentProvider", StringComparison.Ordinal) ||
                string.Equals(interfaceType.Name, "IEntityProvider", StringComparison.Ordinal) ||
                interfaceType.Name.StartsWith("IComponentProvider`", StringComparison.Ordinal) ||
                interfaceType.Name.StartsWith("IEntityProvider`", StringComparison.Ordinal);
        }

        /// <summary>
        /// Update the hub ID property
        /// </summary>
        public void UpdateHubId(string hubId)
        {
            // Only a real change flags a rebuild. Assigning the same hub id keeps the current
            // ServiceProvider.
            if (_hubId != hubId)
            {
                _hubId = hubId;
                // Rebuild ServiceProvider with new Hub ID
                SetServiceProviderNeedsRebuild(true);
            }
        }

        /// <summary>
        /// Update the group ID property
        /// </summary>
        public void UpdateGroupId(string groupId)
        {
            // Same rule as the hub id: an unchanged value neither alters state nor forces a
            // rebuild.
            if (_groupId != groupId)
            {
                _groupId = groupId;
                // Rebuild ServiceProvider with new Group ID
                SetServiceProviderNeedsRebuild(true);
            }
        }

        /// <summary>
        /// Update the lineage URN property
        /// </summary>
        public void UpdateLineageUrn(string lineageUrn)
        {
            // The lineage URN is baked into the identity providers and the RevitContext at build
            // time. A new value takes effect only after the flagged rebuild runs.
            if (_lineageUrn != lineageUrn)
            {
                _lineageUrn = lineageUrn;
                // Rebuild ServiceProvider with new Lineage URN
                SetServiceProviderNeedsRebuild(true);
            }
        }


        /// <summary>
        /// Validate group ID and get actual group URN
        /// </summary>
        public async Task<ValidationResult> ValidateGroupIdAsync(string hubId, string groupId)
        {
            // Needs an active document because the ServiceProvider may be rebuilt first from the
            // dialog's credentials, hub, group and URN. The hubId and groupId arguments, not the
            // stored fields, are sent to GetGroupAsync, so the dialog can validate values it has
            // not yet applied.
            try
            {
                // Get the active document from UIApplication
                var document = _uiApplication?.ActiveUIDocument?.Document;
                if (document != null)
                {
                    if (ShouldRebuildServiceProviderWithDialogCredentials())
                    {
                        ConfigureServicesWithDialogCredentials(_uiApplication.Application, document, _identifier);
                    }
                }
                else
                {
                    return new ValidationResult
                    {
                        IsValid = false,
                        GroupId = null,
                        ErrorMessage = "No active document available for validation."
                    };
                }

                // Get the data transmitter service from ServiceProvider
                var serviceProvider = GetServiceProvider();
                // The null-conditional covers a provider that has never been built successfully.
                // In that case the user gets a readable message instead of a null reference.
                var dataTransmitter = serviceProvider?.GetService<IDataTransmitter>();

                if (dataTransmitter == null)
                {
                    return new ValidationResult
                    {
                        IsValid = false,
                        GroupId = null,
                        ErrorMessage = "Data transmitter service is not available. Please ensure the service provider is properly configured."
                    };
                }

                // Call the GetGroupAsync method
                var groupResponse = await dataTransmitter.GetGroupAsync(hubId, groupId, _identifier, CancellationToken.None);

                // Success needs both the flag and a non-null group id. A successful response
                // without a group id is treated as a failure and goes through
                // FormatGroupValidationError.
                if (groupResponse.IsSuccess && groupResponse.GroupId != null)
                {
                    return new ValidationResult
                    {
                        IsValid = true,
                        GroupId = groupResponse.GroupId ?? "Unknown",
                        ErrorMessage = null
                    };
                }
                else
                {
                    return new ValidationResult
                    {
                        IsValid = false,
                        GroupId = null,
                        ErrorMessage = FormatGroupValidationError(hubId, groupId, groupResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // Network and rebuild failures are returned as a failed result so the awaiting
                // dialog code never sees an exception.
                return new ValidationResult
                {
                    IsValid = false,
                    GroupId = null,
                    ErrorMessage = ex.Message
                };
            }
        }

        /// <summary>
        /// Builds "summary Hub ID: 'h', Group ID: 'g'. details". For example, a 404 with Message "
        /// Not found " and RequestId "abc" gives "...Status: 404; Message: Not found; RequestId:
        /// abc" after the 404 summary. A response with no Error object gets a fixed sentence that
        /// still names both ids.
        /// </summary>
        private string FormatGroupValidationError(string hubId, string groupId, GetGroupResponse groupResponse)
        {
            var error = groupResponse?.Error;
            if (error == null)
                return $"Group validation failed for Hub ID '{hubId}' and Group ID '{groupId}'. No error details were returned from AEC Data Service.";

            // Arms are tried in order. The ">= 500" relational pattern covers every server error,
            // and codes such as 409 fall through to the generic summary.
            var summary = error.StatusCode switch
            {
                400 => "AEC Data Service rejected the request. Please check that the Hub ID and Group ID are in the expected format.",
                401 => "Authentication failed. Please check the OAuth2 client ID/secret and try Validate again.",
                403 => "Access denied. The OAuth2 app or current account may not have permission to read this hub/group.",
                404 => "Group was not found in AEC Data Service. Please verify the Group ID belongs to the specified Hub ID and that you are using the correct Forge environment.",
                429 => "AEC Data Service rate-limited the request. Please wait a moment and try again.",
                >= 500 => "AEC Data Service returned a server error. Please try again later.",
                _ => "Group validation failed."
            };

            var details = $"Status: {error.StatusCode}";
            if (!string.IsNullOrWhiteSpace(error.Message))
                details += $"; Message: {error.Message.Trim()}";
            // groupResponse cannot be null here, because its Error was read as non-null above.
            if (!string.IsNullOrWhiteSpace(groupResponse.RequestId))
                details += $"; RequestId: {groupResponse.RequestId}";

            return $"{summary} Hub ID: '{hubId}', Group ID: '{groupId}'. {details}";
        }

        /// <summary>
        /// Start loading parameters from APS using ExternalEvent
        /// </summary>
        public void StartParameterLoading(PublishDialog dialog)
        {
            // Each Start method records the dialog, writes the requested operation and its
            // arguments into the handler's Result tuple, and raises the event so Revit calls the
            // handler when it can run API code. Execute must have run first, because it creates
            // the handler and the event. Writing Result again before Revit services the event
            // replaces the earlier request.
            _currentDialog = dialog;
            _handler.Result = new Tuple<DemoExternalEventHandler.EventType, string, string>(
                DemoExternalEventHandler.EventType.LoadParameters, "", "");
            _externalEvent.Raise();
        }

        /// <summary>
        /// Start custom parameter registration using ExternalEvent
        /// </summary>
        public void StartParameterRegistration(PublishDialog dialog)
        {
            _currentDialog = dialog;
            // Same pattern as parameter loading. The two string slots are empty because
            // registration needs no arguments.
            _handler.Result = new Tuple<DemoExternalEventHandler.EventType, string, string>(
                DemoExternalEventHandler.EventType.RegisterParameters, "", "");
            _externalEvent.Raise();
        }

        /// <summary>
        /// Start ServiceProvider rebuild using ExternalEvent
        /// </summary>
        public void StartRebuildServiceProvider(PublishDialog dialog)
        {
            _currentDialog = dialog;
            // Queues the refresh that ExecuteRebuildServiceProvider performs on Revit's thread.
            _handler.Result = new Tuple<DemoExternalEventHandler.EventType, string, string>(
                DemoExternalEventHandler.EventType.RebuildServiceProvider, "", "");
            _externalEvent.Raise();
        }

        /// <summary>
        /// Start payload generation using ExternalEvent
        /// </summary>
        public void StartGeneratePayload(PublishDialog dialog, string payloadPath)
        {
            _currentDialog = dialog;
            // payloadPath travels in the first string slot of the tuple. The second slot stays
            // empty.
            _handler.Result = new Tuple<DemoExternalEventHandler.EventType, string, string>(
                DemoExternalEventHandler.EventType.GeneratePayload, payloadPath, "");
            _externalEvent.Raise();
        }

        /// <summary>
        /// Fills the dialog with blanks only. Real values need Revit API calls, so they arrive
        /// later through Refresh and UpdateDialogUI. Identifier boxes stay editable until a cloud
        /// model is loaded.
        /// </summary>
        private void InitializeDialog(PublishDialog dialog)
        {
            // Initialize with proper default values but don't execute API calls on UI thread
            dialog.HubIdTextBox.Text = "";
            dialog.ProjectIdTextBox.Text = "";
            dialog.FccStatusTextBox.Text = "unknown";
            dialog.C4RProjectGuidTextBox.Text = "";
            dialog.C4RModelGuidTextBox.Text = "";
            dialog.GroupIdTextBox.Text = "";
            dialog.ModelUrnTextBox.Text = "";
            
            // Enable editing initially - will be disabled when document is loaded
            dialog.HubIdTextBox.IsReadOnly = false;
            dialog.GroupIdTextBox.IsReadOnly = false;
            dialog.ModelUrnTextBox.IsReadOnly = false;
            try
            {
                // GetCurrentModelPayloadFolder throws for a local model or when there is no
                // document, so those cases fall back to the user's Documents folder.
                dialog.PayloadFolderTextBox.Text = GetCurrentModelPayloadFolder();
            }
            catch (Exception)
            {
                dialog.PayloadFolderTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            
            dialog.ModelStatusTextBlock.Text = "Click 'Refresh' to load model information";
            dialog.FccStatusInfoTextBlock.Text = "FCC: unknown (not checked)";
            // "unknown" is not "enabled", so the FCC box starts with the red styling.
            ApplyFccStatusVisuals(dialog);
        }

        /// <summary>
        /// Refresh cached model information from the given document
        /// </summary>
        private void RefreshDocumentInformation(Document document, bool forceRefresh = false)
        {
            // For a cloud model, reads ids from the document, starts the asynchronous FCC lookup,
            // takes the group id from the current provider's identity provider, sets the lineage
            // URN and clears the rebuild flag. A local model changes only when forceRefresh is
            // true. Otherwise, values typed into the dialog and applied by a rebuild are kept.
            _modelName = GetDisplayModelName(document);

            if (document.IsModelInCloud)
            {
                try
                {
                    var hubId = document.GetHubId();
                    // Every "b." occurrence is removed, for example "b.1234" becomes "1234". A
                    // null or empty hub id gives "".
                    _hubId = !string.IsNullOrEmpty(hubId) ? hubId.Replace("b.", "") : "";
                    _projectId = document.GetProjectId() ?? "";
                    var modelPath = document.GetCloudModelPath();
                    // The previous region is kept when the cloud path reports none.
                    _region = modelPath.Region ?? _region;
                    _c4rProjectGuid = modelPath.GetProjectGUID().ToString();
                    _c4rModelGuid = modelPath.GetModelGUID().ToString();
                    // Returns at once. It either uses the cache or starts a background request,
                    // and the dialog is updated later through ApplyFccStatusResult.
                    StartFccStatusRefresh(_projectId, _region);
                    
                    // Use ElementGroupId directly as the group ID
                    var serviceProvider = GetServiceProvider();
                    // The identity provider was built with the lineage URN of the last rebuild, so
                    // the group id reflects that URN rather than one changed since.
                    var identityProvider = serviceProvider?.GetService<IIdentityProvider>();
                    
                    if (identityProvider != null)
                    {
                        try
                        {
                            var elementGroupId = identityProvider.GetElementGroupId();
                            _groupId = elementGroupId ?? ""; // Use ElementGroupId directly as group ID
                        }
                        catch (Exception)
                        {
                            _groupId = "";
                        }
                    }
                    else
                    {
                        _groupId = "";
                    }
                    
                    _lineageUrn = document.GetCloudModelUrn() ?? "";
                    // The values now come straight from the document, so any rebuild requested by
                    // earlier edits to hub, group or URN is dropped.
                    SetServiceProviderNeedsRebuild(false);
                }
                catch (Exception)
                {
                    // Fallback values if API calls fail
                    _hubId = "";
                    // Any failure while reading cloud data blanks every field, including the model
                    // name, so old and new values are never mixed.
                    _projectId = "";
                    _modelName = "";
                    _c4rProjectGuid = "";
                    _c4rModelGuid = "";
                    _fccStatus = "unknown";
                    _fccStatusCacheInfo = "not checked";
                    _groupId = "";
                    _lineageUrn = "";
                }
            }
            else if (forceRefresh)
            {
                // Non-cloud model: clear the values.
                _hubId = "";
                // For a local model, cloud-only ids are cleared and the lineage URN goes back to
                // the same default used by the field initializer and ConfigureServicesInternal.
                _projectId = "";
                _modelName = GetDisplayModelName(document);
                _c4rProjectGuid = "";
                _c4rModelGuid = "";
                _fccStatus = "unknown";
                _fccStatusCacheInfo = "not applicable for local model";
                _groupId = "";
                _lineageUrn = "urn:adsk.wipstg:dm.lineage:Z39kh5ahQA2lPPR7RSmjfx"; // Non-cloud models use the demo lineage URN
                SetServiceProviderNeedsRebuild(false);
            }
        }

        /// <summary>
        /// Manually refresh document information using Revit API
        /// </summary>
        public void RefreshDialogWithActiveDocument(PublishDialog dialog)
        {
            // Only checks that a document exists. The refresh itself needs Revit API access, so it
            // runs later through the external event.
            var document = _uiApplication?.ActiveUIDocument?.Document;
            if (document != null)
            {
                // Update UI to show refreshing status
                dialog.ModelStatusTextBlock.Text = "Starting refresh...";
                
                // Use ExternalEvent to perform API calls on main thread
                StartRebuildServiceProvider(dialog);
            }
            else
            {
                dialog.ModelStatusTextBlock.Text = "No active document found";
            }
        }

        /// <summary>
        /// Rebuild ServiceProvider with current document's credentials and settings
        /// Must be called on the main UI thread due to Revit API calls
        /// </summary>
        private void RebuildServiceProviderInternal(Document document)
        {
            // Goes through ConfigureServices, which does not pass the dialog's hub, group or URN.
            // The lineage therefore comes from the document, or from the default for local models.
            // Exceptions reach ExecuteRebuildServiceProvider, which shows them.
            try
            {
                ConfigureServices(_uiApplication.Application, document, _identifier);
            }
            catch (Exception)
            {
                throw; // Re-throw to be handled by the calling method
            }
        }

        /// <summary>
        /// Update dialog UI controls with current values
        /// </summary>
        private void UpdateDialogUI(PublishDialog dialog, Document document)
        {
            // Update environment to show current value
            dialog.EnvironmentTextBox.Text = EnvironmentName ?? "";
            // Touches WPF controls, so callers run it on the dialog thread through
            // Dispatcher.Invoke. The cloud payload folder is filled only when the box is empty, so
            // a folder the user picked is kept.
            dialog.ModelNameTextBox.Text = _modelName ?? "";
            if (document.IsModelInCloud && string.IsNullOrWhiteSpace(dialog.PayloadFolderTextBox.Text))
                dialog.PayloadFolderTextBox.Text = GetCurrentModelPayloadFolder();
            
            
            // Update text boxes with current values
            dialog.HubIdTextBox.Text = _hubId ?? "";
            dialog.ProjectIdTextBox.Text = _projectId ?? "";
            dialog.FccStatusTextBox.Text = _fccStatus ?? "unknown";
            ApplyFccStatusVisuals(dialog);
            dialog.C4RProjectGuidTextBox.Text = _c4rProjectGuid ?? "";
            dialog.C4RModelGuidTextBox.Text = _c4rModelGuid ?? "";
            dialog.GroupIdTextBox.Text = _groupId ?? "";
            dialog.ModelUrnTextBox.Text = _lineageUrn ?? "";
            
            // Enable/disable editing based on whether model is in cloud
            var isCloudModel = document.IsModelInCloud;
            // Cloud identifiers are read-only because RefreshDocumentInformation overwrites them
            // from the document. Local ones stay editable and reach the provider through the
            // Update methods and a rebuild.
            dialog.HubIdTextBox.IsReadOnly = isCloudModel;
            dialog.GroupIdTextBox.IsReadOnly = isCloudModel;
            dialog.ModelUrnTextBox.IsReadOnly = isCloudModel;
            
            // Update status based on cloud model
            if (document.IsModelInCloud)
            {
                dialog.ModelStatusTextBlock.Text = $"Cloud Model - Hub: {_hubId ?? "N/A"}, Group: {_groupId ?? "N/A"} (Read-only)";
                dialog.FccStatusInfoTextBlock.Text = $"FCC: {_fccStatus ?? "unknown"} ({_fccStatusCacheInfo ?? "not checked"})";
            }
            else
            {
                dialog.ModelStatusTextBlock.Text =  $"Local Model - Path: " + document.PathName + $" (Editable). Demo fake Model URN is used for payload generation.";
                dialog.FccStatusInfoTextBlock.Text = $"FCC: {_fccStatus ?? "unknown"} ({_fccStatusCacheInfo ?? "not checked"})";
            }
            // The agent query section is offered only for cloud models.
            dialog.SetAecdmAgentQueryVisible(isCloudModel);
        }

        /// <summary>
        /// "Tower" becomes "Tower.rvt", while "Tower.RVT" and a blank title are returned unchanged.
        /// A null document gives "".
        /// </summary>
        private static string GetDisplayModelName(Document document)
        {
            var title = document?.Title ?? "";
            if (string.IsNullOrWhiteSpace(title) || title.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
                return title;

            return title + ".rvt";
        }

        private void ApplyFccStatusVisuals(PublishDialog dialog)
        {
            // Compares the whole string ignoring case, so "not enabled", "checking" and "unknown"
            // all get the red foreground, red border and pink background.
            var isEnabled = string.Equals(_fccStatus, "enabled", StringComparison.OrdinalIgnoreCase);
            var statusBrush = isEnabled
                ? System.Windows.Media.Brushes.Black
                : System.Windows.Media.Brushes.Red;

            dialog.FccStatusTextBox.Foreground = statusBrush;
            dialog.FccStatusTextBox.BorderBrush = isEnabled
                ? System.Windows.SystemColors.ActiveBorderBrush
                : System.Windows.Media.Brushes.Red;
            dialog.FccStatusTextBox.Background = isEnabled
                ? System.Windows.Media.Brushes.White
                : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 230, 230));
            dialog.FccStatusInfoTextBlock.Foreground = statusBrush;
        }

        /// <summary>
        /// No request is made when the project id or region is missing, on a cache hit for the same
        /// project and region that has not expired, or when there is no token provider. An expired
        /// entry records "cache expired" and falls through to a fresh fetch. Otherwise the status
        /// becomes "checking" and a background lookup starts.
        /// </summary>
        private void StartFccStatusRefresh(string projectId, string region)
        {
            if (string.IsNullOrWhiteSpace(projectId) || string.IsNullOrWhiteSpace(region))
            {
                _fccStatusCacheInfo = "missing project id or region";
                _fccStatus = "unknown";
                return;
            }

            var sameProject = string.Equals(_cachedFccProjectId, projectId, StringComparison.OrdinalIgnoreCase)
                && string.Equals(_cachedFccRegion, region, StringComparison.OrdinalIgnoreCase);
            // The previous TTL carries over only for the same project and region, so switching
            // projects restarts the backoff at 2 s.
            var previousEffectiveTtl = sameProject ? _cachedFccStatusEffectiveTtl : null;

            if (_cachedFccStatus.HasValue && sameProject)
            {
                if (!IsFccStatusCacheExpired())
                {
                    _fccStatusCacheInfo = $"cache hit, " + FormatFccCacheLifetime(
                        _cachedFccStatusFetchedAtUtc.Value,
                        _cachedFccStatusEffectiveTtl.Value);
                    _fccStatus = FormatFccStatus(_cachedFccStatus.Value);
                    return;
                }

                // The "cache expired" text stays as the info label while the new fetch runs,
                // because the assignment below keeps any non-empty text.
                _fccStatusCacheInfo = "cache expired, " + FormatFccCacheLifetime(
                    _cachedFccStatusFetchedAtUtc.Value,
                    _cachedFccStatusEffectiveTtl.Value);
            }

            var serviceProvider = GetServiceProvider();
            if (serviceProvider?.GetService<ITokenProvider>() is not { } tokenProvider)
            {
                _fccStatusCacheInfo = "Revit token provider unavailable";
                _fccStatus = "unknown";
                return;
            }

            _fccStatus = "checking";
            // "fetching" is used only when no info text is present. Otherwise the earlier cache
            // description remains visible until the result arrives.
            _fccStatusCacheInfo = string.IsNullOrEmpty(_fccStatusCacheInfo)
                ? "fetching"
                : _fccStatusCacheInfo;

            // The new id is taken before the task starts, so any lookup already in flight becomes
            // stale at once.
            var requestId = Interlocked.Increment(ref _fccStatusRequestId);
            // The task is discarded on purpose. RefreshFccStatusAsync catches its own exceptions
            // and reports through ApplyFccStatusResult.
            _ = RefreshFccStatusAsync(tokenProvider, projectId, region, previousEffectiveTtl, requestId);
        }

        /// <summary>
        /// ConfigureAwait(false) lets the rest run on a pool thread, and UI changes are marshalled
        /// later in ApplyFccStatusResult. Unknown results are not cached, so the next refresh
        /// fetches again and, with no previous TTL, starts at 2 s. A thrown exception leaves the
        /// cache fields and the recorded project untouched.
        /// </summary>
        private async Task RefreshFccStatusAsync(
            ITokenProvider tokenProvider,
            string projectId,
            string region,
            TimeSpan? previousEffectiveTtl,
            int requestId)
        {
            EnableFCCOption result;
            string cacheInfo;
            try
            {
                result = await FetchFccStatusWithRevitTokenAsync(tokenProvider, projectId, region)
                    .ConfigureAwait(false);
                var fetchedAtUtc = DateTime.UtcNow;

                if (result == EnableFCCOption.Unknown)
                {
                    _cachedFccStatus = null;
                    _cachedFccStatusFetchedAtUtc = null;
                    _cachedFccStatusEffectiveTtl = null;
                    cacheInfo = $"fresh fetch at {fetchedAtUtc.ToLocalTime():HH:mm:ss}, not cached (unknown)";
                }
                else
                {
                    _cachedFccStatus = result;
                    _cachedFccStatusFetchedAtUtc = fetchedAtUtc;
                    _cachedFccStatusEffectiveTtl = GetNextFccStatusCacheTtl(
                        result,
                        previousEffectiveTtl);
                    cacheInfo = "fresh fetch, " + FormatFccCacheLifetime(
                        fetchedAtUtc,
                        _cachedFccStatusEffectiveTtl.Value);
                }

                // The project and region are recorded after every fetch that did not throw. The
                // next call uses them to decide whether the cache and previous TTL apply.
                _cachedFccProjectId = projectId;
                _cachedFccRegion = region;
            }
            catch (Exception ex)
            {
                result = EnableFCCOption.Unknown;
                cacheInfo = $"fetch failed: {ex.Message}";
            }

            ApplyFccStatusResult(projectId, region, result, cacheInfo, requestId);
        }

        private void ApplyFccStatusResult(
            string projectId,
            string region,
            EnableFCCOption status,
            string cacheInfo,
            int requestId)
        {
            // A newer lookup has been started since this one, so its result is dropped.
            // Volatile.Read makes sure the latest counter value written on another thread is seen.
            if (requestId != Volatile.Read(ref _fccStatusRequestId))
                return;

            _fccStatus = FormatFccStatus(status);
            _fccStatusCacheInfo = cacheInfo;

            if (_currentDialog is { } dialog)
            {
                // BeginInvoke queues the update without blocking the pool thread. The lambda reads
                // the fields when it runs, so it shows whatever values are current then.
                dialog.Dispatcher.BeginInvoke(() =>
                {
                    dialog.FccStatusTextBox.Text = _fccStatus;
                    dialog.FccStatusInfoTextBlock.Text = $"FCC: {_fccStatus} ({_fccStatusCacheInfo})";
                    ApplyFccStatusVisuals(dialog);
                });
            }
        }

        /// <summary>
        /// Strips "b." and escapes the id for use as a URL path segment. A new HttpClient is
        /// created for each lookup and disposed afterwards, based on the last configured base URL
        /// or the default one.
        /// </summary>
        private async Task<EnableFCCOption> FetchFccStatusWithRevitTokenAsync(
            ITokenProvider tokenProvider,
            string projectId,
            string region)
        {
            var normalizedProjectId = projectId.Replace("b.", "");
            var escapedProjectId = Uri.EscapeDataString(normalizedProjectId);

            using var httpClient = new HttpClient
            {
                BaseAddress = new Uri(_forgeBaseUrl ?? ForgeEndpoints.GetForgeBaseUrl())
            };

            return await SendFccStatusRequestAsync(httpClient, tokenProvider, escapedProjectId, region, false)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Sends GET on the project settings with a bearer token and a region header. An empty
        /// token returns Unknown without sending anything. On the first 401 the token is refreshed
        /// and the call repeats once; isRetry stops further recursion, so a second 401 becomes
        /// Unknown through the non-success check.
        /// </summary>
        private static async Task<EnableFCCOption> SendFccStatusRequestAsync(
            HttpClient httpClient,
            ITokenProvider tokenProvider,
            string escapedProjectId,
            string region,
            bool isRetry)
        {
            var token = await tokenProvider.GetTokenAsync().ConfigureAwait(false);
            if (string.IsNullOrEmpty(token))
                return EnableFCCOption.Unknown;

            // The fields[0] query limits the response to the one settings object. The relative
            // path resolves against the client's BaseAddress.
            var url = $"/dm/v3/projects/{escapedProjectId}/settings?fields[0]=formaConnectSettings";
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            request.Headers.Add("x-ads-region", region);

            using var response = await httpClient.SendAsync(request).ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.Unauthorized && !isRetry)
            {
                tokenProvider.RefreshToken();
                return await SendFccStatusRequestAsync(httpClient, tokenProvider, escapedProjectId, region, true)
                    .ConfigureAwait(false);
            }

            if (!response.IsSuccessStatusCode)
                return EnableFCCOption.Unknown;

            var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            try
            {
                using var jsonDoc = System.Text.Json.JsonDocument.Parse(responseContent);
                var root = jsonDoc.RootElement;
                // Only a JSON boolean counts. {"settings":{"enabled":false}} under the requested
                // property gives Disabled, while a missing property, a string "true" or invalid
                // JSON gives Unknown.
                if (root.TryGetProperty("formaConnectSettings", out var settings) &&
                    settings.TryGetProperty("enabled", out var enabledElement) &&
                    (enabledElement.ValueKind == System.Text.Json.JsonValueKind.True || enabledElement.ValueKind == System.Text.Json.JsonValueKind.False))
                {
                    return enabledElement.GetBoolean() ? EnableFCCOption.Enabled : EnableFCCOption.Disabled;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                return EnableFCCOption.Unknown;
            }

            return EnableFCCOption.Unknown;
        }

        /// <summary>
        /// A missing fetch time or TTL counts as expired, and TimeSpan.MaxValue never expires. For
        /// example, a value fetched 10 s ago with an 8 s TTL is expired, but with a 16 s TTL it is
        /// not.
        /// </summary>
        private bool IsFccStatusCacheExpired()
        {
            if (!_cachedFccStatusFetchedAtUtc.HasValue || !_cachedFccStatusEffectiveTtl.HasValue)
                return true;

            return _cachedFccStatusEffectiveTtl.Value != TimeSpan.MaxValue &&
                DateTime.UtcNow - _cachedFccStatusFetchedAtUtc.Value > _cachedFccStatusEffectiveTtl.Value;
        }

        /// <summary>
        /// Enabled results never expire. Non-enabled results back off: with no previous TTL, or
        /// after an enabled result (MaxValue), the TTL is 2 s, then 4, 8, ... 2048, 4096 and it
        /// stays at 4096. Clamping the previous value to the maximum before doubling keeps the tick
        /// count from overflowing.
        /// </summary>
        private static TimeSpan GetNextFccStatusCacheTtl(
            EnableFCCOption status,
            TimeSpan? previousEffectiveTtl)
        {
            if (status == EnableFCCOption.Enabled)
                return FccStatusEnabledCacheTtl;

            if (!previousEffectiveTtl.HasValue || previousEffectiveTtl.Value == TimeSpan.MaxValue)
                return FccStatusMinCacheTtl;

            var previousTtl = Math.Min(previousEffectiveTtl.Value.Ticks, FccStatusMaxCacheTtl.Ticks);
            var doubledTicks = previousTtl * 2;
            return TimeSpan.FromTicks(Math.Min(doubledTicks, FccStatusMaxCacheTtl.Ticks));
        }

        /// <summary>
        /// MaxValue is checked first because adding TimeSpan.MaxValue to a DateTime throws
        /// ArgumentOutOfRangeException. A 4 s TTL reads "fetched at T, expires at T+4s (TTL 4 s)"
        /// in local time.
        /// </summary>
        private static string FormatFccCacheLifetime(DateTime fetchedAtUtc, TimeSpan effectiveTtl)
        {
            var fetchedAt = fetchedAtUtc.ToLocalTime();
            if (effectiveTtl == TimeSpan.MaxValue)
                return $"fetched at {fetchedAt:HH:mm:ss}, expires: no expiry (session lifetime)";

            var expiresAt = fetchedAtUtc.Add(effectiveTtl).ToLocalTime();
            return $"fetched at {fetchedAt:HH:mm:ss}, expires at {expiresAt:HH:mm:ss} (TTL {effectiveTtl.TotalSeconds} s)";
        }

        /// <summary>
        /// Disabled maps to "not enabled", which ApplyFccStatusVisuals styles the same as unknown.
        /// </summary>
        private static string FormatFccStatus(EnableFCCOption status)
        {
            return status switch
            {
                EnableFCCOption.Enabled => "enabled",
                EnableFCCOption.Disabled => "not enabled",
                _ => "unknown"
            };
        }

        #region External Event Methods

        /// <summary>
        /// Execute parameter loading (called from external event)
        /// </summary>
        public void ExecuteLoadParameters()
        {
            // Runs on Revit's thread from the external event, so the document can be read, and
            // then pushes the rows to the dialog through a synchronous Invoke. Nothing happens
            // without a dialog. Rebuild errors reach the status line, while errors inside
            // GetParametersAsync are only logged and give a shorter list.
            if (_currentDialog != null)
            {
                try
                {
                    EnsureServiceProviderUpToDate();
                    var parameters = GetParametersAsync();

                    // Update UI on main thread
                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        _currentDialog.UpdateParametersList(parameters);
                        _currentDialog.UpdateParameterStatus($"Loaded {parameters.Count} parameters successfully");
                    });
                }
                catch (Exception ex)
                {
                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        _currentDialog.UpdateParameterStatus($"Error loading parameters: {ex.Message}");
                    });
                }
            }
        }

        /// <summary>
        /// Execute parameter registration (called from external event)
        /// </summary>
        public void ExecuteRegisterParameters()
        {
            // Rebuild errors surface synchronously in the catch below. The registration itself
            // continues as a task whose result comes back through the external event.
            try
            {
                // Ensure ServiceProvider is configured with current dialog credentials
                EnsureServiceProviderUpToDate();
                // Start registration on Revit's thread so the document is read in API context
                Func<Task> register = async () =>
                {
                    try
                    {
                        // The synchronous part of RegisterParametersAsync, up to its first await
                        // that does not finish at once, runs here on Revit's thread. After
                        // ConfigureAwait(false) the rest runs on a pool thread. The outcome is
                        // therefore routed back by raising the event with AfterRegisterParameters
                        // instead of touching the dialog or the document from here.
                        bool success = await RegisterParametersAsync().ConfigureAwait(false);

                        // Store result for handling after async operation completes
                        _handler.Result = new Tuple<DemoExternalEventHandler.EventType, string, string>(
                            DemoExternalEventHandler.EventType.AfterRegisterParameters,
                            success.ToString(),
                            "");

                        // Raise external event to update UI on main thread
                        _externalEvent.Raise();
                    }
                    catch (Exception ex)
                    {
                        _handler.Result = new Tuple<DemoExternalEventHandler.EventType, string, string>(
                            DemoExternalEventHandler.EventType.AfterRegisterParameters,
                            "false",
                            ex.Message);
                        _externalEvent.Raise();
                    }
                };
                // The lambda catches its own exceptions. The catch below therefore sees only
                // failures that happen before the task starts, such as a failed rebuild.
                _ = register();
            }
            catch (Exception ex)
            {
                // Handle any immediate errors (like ServiceProvider rebuild failure)
                if (_currentDialog != null)
                {
                    // Rows the dialog marked "Registering..." would otherwise stay in that state,
                    // so they are switched to "Registration Failed".
                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        // Update any "Registering..." parameters to "Registration Failed"
                        var registeringParams = _currentDialog.Parameters.Where(p => p.Status == "Registering...").ToList();
                        foreach (var param in registeringParams)
                        {
                            param.Status = "Registration Failed";
                        }
                        _currentDialog.UpdateParameterStatus($"Error starting parameter registration: {ex.Message}");
                    });
                }
            }
        }

        /// <summary>
        /// Handle the result of async parameter registration (called from external event)
        /// </summary>
        public void HandleAfterRegisterParameters(bool success, string errorMessage)
        {
            // Only rows still marked "Registering..." change. If three such rows exist and success
            // is true, all three become "Registered" and the status reads "Successfully registered
            // 3 parameters". An empty errorMessage gives the generic failure text.
            if (_currentDialog != null)
            {
                _currentDialog.Dispatcher.Invoke(() =>
                {
                    if (success)
                    {
                        var registeringParams = _currentDialog.Parameters.Where(p => p.Status == "Registering...").ToList();
                        foreach (var param in registeringParams)
                        {
                            param.Status = "Registered";
                        }
                        _currentDialog.UpdateParameterStatus($"Successfully registered {registeringParams.Count} parameters");
                    }
                    else
                    {
                        var registeringParams = _currentDialog.Parameters.Where(p => p.Status == "Registering...").ToList();
                        foreach (var param in registeringParams)
                        {
                            param.Status = "Registration Failed";
                        }
                        var statusMessage = string.IsNullOrEmpty(errorMessage)
                            ? "Parameter registration failed. Check logs for details."
                            : $"Parameter registration failed: {errorMessage}";
                        _currentDialog.UpdateParameterStatus(statusMessage);
                    }
                });
            }
        }


        /// <summary>
        /// Execute ServiceProvider rebuild (called from external event)
        /// </summary>
        public void ExecuteRebuildServiceProvider()
        {
            // If no rebuild is flagged, the provider is rebuilt only when credentials changed, and
            // the document is re-read with forceRefresh so a local model returns to its defaults.
            // If one is flagged, the ensure-up-to-date path applies the dialog's hub, group and
            // URN, and the refresh without force keeps those values for a local model.
            if (_currentDialog != null)
            {
                try
                {
                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        _currentDialog.ModelStatusTextBlock.Text = "Checking ServiceProvider...";
                    });

                    var currentDocument = _uiApplication?.ActiveUIDocument?.Document;
                    if (currentDocument != null)
                    {
                        if (!ServiceProviderNeedsRebuild)
                        {
                            if (ShouldRebuildServiceProviderWithDialogCredentials())
                            {
                                RebuildServiceProviderInternal(currentDocument);
                            }
                            // forceRefresh also resets local-model fields, undoing any typed
                            // values that were never applied through a rebuild.
                            RefreshDocumentInformation(currentDocument, forceRefresh: true);
                        }
                        else
                        {
                            _currentDialog.Dispatcher.Invoke(() =>
                            {
                                _currentDialog.ModelStatusTextBlock.Text = "Rebuilding ServiceProvider due to configuration changes...";
                            });
                            // This path reads credentials plus hub, group and URN from the dialog,
                            // unlike the plain RebuildServiceProviderInternal call above.
                            EnsureServiceProviderUpToDate();
                            RefreshDocumentInformation(currentDocument);
                        }
                        
                        // Update UI
                        _currentDialog.Dispatcher.Invoke(() =>
                        {
                            // The UI is filled only after the provider and fields are settled, so
                            // the dialog shows values consistent with the provider in use.
                            UpdateDialogUI(_currentDialog, currentDocument);
                        });
                    }
                    else
                    {
                        _currentDialog.Dispatcher.Invoke(() =>
                        {
                            _currentDialog.ModelStatusTextBlock.Text = "No active document found";
                        });
                    }
                }
                catch (Exception ex)
                {
                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        _currentDialog.ModelStatusTextBlock.Text = $"Error rebuilding ServiceProvider: {ex.Message}";
                    });
                }
            }
        }

        /// <summary>
        /// Execute payload generation (called from external event)
        /// </summary>
        public void ExecuteGeneratePayload(string payloadPath)
        {
            // Runs on Revit's thread because GeneratePayload reads model elements. Both success
            // and failure put the generate button and progress bar back to their idle state.
            if (_currentDialog != null)
            {
                try
                {
                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        _currentDialog.UploadStatusTextBlockControl.Text = "Generating payload...";
                    });

                    // Ensure ServiceProvider is configured with current dialog credentials before generating payload
                    EnsureServiceProviderUpToDate();

                    var generatedFiles = GeneratePayload(payloadPath);

                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        // A null or empty list is reported as failure. Otherwise the dialog
                        // re-reads the payload folder so the new files appear.
                        if (generatedFiles != null && generatedFiles.Count > 0)
                        {
                            _currentDialog.RefreshPayloadFiles();
                            _currentDialog.UploadStatusTextBlockControl.Text = $"Payload generated successfully.";
                        }
                        else
                        {
                            _currentDialog.UploadStatusTextBlockControl.Text = "Failed to generate payload.";
                        }
                        _currentDialog.GeneratePayloadButtonControl.IsEnabled = true;
                        _currentDialog.UploadProgressBarControl.Visibility = System.Windows.Visibility.Collapsed;
                        _currentDialog.UploadProgressBarControl.IsIndeterminate = false;
                    });
                }
                catch (Exception ex)
                {
                    _currentDialog.Dispatcher.Invoke(() =>
                    {
                        _currentDialog.UploadStatusTextBlockControl.Text = $"Error generating payload: {ex.Message}";
                        _currentDialog.GeneratePayloadButtonControl.IsEnabled = true;
                        _currentDialog.UploadProgressBarControl.Visibility = System.Windows.Visibility.Collapsed;
                        _currentDialog.UploadProgressBarControl.IsIndeterminate = false;
                    });
                }
            }
        }
        #endregion

        #region External Command Implementation

        /// <summary>
        /// Execute the publish command and show UI
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // Check if we have an active document
            if (commandData?.Application?.ActiveUIDocument?.Document == null)
            {
                // Returns Failed with a message when Revit has no active document, because every
                // later step reads from it.
                message = "No active document";
                return Result.Failed;
            }

            var document = commandData.Application.ActiveUIDocument.Document;
            
            _uiApplication = commandData.Application;
            // The login user id and model region form the identifier sent with service calls,
            // which is also registered in every ServiceProvider built later.
            _userId = document.Application.LoginUserId;
            _modelName = GetDisplayModelName(document);
            if (document.IsModelInCloud)
                _region = document.GetCloudModelPath().Region ?? _region;
            
            _identifier = new AECDSRequestIdentifier
            {
                UserId = _userId,
                Region = _region
            };

            try
            {
                // Configure services
                if (GetServiceProvider() == null)
                {
                    // A provider built by an earlier run of this object is reused. On the first
                    // run no dialog exists yet, so ConfigureServices takes credentials from the
                    // environment only and uses the non-legacy identity provider.
                    ConfigureServices(commandData.Application.Application, document, _identifier);
                }
                // Create external event for thread-safe API calls
                _handler = new DemoExternalEventHandler(this);
                // Execute runs in Revit's API context, where the event is created. The Start
                // methods, the registration task and the upload task all use this event to get
                // back onto Revit's thread.
                _externalEvent = ExternalEvent.Create(_handler);
                
                // Create and show dialog with initial information
                var dialog = new PublishDialog(this);
                InitializeDialog(dialog);
                // Show is modeless, so Execute returns Succeeded while the dialog stays open. The
                // dialog keeps a reference to this command and calls back into it.
                dialog.Show();
                message = "Publish dialog opened successfully";
                return Result.Succeeded;
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException message is passed to Revit unchanged, while other
                // exceptions get an "Unexpected error" prefix.
                message = ex.Message;
                return Result.Failed;
            }
            catch (Exception ex)
            {
                message = $"Unexpected error: {ex.Message}";
                return Result.Failed;
            }
        }

        /// <summary>
        /// Get parameters from APS API
        /// </summary>
        public List<PublishDialog.ParameterInfo> GetParametersAsync()
        {
            // Runs synchronously and returns a list. It is empty when no hub id is set or no
            // provider exists.
            var parameters = new List<PublishDialog.ParameterInfo>();
            
            if (string.IsNullOrEmpty(_hubId))
            {
                return parameters;
            }

            try
            {
                var serviceProvider = GetServiceProvider();
                
                if (serviceProvider == null)
                    return parameters;

                // Get services
                var revitProxy = serviceProvider.GetService<IRevitProxy>();
                var parameterUtil = serviceProvider.GetService<IParameterUtilProxy>();
                // GetRequiredService throws if these sets are missing. They are singletons shared
                // with RegisterParametersAsync, and PrepareRegisterParamDefs fills them, so they
                // are cleared first to show only this pass's results.
                var customParams = serviceProvider.GetRequiredService<HashSet<RevitCustomParameterSchema>>();
                var failedParameterSchema = serviceProvider.GetRequiredService<HashSet<APSParameterDefFailure>>();
                var revitCustomParamSchemaHelper = serviceProvider.GetService<RevitCustomParameterSchemaHelper>();
                
                // Clear collections before use
                customParams.Clear();
                failedParameterSchema.Clear();
                
                // Use PrepareRegisterParamDefs
                var toRegisterParamDefs = revitCustomParamSchemaHelper.PrepareRegisterParamDefs(
                    revitProxy, 
                    parameterUtil, 
                    failedParameterSchema, 
                    customParams, 
                    _hubId
                );
                
                // Process custom parameters found
                foreach (var customParam in customParams)
                {
                    // Extract parameter name from TypeId for display
                    string paramName = ExtractParameterNameFromTypeId(customParam.TypeId);
                    
                    // Custom parameters come first, marked "Available", with display names derived
                    // from their TypeId. Local definitions that still need registration follow,
                    // marked "Not Registered".
                    parameters.Add(new PublishDialog.ParameterInfo
                    {
                        Name = paramName,
                        Type = "Custom",
                        Group = "Custom Parameters",
                        Status = "Available",
                        Description = $"TypeId: {customParam.TypeId}",
                        SchemaJson = customParam.Schema
                    });
                }
                
                // Process parameters that need to be registered
                foreach (var toRegisterParam in toRegisterParamDefs.Values)
                {
                    parameters.Add(new PublishDialog.ParameterInfo
                    {
                        Name = toRegisterParam.LocalParameterDef.Name,
                        Type = toRegisterParam.LocalParameterDef.DataTypeId,
                        Group = "Local Parameters",
                        Status = "Not Registered",
                        Description = $"Local Parameter ID: {toRegisterParam.LocalParameterDef.LocalParameterDefId}",
                        SchemaJson = toRegisterParam.SchemaRawJsonString
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are logged through the provider's logger. Rows added before the failure
                // are still returned.
                var serviceProvider = GetServiceProvider();
                var logger = serviceProvider?.GetService<ILogger>();
                logger?.LogError($"Error getting parameters: {ex.Message}");
            }
            
            return parameters;
        }

        /// <summary>
        /// Extract parameter name from TypeId string
        /// </summary>
        private string ExtractParameterNameFromTypeId(string typeId)
        {
            // Takes the text after the first ':', cuts it at the first '-', and keeps at most its
            // last 8 characters. For example, "a:bcdefghijk-1" gives "bcdefghijk" and then
            // "Param_defghijk", while "a:xyz-1" gives "Param_xyz". No ':' gives "Custom
            // Parameter", and null or empty gives "Unknown".
            try
            {
                if (string.IsNullOrEmpty(typeId))
                    return "Unknown";

                // Take the last characters of the part after the first ':'
                var parts = typeId.Split(':');
                if (parts.Length > 1)
                {
                    var paramPart = parts[1].Split('-')[0]; // Get the parameter part
                    return $"Param_{paramPart.Substring(Math.Max(0, paramPart.Length - 8))}";
                }
                
                return "Custom Parameter";
            }
            catch
            {
                return "Unknown Parameter";
            }
        }

        /// <summary>
        /// Register custom parameters
        /// </summary>
        public async Task<bool> RegisterParametersAsync()
        {
            // Returns false when there is no hub id, no provider, or any exception. Otherwise it
            // prepares the definitions to register, prechecks them against existing service
            // definitions, and registers the rest, returning the helper's own success flag.
            try
            {
                if (string.IsNullOrEmpty(_hubId))
                    return false;

                var serviceProvider = GetServiceProvider();
                
                if (serviceProvider == null)
                    return false;

                // Get required services
                var revitProxy = serviceProvider.GetService<IRevitProxy>();
                var customParams = serviceProvider.GetRequiredService<HashSet<RevitCustomParameterSchema>>();
                var failedParameterSchema = serviceProvider.GetRequiredService<HashSet<APSParameterDefFailure>>();
                var parameterServiceClient = serviceProvider.GetService<IParameterServiceClient>();
                var parameterUtil = serviceProvider.GetService<IParameterUtilProxy>();
                var schemaRepo = serviceProvider.GetService<ISchemaRepository>();
                var revitCustomParamSchemaHelper = serviceProvider.GetService<RevitCustomParameterSchemaHelper>();
                var schemaServiceClient = serviceProvider.GetService<ISchemaServiceClient>();
                
                // Step 1: Get toRegisterParamDefs using PrepareRegisterParamDefs
                var toRegisterParamDefs = revitCustomParamSchemaHelper.PrepareRegisterParamDefs(
                    revitProxy, 
                    parameterUtil, 
                    failedParameterSchema, 
                    customParams, 
                    _hubId
                );
                
                // Skip if no parameters to register
                if (toRegisterParamDefs.Count == 0)
                {
                    // Nothing left to register counts as success, so HandleAfterRegisterParameters
                    // marks any pending rows as registered.
                    return true; // Nothing to register
                }
                
                // Step 2: Precheck registered parameters exist in APS
                await revitCustomParamSchemaHelper.PrecheckRegisteredParameters(
                    parameterUtil, 
                    schemaRepo,
                    schemaServiceClient, 
                    toRegisterParamDefs, 
                    _hubId,
                    250
                ).ConfigureAwait(false);
                
                // Step 3: Register parameters using the comprehensive method
                string groupName = "LocalParameters";  // Default group name
                // The group name and platform strings are passed to the helper as given and go
                // with every registered definition.
                var platformConstant = "Revit";
                var success = await revitCustomParamSchemaHelper.RegisterParameters(
                    parameterUtil,
                    schemaRepo, 
                    failedParameterSchema,
                    toRegisterParamDefs,
                    parameterServiceClient, 
                    _hubId, 
                    groupName, 
                    platformConstant
                ).ConfigureAwait(false);
                
                return success;
            }
            catch (Exception ex)
            {
                var serviceProvider = GetServiceProvider();
                var logger = serviceProvider?.GetService<ILogger>();
                logger?.LogError($"Error registering parameters: {ex.Message}");
                // The exception is logged and becomes false, which the caller turns into failed
                // rows.
                return false;
            }
        }

        /// <summary>
        /// Generate payload file for manual upload
        /// </summary>
        public List<string> GeneratePayload(string payloadFolderPath = null)
        {
            // Reads elements through the Revit proxy, so it must run in Revit's API context, as
            // ExecuteGeneratePayload does. It returns the paths of every file written or found,
            // and wraps any failure in InvalidOperationException.
            var generatedFiles = new List<string>();
            try
            {
                // Get the configured ServiceProvider (uses stable or legacy identity).
                var serviceProvider = GetServiceProvider();
                if (serviceProvider == null)
                    throw new InvalidOperationException("ServiceProvider is not configured.");
                var exportMetrics = serviceProvider.GetService<IExportMetrics>();
                var pipeline = serviceProvider.GetService<AECDataConverterPipeline>();
                var revitProxy = serviceProvider.GetService<IRevitProxy>();
                
                // Set default payload folder path if not provided
                if (string.IsNullOrEmpty(payloadFolderPath))
                {
                    // With no folder given, files go to an "AECDMPayloads" folder under the user's
                    // Documents.
                    payloadFolderPath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                        "AECDMPayloads");
                }
                
                // Create directory if it doesn't exist
                if (!Directory.Exists(payloadFolderPath))
                {
                    Directory.CreateDirectory(payloadFolderPath);
                }
                
                // File names share a timestamp with one-second resolution. A second run in the
                // same second writes to the same names.
                var timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                var outputPath = Path.Combine(payloadFolderPath, $"AECDMPayload_{timestamp}.json");
                
                // Get current model elements for export
                PrepareCrudHashSet(revitProxy, out var createdElements, out var updatedElements, out var deletedElementIds);
                
                // Produce the payload using the real pipeline
                var elementProducer = pipeline.GetProducer<ITraverseProducer<IElementProxy, IEntity>>();
                var elementComposer = pipeline.GetComposer<JsonElementComposer>();
                // Each exported element is traversed into entities and composed to JSON, tagged
                // "upsert". Updated elements take the same path but that set is empty as
                // PrepareCrudHashSet builds it.
                var upsertElements = elementProducer.Traverse(createdElements)
                    .Select(e => (method: "upsert", json: (Newtonsoft.Json.Linq.JToken)elementComposer.Compose(e)))
                    .ToList();
                var updateElements = elementProducer.Traverse(updatedElements)
                    .Select(e => (method: "upsert", json: (Newtonsoft.Json.Linq.JToken)elementComposer.Compose(e)))
                    .ToList();

                // The primaries are registered so the collector can report elements they depend
                // on. Those dependents are traversed only when something else was upserted, and
                // are appended to the upsert list.
                var collector = pipeline.Context.DependencyCollector;
                collector.RegisterPrimaries(createdElements);
                collector.RegisterPrimaries(updatedElements);
                if (upsertElements.Any() || updateElements.Any())
                {
                    var dependencyElements = elementProducer.Traverse(collector.GetDependentElements())
                        .Select(e => (method: "upsert", json: (Newtonsoft.Json.Linq.JToken)elementComposer.Compose(e)));
                    upsertElements.AddRange(dependencyElements);
                }
                // Concat is lazy. The sequence is enumerated once in whichever branch below runs.
                var elements = upsertElements.Concat(updateElements);

                // Handle deleted elements - collect actual deleted element IDs
                if ((deletedElementIds?.Count ?? 0) > 0)
                {
                    var identityProvider = serviceProvider.GetService<IIdentityProvider>();
                    // Each id is mapped through the configured identity provider (stable or
                    // legacy) and sorted ascending. The entry has the shape {"elementIds":[...]}
                    // with method "delete". deletedElementIds always holds one entry, so this
                    // block always runs.
                    var elementIds = deletedElementIds.Select(id => identityProvider.GetElementId(id)).OrderBy(x => x);
                    var deleteElements = new Newtonsoft.Json.Linq.JObject(
                        new Newtonsoft.Json.Linq.JProperty("elementIds", elementIds));
                    (string method, Newtonsoft.Json.Linq.JToken json) deleteEntry = ("delete", deleteElements);
                    elements = elements.Concat([deleteEntry]);
                } 
                var publishRevisionData = new PublishRevisionData("Revit Publish", 100, "Generated payload for manual upload");

                // The revision result is produced after element traversal and is written either
                // into the single file or into its own revisionData file.
                var revisionResult = pipeline.ProduceRevisionResult(publishRevisionData);
                
                // Only a null group id takes this single-file branch. An empty string, which
                // refresh assigns when no group is found, takes the chunked branch. The single
                // file is AECDMPayload_<timestamp>.json with "elementData" grouped by method and
                // "revision".
                if (_groupId == null)
                {
                    var elementDataGroups = new Newtonsoft.Json.Linq.JObject();
                    foreach (var (method, json) in elements)
                    {
                        if (string.IsNullOrEmpty(method) || json == null)
                            continue;

                        // Each method's array is created on first use, so only methods that occur
                        // appear, for example {"upsert":[...],"delete":[...]}.
                        if (!elementDataGroups.ContainsKey(method))
                            elementDataGroups[method] = new Newtonsoft.Json.Linq.JArray();

                        var group = elementDataGroups[method] as Newtonsoft.Json.Linq.JArray;
                        group?.Add(json);
                    }
                    // Create complete payload with Element Data and Revision Data
                    var payloadData = new Newtonsoft.Json.Linq.JObject
                    {
                        ["elementData"] = elementDataGroups,
                        ["revision"] = revisionResult.Result
                    };
                    
                    // Write payload file
                    using (var file = new StreamWriter(outputPath))
                    using (var writer = new Newtonsoft.Json.JsonTextWriter(file))
                    {
                        var serializer = new JsonSerializer
                        {
                            Formatting = Newtonsoft.Json.Formatting.Indented
                        };
                        serializer.Serialize(writer, payloadData);
                    }
                    generatedFiles.Add(outputPath);


                    // Copy blob files from temp folder to payload folder
                    pipeline.Context.BinaryStore.WriteBlobsToDirectory(payloadFolderPath);
                    // Now find all .bin files in the payload folder (including newly copied ones)
                    var binFiles = Directory.GetFiles(payloadFolderPath, "*.bin");
                    generatedFiles.AddRange(binFiles);
                }
                else
                {
                    // Create chunked batch job data
                    var chunks = new List<DataTransmitterWriterChunk>();
                    // Each chunk is built with 5,241,856 (5 MiB minus 1,024) and 524,288 (512
                    // KiB). The first value equals the per-chunk limit UploadPayloadFiles computes
                    // for a 5 MB maximum chunk size.
                    var currentChunk = new DataTransmitterWriterChunk(5 * 1024 * 1024 - 1024, 512 * 1024);
                    
                    foreach (var (method, json) in elements)
                    {
                        if (method == "upsert")
                        {
                            if (json != null)
                            {
                                // Convert JSON to string
                                var jsonString = json.ToString();

                                // Try to add to current chunk, if it fails, create new chunk
                                if (!currentChunk.TryAddUpsertElement(jsonString))
                                {
                                    // When an element does not fit, the current chunk is closed
                                    // into the list and a new chunk with the same limits receives
                                    // it.
                                    chunks.Add(currentChunk);
                                    currentChunk = new DataTransmitterWriterChunk(5 * 1024 * 1024 - 1024, 512 * 1024);
                                    currentChunk.TryAddUpsertElement(jsonString);
                                }
                            }
                        }
                        else if (method == "delete")
                        {
                            // Delete by element ID
                            if (json is Newtonsoft.Json.Linq.JProperty property && 
                                property.Value is Newtonsoft.Json.Linq.JArray elementIds)
                            {
                                foreach (var elementId in elementIds)
                                {
                                    var elementIdJson = Newtonsoft.Json.JsonConvert.SerializeObject(elementId.ToString());
                                    if (!currentChunk.TryAddDeleteElementId(elementIdJson))
                                    {
                                        chunks.Add(currentChunk);
                                        currentChunk = new DataTransmitterWriterChunk(5 * 1024 * 1024 - 1024, 512 * 1024);
                                        currentChunk.TryAddDeleteElementId(elementIdJson);
                                    }
                                }
                            }
                        }
                    }
                    
                    // Add the last chunk if it has content
                    if (currentChunk.HasUpsert || currentChunk.HasDelete)
                    {
                        // The last, partly filled chunk is kept only if it holds an upsert or a
                        // delete.
                        chunks.Add(currentChunk);
                    }
                    
                    // If no chunks created, create one empty chunk
                    if (chunks.Count == 0)
                    {
                        // With no elements at all, one chunk_000 file is still written, so
                        // UploadPayload finds an element-data file next to the revision file.
                        var emptyChunkFile = Path.Combine(payloadFolderPath, $"elementsData_{timestamp}_chunk_000.json");
                        // Add an empty upsert to get a valid JSON string
                        currentChunk.TryAddUpsertElement(string.Empty);
                        var jsonString = currentChunk.ToJsonString();
                        File.WriteAllText(emptyChunkFile, jsonString);
                        generatedFiles.Add(emptyChunkFile);
                    }
                    else
                    {
                        // Write chunk files
                        for (int i = 0; i < chunks.Count; i++)
                        {
                            var chunk = chunks[i];
                            // D3 padding gives chunk_000, chunk_001 and so on, so UploadPayload's
                            // string sort keeps numeric order up to chunk_999.
                            var chunkFile = Path.Combine(payloadFolderPath, $"elementsData_{timestamp}_chunk_{i:D3}.json");
                            var jsonString = chunk.ToJsonString();
                            File.WriteAllText(chunkFile, jsonString);
                            generatedFiles.Add(chunkFile);
                        }
                    }
                    
                    // Write revision data file
                    var revisionFile = Path.Combine(payloadFolderPath, $"revisionData_{timestamp}.json");
                    // UploadPayload finds this file by its "revisionData_" prefix and uses it as
                    // the body of the create-job request.
                    File.WriteAllText(revisionFile, Newtonsoft.Json.JsonConvert.SerializeObject(revisionResult.Result, Newtonsoft.Json.Formatting.Indented));
                    generatedFiles.Add(revisionFile);
                    
                    // Copy blob files from temp folder to payload folder
                    pipeline.Finish();
                    // In this branch the pipeline is finished before the blobs are written out.
                    pipeline.Context.BinaryStore.WriteBlobsToDirectory(payloadFolderPath);
                    // Now find all .bin files in the payload folder (including newly copied ones)
                    var binFiles = Directory.GetFiles(payloadFolderPath, "*.bin");
                    generatedFiles.AddRange(binFiles);
                }
                
                // Log payload generation metrics
                exportMetrics.LogSkippedParamtersAndElements(ExportMetricsVerbosity.Normal);
                
                // Kept for LastGeneratedFiles. A failed run leaves the previous list in place.
                _lastGeneratedFiles = generatedFiles;
                return generatedFiles;
            }
            catch (Exception ex)
            {
                // The inner exception is kept as InnerException, and the message gains a "Failed
                // to generate payload" prefix.
                throw new InvalidOperationException($"Failed to generate payload: {ex.Message}", ex);
            }
        }
        #endregion

        #region Upload

        /// <summary>
        /// Upload generated payload to AEC Data Service
        /// </summary>
        public void UploadPayload(List<string> payloadFiles)
        {
            // Empty group id, no files and no JSON files all return silently without a status
            // update. Only exceptions thrown below are reported through ShowUploadResult.
            if (string.IsNullOrEmpty(_groupId))
            {
                return; // No group ID specified
            }

            if (payloadFiles == null || !payloadFiles.Any())
            {
                return; // No files to upload
            }

            // Filter for JSON files (chunk files and revision data)
            var jsonFiles = payloadFiles
                .Where(file => Path.GetExtension(file).Equals(".json", StringComparison.OrdinalIgnoreCase))
                .ToList();

            if (!jsonFiles.Any())
            {
                return; // No JSON files to upload
            }

            try
            {
                // Look for chunk files and revision data
                var chunkFilePaths = jsonFiles.Where(f => Path.GetFileName(f).Contains("_chunk_")).OrderBy(f => f).ToList();
                // Chunk files are sorted by path so they upload in index order. Only the first
                // "revisionData_" file is used.
                var revisionDataPath = jsonFiles.Where(f => Path.GetFileName(f).StartsWith("revisionData_")).ToList();

                if (!revisionDataPath.Any())
                {
                    throw new FileNotFoundException("No revision data file found in the provided payload files");
                }

                var revisionDataFile = revisionDataPath.First();

                // If no chunk files found, check for single elementsData file
                if (!chunkFilePaths.Any())
                {
                    // As a fallback, one non-chunked "elementsData_" file is accepted. The single
                    // AECDMPayload_ file matches neither pattern, so that output ends in the "No
                    // revision data file" error.
                    var singleDataFiles = jsonFiles.Where(f => Path.GetFileName(f).StartsWith("elementsData_") && !Path.GetFileName(f).Contains("_chunk_")).ToList();
                    if (singleDataFiles.Any())
                    {
                        chunkFilePaths.Add(singleDataFiles.First());
                    }
                }

                if (!chunkFilePaths.Any())
                {
                    throw new FileNotFoundException("No element data files found in the provided payload files");
                }

                // Upload the chunks using Batch API
                UploadPayloadFiles(chunkFilePaths, revisionDataFile);
            }
            catch (Exception ex)
            {
                ShowUploadResult(false, ex.Message);
            }
        }

        /// <summary>
        /// Returns at once while a pool task does the upload. The outcome comes back through the
        /// external event as AfterUploadPayloadToAecds with "true" or "false" and the error text.
        /// </summary>
        private void UploadPayloadFiles(List<string> chunkFilePaths, string revisionDataPath)
        {            
            // Start upload on a background task; the result is reported through the ExternalEvent
            _ = Task.Run(async () =>
            {
                // The workflow id is reset inside the task, so the new id lives in this upload's
                // async flow. Code in this flow that reads it through GetWorkflowId, such as the
                // header context delegate, sees the new id.
                try
                {
                    // Generate and set a new correlation identifier per upload action.
                    ResetWorkflowId();

                    // Ensure ServiceProvider is configured with current dialog credentials before upload
                    if (_currentDialog != null)
                    {
                        // The pool thread is not the dialog thread, so this marshals the
                        // credential check and any rebuild to the dialog's Dispatcher.
                        EnsureServiceProviderUpToDate();
                    }

                    // Read revision data
                    string revisionData = File.ReadAllText(revisionDataPath);

                    var serviceProvider = GetServiceProvider();
                    if (serviceProvider == null)
                    {
                        throw new InvalidOperationException("ServiceProvider is not configured.");
                    }

                    // Resolved after the possible rebuild, so it uses the provider built from the
                    // current credentials.
                    var transmitter = serviceProvider.GetRequiredService<IDataTransmitter>();

                    // Step 1: Create batch job
                    var createJobResponse = await transmitter.BatchAPICreateJobAsync(_hubId, _groupId, revisionData, _identifier, CancellationToken.None).ConfigureAwait(false);
                    if (!createJobResponse.IsSuccess)
                    {
                        throw new InvalidOperationException($"Failed to create batch job: {createJobResponse.Error?.Message}");
                    }

                    // Every later add, close, cancel and poll call names this job.
                    string jobId = createJobResponse.JobId;
                    
                    // Get max chunk size from the response (MB to bytes, minus a small buffer)
                    int maxChunkSize = createJobResponse.MaxChunkSize * 1024 * 1024 - 1024;
                    // The limit is MaxChunkSize megabytes times 1,048,576 minus 1,024. For
                    // example, 5 gives 5,241,856 bytes, which is compared with each file's UTF-8
                    // byte count.
                    int chunkIndex = 0;
                    foreach (var chunkFilePath in chunkFilePaths)
                    {
                        string chunkData = File.ReadAllText(chunkFilePath);
                        
                        // Check if chunk data exceeds max chunk size
                        int chunkSize = System.Text.Encoding.UTF8.GetByteCount(chunkData);
                        // An oversized chunk cancels the job before throwing, so the service is
                        // not left with an open job.
                        if (chunkSize > maxChunkSize)
                        {
                            // Cancel the job before throwing exception
                            await transmitter.BatchAPICancelJobAsync(_hubId, _groupId, jobId, _identifier, CancellationToken.None).ConfigureAwait(false);
                            throw new InvalidOperationException($"Chunk {chunkIndex} size ({chunkSize} bytes) exceeds maximum allowed size ({maxChunkSize} bytes)");
                        }
                        
                        // Chunks are sent in sorted file order, and chunkIndex in error messages
                        // counts from 0 in that order.
                        var addChunkResponse = await transmitter.BatchAPIAddChunkAsync(_hubId, _groupId, jobId, chunkData, _identifier, CancellationToken.None).ConfigureAwait(false);
                        if (!addChunkResponse.IsSuccess)
                        {
                            // Cancel the job before throwing exception
                            await transmitter.BatchAPICancelJobAsync(_hubId, _groupId, jobId, _identifier, CancellationToken.None).ConfigureAwait(false);
                            throw new InvalidOperationException($"Failed to add chunk {chunkIndex}: {addChunkResponse.Error?.Message}");
                        }
                        chunkIndex++;
                    }

                    // Step 3: Close job
                    var closeJobResponse = await transmitter.BatchAPICloseJobAsync(_hubId, _groupId, jobId, _identifier, CancellationToken.None).ConfigureAwait(false);
                    // A failed close also cancels the job before throwing.
                    if (!closeJobResponse.IsSuccess)
                    {
                        // Cancel the job before throwing exception
                        await transmitter.BatchAPICancelJobAsync(_hubId, _groupId, jobId, _identifier, CancellationToken.None).ConfigureAwait(false);
                        throw new InvalidOperationException($"Failed to close batch job: {closeJobResponse.Error?.Message}");
                    }

                    // Step 4: Wait for job completion
                    var pollResult = await transmitter.WaitJobDoneOrTimeoutAsync(_hubId, _groupId, jobId, TimeSpan.FromMinutes(2), _identifier).ConfigureAwait(false);
                    // Polls for up to two minutes. A failed poll or a timeout throws without
                    // cancelling, because the job is already closed.
                    if (!pollResult.IsSuccess || pollResult.IsTimeout)
                    {
                        string failureReason = pollResult.IsTimeout
                            ? "Batch job polling timed out"
                            : $"Batch job polling failed: {pollResult.Error?.Message}";
                        throw new InvalidOperationException(failureReason);
                    }

                    // Only the exact status "SUCCESS" counts. Any other final status is reported
                    // with the service's error message, or with a fixed note when none is given.
                    if (pollResult.JobStatus != "SUCCESS")
                    {
                        var errorDetails = pollResult.Error?.Message ?? "No error details returned.";
                        throw new InvalidOperationException($"Batch job did not complete successfully. Final status: {pollResult.JobStatus}. Details are: {errorDetails}");
                    }

                    // The success result is posted to the handler and the event raised, so the
                    // dialog is updated from Revit's thread.
                    _handler.Result = Tuple.Create(
                        DemoExternalEventHandler.EventType.AfterUploadPayloadToAecds,
                        "true",
                        "");
                    _externalEvent.Raise();
                    return;
                }
                catch (Exception ex)
                {
                    _handler.Result = Tuple.Create(
                        DemoExternalEventHandler.EventType.AfterUploadPayloadToAecds,
                        "false",
                        ex.Message);
                    _externalEvent.Raise();
                }
            });
        }

        /// <summary>
        /// Show upload result to user
        /// </summary>
        public void ShowUploadResult(bool success, string detailError)
        {
            // Uses a synchronous Invoke onto the dialog thread. UploadPayload also calls it on its
            // own thread for setup errors. Without a dialog, the result is dropped.
            if (_currentDialog != null)
            {
                _currentDialog.Dispatcher.Invoke(() =>
                {
                    _currentDialog.UpdateUploadStatus(success, detailError);
                });
            }
        }
        #endregion

        #region Helper Methods

        //please note that createdElements items are required in order to register parameters
        //updatedElements items are compared with preparedParamDefs. If a parameter doesn't exist in base ParameterDef, it is identified as a Custom Parameter
        //Custom parameter is being stored/retreived following SchemaRepository and Schema.schemadef(s).
        //TLDR; If not sure just declare updatedElements as the same createdElements. Just take care that updatedElements shouldn't mark from any of the createdElements items as dirty.
        //but to use the most of it, create proper use cases where normal parameters are registered via createdElements and updatedElements are the elements which parameters should be customparameters
        //if you have consecutive export commands, you may mark exported elements as dirty to take care of the parameter CUD
        private static void PrepareCrudHashSet(IRevitProxy revitProxy, out HashSet<IElementProxy> createdElements, out HashSet<IElementProxy> updatedElements, out HashSet<long> deletedElementIds)
        {
            // Every element returned by the proxy goes into createdElements, and the HashSet
            // removes entries that compare equal. updatedElements stays empty and
            // deletedElementIds is a fixed one-entry set, as GeneratePayload expects.
            var elementProxies = revitProxy.GetExportedElements(false);
            
            var createdElementsHashSet = new HashSet<IElementProxy>();
            foreach(var e in elementProxies)
            {
                createdElementsHashSet.Add(e);
            }
            
            // createdElements list is being used to register a list of parameters.
            createdElements = createdElementsHashSet;
            
            // updatedElements is being used to set-set difference with createdElements' parameters. In other words, the parameters are being identified whether they are Custom Parameters or the base one.
            updatedElements = new HashSet<IElementProxy>();
            
            deletedElementIds = new HashSet<long>
            {
                -1
            };
        }

        /// <summary>
        /// Never null. Before any payload is generated, it returns a fresh empty list.
        /// </summary>
        public List<string> LastGeneratedFiles => _lastGeneratedFiles ?? new List<string>();

        /// <summary>
        /// Creates an id lazily for a flow that has none, so service calls outside an upload still
        /// carry a workflow id.
        /// </summary>
        private string GetWorkflowId()
        {
            if (_workflowId.Value == null)
                ResetWorkflowId();

            return _workflowId.Value;
        }

        private void ResetWorkflowId()
        {
            // The "N" format gives 32 hex digits without hyphens, lower-cased.
            _workflowId.Value = Guid.NewGuid().ToString("N").ToLower();
        }

        /// <summary>
        /// A base URL containing "stg" in any letter case gives "stg", and anything else gives
        /// "prod". A blank argument falls back to the library's default base URL.
        /// </summary>
        private static string GetForgeEnvironmentName(string forgeBaseUrl)
        {
            var baseUrl = string.IsNullOrWhiteSpace(forgeBaseUrl) ? ForgeEndpoints.GetForgeBaseUrl() : forgeBaseUrl;
            if (!baseUrl.Contains("stg", StringComparison.OrdinalIgnoreCase))
            {
                return "prod";
            }
            else
            {
                return "stg";
            }
        }
        public string UserId => _userId;
        /// <summary>
        /// Computed on each read from the base URL recorded by the last provider build.
        /// </summary>
        public string EnvironmentName => GetForgeEnvironmentName(_forgeBaseUrl);
        public string ModelName => _modelName;
        public string HubId => _hubId;
        public string GroupId => _groupId;
        public string LineageUrn => _lineageUrn;
        /// <summary>
        /// Read under the lock, so it agrees with writes made on other threads by the Update
        /// methods and SwapServiceProvider.
        /// </summary>
        public bool ServiceProviderNeedsRebuild
        {
            get
            {
                lock (_serviceProviderLock)
                {
                    return _serviceProviderNeedsRebuild;
                }
            }
        }

        /// <summary>
        /// Returns the current reference under the lock. A later swap can replace and dispose that
        /// provider while a caller still holds it.
        /// </summary>
        private ServiceProvider GetServiceProvider()
        {
            lock (_serviceProviderLock)
            {
                return _serviceProvider;
            }
        }

        private void SetServiceProviderNeedsRebuild(bool value)
        {
            lock (_serviceProviderLock)
            {
                _serviceProviderNeedsRebuild = value;
            }
        }

        /// <summary>
        /// The provider, the credentials it was built with, and the cleared rebuild flag are
        /// updated together under the lock, so ShouldRebuildServiceProviderWithDialogCredentials
        /// sees a consistent set. The old provider is disposed outside the lock so disposal never
        /// blocks other threads waiting on it.
        /// </summary>
        private void SwapServiceProvider(ServiceProvider serviceProvider, string clientId, string clientSecret)
        {
            ServiceProvider oldServiceProvider;
            lock (_serviceProviderLock)
            {
                oldServiceProvider = _serviceProvider;
                _serviceProvider = serviceProvider;
                _configuredClientId = clientId;
                _configuredClientSecret = clientSecret;
                _serviceProviderNeedsRebuild = false;
            }

            oldServiceProvider?.Dispose();
        }

        /// <summary>
        /// With a dialog, credentials come from the dialog with environment fallback and legacy
        /// mode comes from its setting. Without one, environment credentials and non-legacy
        /// identity are used. Neither path passes hub, group or URN overrides.
        /// </summary>
        private void ConfigureServices(Application app, Document document, AECDSRequestIdentifier identifier)
        {
            if (_currentDialog != null)
            {
                GetOAuth2ClientKeySecretsFromDialog(out var clientId, out var clientSecret);
                var useLegacy = _currentDialog?.GetLegacyMode() ?? false;
                ConfigureServicesInternal(app, document, identifier, clientId, clientSecret, useLegacy: useLegacy);
            }
            else
            {
                GetOAuth2ClientKeySecrets(out var clientId, out var clientSecret);
                var useLegacy = _currentDialog?.GetLegacyMode() ?? false;
                ConfigureServicesInternal(app, document, identifier, clientId, clientSecret, useLegacy: useLegacy);
            }
        }

        /// <summary>
        /// Builds &lt;user data folder&gt;\AddinsData\AECDMTransmitter\&lt;model GUID&gt;, so each
        /// cloud model gets its own folder. Throws for a missing document or a local model.
        /// </summary>
        public string GetCurrentModelPayloadFolder()
        {
            var document = _uiApplication?.ActiveUIDocument?.Document;
            if (document is null)
                throw new InvalidOperationException("No active document is available.");
            if (!document.IsModelInCloud)
                throw new InvalidOperationException("Keep payload folder is only available for cloud models.");
            
            var modelGuid = document.GetCloudModelPath().GetModelGUID().ToString();
            var payloadFolderPath = Path.Combine(
                document.Application.CurrentUsersDataFolderPath,
                "AddinsData",
                "AECDMTransmitter",
                modelGuid);
            
            // CreateDirectory does nothing when the folder exists, so calling this repeatedly is
            // harmless.
            Directory.CreateDirectory(payloadFolderPath);
            return payloadFolderPath;
        }

        public string OpenPayloadFolderAtPath(string payloadFolderPath)
        {
            if (string.IsNullOrWhiteSpace(payloadFolderPath))
                throw new InvalidOperationException("Payload folder path is not set. Use Browse... to select a folder.");

            // Surrounding spaces are trimmed and the folder is created if missing, so Explorer
            // always opens an existing path. The path is quoted to survive spaces.
            var normalizedPath = payloadFolderPath.Trim();
            Directory.CreateDirectory(normalizedPath);

            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = $"\"{normalizedPath}\"",
                UseShellExecute = true
            });

            return normalizedPath;
        }

        public string OpenCurrentModelPayloadFolder()
        {
            return OpenPayloadFolderAtPath(GetCurrentModelPayloadFolder());
        }

        public string OpenPayloadFolderForDialog(string dialogPayloadFolderPath)
        {
            var document = _uiApplication?.ActiveUIDocument?.Document;
            if (document is null)
                throw new InvalidOperationException("No active document is available.");

            // For a cloud model the per-model folder always wins, and the path typed in the dialog
            // is ignored.
            if (document.IsModelInCloud)
                return OpenCurrentModelPayloadFolder();

            return OpenPayloadFolderAtPath(dialogPayloadFolderPath);
        }

        public bool TryOpenPayloadFolderForDialog(string dialogPayloadFolderPath, out string openedPath, out string errorMessage)
        {
            try
            {
                // Turns any exception from opening into false plus its message, for dialog code
                // that does not catch.
                openedPath = OpenPayloadFolderForDialog(dialogPayloadFolderPath);
                errorMessage = null;
                return true;
            }
            catch (Exception ex)
            {
                openedPath = null;
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Configure ServiceProvider with the credentials and IDs entered in the dialog
        /// </summary>
        private void ConfigureServicesWithDialogCredentials(Application app, Document document, AECDSRequestIdentifier identifier)
        {
            // Empty dialog values are passed as empty strings, and ConfigureServicesInternal then
            // keeps the current hub and group fields. An empty URN falls back to the document's
            // URN or the default.
            GetOAuth2ClientKeySecretsFromDialog(out var clientId, out var clientSecret);

            // Extract Hub ID, Group ID, and Model URN from dialog
            string hubId = "";
            string groupId = "";
            string lineageUrn = "";
            if (_currentDialog != null)
            {
                hubId = _currentDialog.GetHubId() ?? "";
                groupId = _currentDialog.GetGroupId() ?? "";
                lineageUrn = _currentDialog.GetModelUrn() ?? "";
            }

            // Reconfigure services with dialog credentials and pass Hub ID, Group ID, and Model URN
            // Read legacy mode from dialog before configuring services
            var useLegacy = _currentDialog?.GetLegacyMode() ?? false;
            ConfigureServicesInternal(app, document, identifier, clientId, clientSecret, hubId, groupId, lineageUrn, useLegacy);
        }

        private bool ShouldRebuildServiceProviderWithDialogCredentials()
        {
            // Returns true when no provider exists, a rebuild is flagged, or the effective client
            // id or secret differs by ordinal comparison from those last built with. For example,
            // editing one character of the secret forces a rebuild.
            GetOAuth2ClientKeySecretsFromDialog(out var clientId, out var clientSecret);

            lock (_serviceProviderLock)
            {
                return _serviceProvider == null ||
                    _serviceProviderNeedsRebuild ||
                    !string.Equals(_configuredClientId, clientId, StringComparison.Ordinal) ||
                    !string.Equals(_configuredClientSecret, clientSecret, StringComparison.Ordinal);
            }
        }

        private void ConfigureServicesInternal(Application app, Document document, AECDSRequestIdentifier identifier, string clientId, string clientSecret, string hubId = null, string groupId = null, string lineageUrn = null, bool useLegacy = false)
        {
            // Missing credentials only log a journal comment and show a warning, and the provider
            // is still built with empty values. Local-model work can continue, while authenticated
            // calls are expected to fail.
            if (string.IsNullOrWhiteSpace(clientSecret) || string.IsNullOrWhiteSpace(clientId))
            {
                app.WriteJournalComment("Client ID or Secret is not set, cannot proceed with AEC Data Converter.", true);
                var warningDialog = new TaskDialog("Error")
                {
                    MainInstruction = "Missing OAuth2 Credentials",
                    MainContent = "Please provide OAuth2 credentials in the dialog or set the environment variables 'rvt_aecdm_key' and 'rvt_aecdm_secret' to proceed with AEC Data Converter." +
                    "Contact with the Example Integration team to get the credentials. Or use non-cloud model to skip this check."
                };
                warningDialog.Show();
            }
            // Region and base URL are captured now. The recorded base URL is also reused by the
            // FCC lookup and EnvironmentName.
            string region = _region;
            string forgeBaseUrl = ForgeEndpoints.GetForgeBaseUrl();
            _forgeBaseUrl = forgeBaseUrl;
            string cloudUserId = document.Application.LoginUserId;
            var services = new ServiceCollection();
            // The application, document and request identifier become singletons, so every service
            // built by this provider is tied to the document that was active at build time.
            services.AddSingleton(app)
                .AddSingleton(document)
                .AddSingleton(identifier)
                .AddLogging(logging => logging.AddRevitJournal(configure => configure.Default = LogLevel.Information, app));
            services.AddSingleton<ITokenProvider>(provider => new RevitTokenProvider());

            // The two HashSets are singletons, so GetParametersAsync and RegisterParametersAsync
            // share them within one provider. Two-legged authentication uses the given key, secret
            // and scope list.
            services.AddSingleton<HashSet<RevitCustomParameterSchema>>()
            .AddSingleton<HashSet<APSParameterDefFailure>>(provider => new HashSet<APSParameterDefFailure>())
            .AddForgeTwoLeggedHandlerServices(new ForgeTwoLeggedConfig() { AccessKey = clientId, Secret = clientSecret, Scope = "data:read data:write data:create account:read" })
            .AddForgeRetryHandlerServices();
            services.AddHttpClient<Autodesk.Extensions.Http.ForgeOAuth.IForgeOAuthClient, Autodesk.Extensions.Http.ForgeOAuth.ForgeOAuthClient>(httpClient =>
            {
                httpClient.BaseAddress = new Uri(forgeBaseUrl);
            })
            .AddForgeRetryHandler();
            
            // WorkflowId is a delegate, so the id is read each time the library invokes it rather
            // than fixed at build time. Uploads can then reset it per action.
            var httpHeaderContext = new HttpHeaderContext
            {
                WorkflowName = _workflowName,
                WorkflowId = () => GetWorkflowId(),
                ClientId = clientId,
                Monitor = _monitor
            };

            services.AddAECDataTransmitterTwoLegged(http =>
            {
                // Base addresses end with "/" so that relative request paths are appended to the
                // service segment instead of replacing it.
                http.BaseAddress = new Uri(forgeBaseUrl + "/aecds/");
            }, null, httpHeaderContext);

            services.AddParameterServiceClientTwoLeggedWithUserId(http =>
            {
                http.BaseAddress = new Uri(forgeBaseUrl + "/parameters/");
            }, cloudUserId, region);

            services.AddSchemaServiceClientTwoLegged((http) =>
            {
                http.BaseAddress = new Uri(forgeBaseUrl + "/schema/");
            }, region);

            services.AddBim360AdministrationClientTwoLegged(forgeBaseUrl, region);

            services.AddAuthenticationClientTwoLegged(forgeBaseUrl, "RevitAECDataConverter", region);

            // Determine effective lineage URN
            string effectiveLineageUrn;
            if (!string.IsNullOrEmpty(lineageUrn))
            {
                // Precedence is the dialog URN, then the cloud document's URN, then the default.
                // The result also overwrites _lineageUrn.
                effectiveLineageUrn = lineageUrn;
            }
            else if (document.IsModelInCloud)
            {
                effectiveLineageUrn = document.GetCloudModelUrn();
            }
            else
            {
                effectiveLineageUrn = "urn:adsk.wipstg:dm.lineage:Z39kh5ahQA2lPPR7RSmjfx";
            }
            _lineageUrn = effectiveLineageUrn;
            
            // Set Hub ID if provided from dialog
            if (!string.IsNullOrEmpty(hubId))
            {
                // Only non-empty dialog values replace the hub and group fields, so a blank dialog
                // box keeps the current values.
                _hubId = hubId;
            }
            
            // Set Group ID if provided from dialog
            if (!string.IsNullOrEmpty(groupId))
            {
                _groupId = groupId;
            }

            var allowAllComponent = ComponentFilter.CreateAllowAll();
            var allowAllEntity = EntityProviderFilter.CreateAllowAll();
            // These objects are created once per build and captured by the registrations below.
            // Transient resolutions within this provider therefore share them. useLegacy is
            // captured too, so changing legacy mode needs a rebuild.
            var identityProvider = new StableIdentityProvider(effectiveLineageUrn, generateElementIdMapping: false);
            var legacyIdentityProvider = new LegacyIdentityProvider(effectiveLineageUrn, generateElementIdMapping: false);
            var binaryDataStore = new BinaryDataStore();
            var revitProxy = new RevitProxy(document);
            var dependencyCollector = new DependencyCollector(revitProxy);
            // RevitContext and the pipeline are transient, so each pipeline resolution builds a
            // new pipeline over the same binary store, dependency collector and proxy.
            services.AddTransient<IExportMetrics, RevitExportMetrics>()
                .AddTransient<IIdentityProvider>(provider => useLegacy ? legacyIdentityProvider : identityProvider)
                .AddTransient<IParameterUtilProxy, ParameterUtilProxy>()
                .AddTransient<RevitCustomParameterSchemaHelper>()
                .AddSingleton<ISchemaRepository>(provider => new RevitSchemaRepo())
                .AddSingleton<IRevitProxy>(provider => revitProxy)
                .AddSingleton<IBinaryDataStore>(provider => binaryDataStore)
                .AddSingleton<IDependencyCollector>(provider => dependencyCollector)
                .AddTransient(provider => ActivatorUtilities.CreateInstance<RevitContext>(provider,
                    effectiveLineageUrn,
                    cloudUserId,
                    provider.GetService<IIdentityProvider>(),
                    provider.GetService<IExportMetrics>(),
                    provider.GetService<IDependencyCollector>(),
                    revitProxy))
                .AddTransient<AECDataConverterPipelineBuilder>()
                .AddTransient(provider => provider.GetService<AECDataConverterPipelineBuilder>()
                    .RunInRevitContextMode(provider.GetService<ISchemaRepository>(), provider.GetService<RevitContext>(), provider.GetService<IParameterUtilProxy>())
                    .WithRevitElementProducersAndComposers(allowAllComponent, allowAllEntity)
                    .WithRevisionProducerAndComposers(allowAllComponent)
                    .Build());

            // Key services are resolved before the swap so that a construction failure throws
            // here. The new provider is then disposed and the previous one stays in use; the
            // resolved instances are not kept.
            var serviceProvider = services.BuildServiceProvider();
            try
            {
                var exportMetrics = serviceProvider.GetService<IExportMetrics>();
                var pipeline = serviceProvider.GetService<AECDataConverterPipeline>();
                var parameterUtil = serviceProvider.GetService<IParameterUtilProxy>();
                var revitCustomParamSchemaHelper = serviceProvider.GetService<RevitCustomParameterSchemaHelper>();
                var schemaRepository = serviceProvider.GetService<ISchemaRepository>();
                var binaryStore = serviceProvider.GetService<IBinaryDataStore>();
                var revitContext = serviceProvider.GetService<RevitContext>();
                var yetAnotherTransmitter = serviceProvider.GetRequiredService<IDataTransmitter>();
                
                SwapServiceProvider(serviceProvider, clientId, clientSecret);
            }
            catch
            {
                serviceProvider.Dispose();
                throw;
            }
        }

        private void GetOAuth2ClientKeySecrets(out string clientId, out string clientSecret)
        {
            // The environment-only path, used when no dialog exists. The client id comes from the
            // value captured at construction.
            clientId = _clientId; // Use stored client ID
            clientSecret = Environment.GetEnvironmentVariable("rvt_aecdm_secret") ?? "";
        }

        /// <summary>
        /// Each value falls back on its own, so a key typed into the dialog can pair with a secret
        /// from the environment. Both are empty when neither source has them.
        /// </summary>
        private void GetOAuth2ClientKeySecretsFromDialog(out string clientId, out string clientSecret)
        {
            clientId = "";
            clientSecret = "";
            
            // First, try to get from dialog if available
            if (_currentDialog != null)
            {
                clientId = _currentDialog.GetOAuth2Key() ?? "";
                clientSecret = _currentDialog.GetOAuth2Secret() ?? "";
            }
            
            // If dialog doesn't provide values, fall back to environment variables
            if (string.IsNullOrEmpty(clientId))
            {
                clientId = _clientId; // Use stored client ID from environment
            }
            
            if (string.IsNullOrEmpty(clientSecret))
            {
                clientSecret = Environment.GetEnvironmentVariable("rvt_aecdm_secret") ?? "";
            }
        }

        /// <summary>
        /// Safely rebuild ServiceProvider with current dialog credentials
        /// </summary>
        private void RebuildServiceProviderWithDialogCredentials()
        {
            // Returns early when nothing changed, and does nothing without an active document.
            // Exceptions from the rebuild reach the calling Execute method.
            if (!ShouldRebuildServiceProviderWithDialogCredentials())
            {
                return;
            }

            try
            {
                var currentDocument = _uiApplication?.ActiveUIDocument?.Document;
                if (currentDocument != null)
                {
                    if (!ShouldRebuildServiceProviderWithDialogCredentials())
                    {
                        return;
                    }

                    // Rebuild ServiceProvider with new credentials
                    ConfigureServicesWithDialogCredentials(_uiApplication.Application, currentDocument, _identifier);
                }
            }
            catch (Exception)
            {
                throw; // Re-throw to be handled by calling method
            }
        }

        /// <summary>
        /// Ensures ServiceProvider is rebuilt with current dialog credentials if needed
        /// Can be called from any thread - will marshal to main thread if necessary
        /// </summary>
        private void EnsureServiceProviderUpToDate()
        {
            // Credentials are read from the dialog, so the check and any rebuild run on the
            // dialog's thread. Calls from other threads are marshalled there with a blocking
            // Invoke.
            if (_currentDialog != null && !_currentDialog.Dispatcher.CheckAccess())
            {
                // We're on a background thread, marshal to main thread
                _currentDialog.Dispatcher.Invoke(() => RebuildServiceProviderWithDialogCredentials());
            }
            else
            {
                // We're already on the main thread or no UI thread available
                RebuildServiceProviderWithDialogCredentials();
            }
        }

        /// <summary>
        /// Dispose of managed resources.
        /// </summary>
        public void Dispose()
        {
            // The provider is detached under the lock and disposed outside it, so a concurrent
            // reader gets null rather than a half-disposed reference. The external event is
            // disposed afterwards.
            ServiceProvider serviceProvider;
            lock (_serviceProviderLock)
            {
                serviceProvider = _serviceProvider;
                _serviceProvider = null;
            }

            serviceProvider?.Dispose();
            _externalEvent?.Dispose();
        }


        #endregion
    }
}

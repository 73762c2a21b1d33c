using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using ValvaVel.API.ExtensionMethods;
using ValvaVel.API.InformationServiceProxies;
using ValvaVel.API.Proxies;
using ValvaVel.API.Utils;
using Microsoft.Win32;

namespace ValvaVel.API
{
    /// <summary>
    /// Provides access to ValvaVel and its virtual file system.
    /// </summary>
    /// <remarks>
    /// <para>Creating an instance of this class will attempt to connect to the ValvaVel service which is listening on
    /// a named pipe.</para>
    /// <para>This service client has a lifetime context that prevents operation
    /// timeouts. Instantiating the client should ideally be done just before performing operations and disposing it
    /// right when done. In a scenario where performing operations with it continually is necessary without disposing
    /// it, reinstantiate it periodically between uses rather than leaving it instantiated indefinitely.</para>
    /// <para><b>Note:</b> any items handled within the same client instance must use the same <see cref="T:ExecutionContext"/>. Failure to do so will
    /// result in unexpected results.</para></remarks>
    public sealed class ValvaVelService : WcfClientBase<ValvaVelServiceClient, IValvaVelService>, IValvaVelService, IDisposable
    {
        /// <summary>
        /// Internal service proxy instance.
        /// </summary>
        private readonly ValvaVelServiceClient _proxy;

        /// <summary>
        /// Internal wcf close action
        /// </summary>
        private readonly Action _deRegisterUsing;

        /// <summary>
        /// This is the classic Windows path length limit, used to decide whether a candidate path
        /// may take a trailing separator.
        /// </summary>
        private const int MaxPath = 260;

        /// <summary>
        /// Creates the pipe proxy once for the lifetime of this instance. Every operation below
        /// reuses it through GetProxy.
        /// </summary>
        public ValvaVelService()
        {
            // Create the underlying proxy instance.
            _proxy = ValvaVelServiceClient.CreateInstance();

            // Handle the post process.
            OnPostOperation += ValvaVelService_PostOperation;

            // The returned action undoes this registration and is kept for Dispose.
            _deRegisterUsing = this.RegisterOperationUsing(ValvaVelService_OperationUsing);
        }

        public void Dispose()
        {
            // The operation callback is deregistered before the proxy it scopes is disposed.
            _deRegisterUsing();
            ((IDisposable)_proxy).Dispose();
        }

        /// <summary>
        /// <para>Returns true/false whether a file is within the AD workspace.  
        /// This method true positive works only for paths for USED workspaces.</para>
        /// </summary>
        public static IDictionary<string, bool> AreFilesInWorkspace(IEnumerable<string> filePaths)
        {
            if (filePaths == null)
                throw new ArgumentNullException("filePaths");

            // Only a multi-string value is accepted. A missing key, a missing value or a value of
            // any other type leaves the list empty, and every path is then reported as outside a
            // workspace.
            string[] workspaces = Registry.CurrentUser.OpenSubKey(@"Software\Autodesk\ValvaVel\")?.GetValue("Workspaces") as string[];
            if (workspaces == null)
                workspaces = new string[0];

            // Keys compare without regard to case, matching the case-insensitive path test. Paths
            // that differ only in case share one entry.
            var fileInWorkspace = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (var filePath in filePaths)
            {
                bool inWorkspace = false;
                foreach (var workspace in workspaces)
                {
                    // A null or unrooted path throws here and aborts the whole batch, with no
                    // partial result returned. With no workspaces configured, this check is never
                    // reached. A null path then fails only at the dictionary indexer below, and an
                    // unrooted one is reported as false.
                    if (IsDescendentOf(filePath, workspace))
                    {
                        inWorkspace = true;
                        break;
                    }
                }
                // The indexer is used rather than Add, so a repeated path overwrites its earlier
                // entry instead of throwing. The result has one entry per distinct path.
                fileInWorkspace[filePath] = inWorkspace;
            }
            return fileInWorkspace;
        }

        /// <summary>
        /// <para>Determines whether a candidate file or folder is within a parent folder.
        ///  IsChildOf does not make a distinction between a soft and a hard link, the candidate is either 
        ///  physically in the parent folder, or a hard link to a file in that parent folder.</para>
        /// </summary>
        /// <param name="candidateFileOrFolder">The filename of the candidate, including the full path.</param>
        /// <param name="parentFolder">The full path to the directory.</param>
        private static bool IsDescendentOf(string candidateFileOrFolder, string parentFolder)
        {
            // Callers pass each workspace from the registry and each caller-supplied path, and
            // either may be null.
            if (candidateFileOrFolder == null)
                throw new ArgumentNullException("candidateFileOrFolder");
            if (parentFolder == null)
                throw new ArgumentNullException("parentFolder");

            // don't resolve mapped drives
            string candidatePath = Environment.ExpandEnvironmentVariables(candidateFileOrFolder);
            // Environment variables are expanded on both sides. A workspace stored as
            // "%USERPROFILE%\Work" therefore matches a literal path under the user profile folder.
            string parentPath = Environment.ExpandEnvironmentVariables(parentFolder);

            if (!System.IO.Path.IsPathRooted(candidatePath))
                throw new ArgumentException("path must be rooted", "candidateFileOrFolder");
            if (!System.IO.Path.IsPathRooted(candidatePath))
                throw new ArgumentException("path must be rooted", "parentFolder");

            // paths cannot end with a folder separator character (because of the way GetFullPath works below)
            candidatePath = candidatePath.TrimEnd(System.IO.Path.DirectorySeparatorChar);
            parentPath = parentPath.TrimEnd(System.IO.Path.DirectorySeparatorChar);

            // The parent always gets a trailing separator, but the candidate gets one only while
            // the result stays under MaxPath. For example, a 258-character candidate becomes 259
            // characters, while a 259-character one is left as is. Without the separator, a
            // candidate equal to the parent fails the prefix test instead of the equality test, so
            // the result is still false.
            if ((candidatePath.Length + 1) < MaxPath)
            {
                candidatePath = candidatePath + System.IO.Path.DirectorySeparatorChar;
            }
            // This trailing separator on the parent is what stops a sibling folder that shares the
            // same leading characters from matching.
            parentPath = parentPath + System.IO.Path.DirectorySeparatorChar;

            // GetFullPath will collapse any contiguous separator characters and returns a string that differs from the input
            candidatePath = System.IO.Path.GetFullPath(candidatePath);
            // GetFullPath also resolves "." and ".." segments. This means "C:\Work\..\Other\x" is
            // compared as "C:\Other\x" and does not count as inside "C:\Work".
            parentPath = System.IO.Path.GetFullPath(parentPath);

            // Both conditions are needed to be a strict descendant. With parent "C:\Work", the
            // candidate "C:\Work\a.txt" becomes "C:\Work\a.txt\" and passes. The candidate
            // "C:\Workshop\a.txt" fails the prefix test because of the parent's trailing
            // separator. The candidate "C:\Work" becomes "C:\Work\", equals the parent and is
            // rejected.
            return candidatePath.StartsWith(parentPath, StringComparison.OrdinalIgnoreCase)
                && !candidatePath.Equals(parentPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Callback for the pre work.
        /// </summary>
        private IDisposable ValvaVelService_OperationUsing(WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs)
        {
            // The scope is built from the proxy carried in the event args, once for every
            // operation run through the base class.
            return preEventArgs.Proxy.GetOperationContextScopeWithProcessIdHeader();
        }

        /// <summary>
        /// Callback for the post work.
        /// </summary>
        private void ValvaVelService_PostOperation(object sender, WcfClientOperationPostEventArgs<ValvaVelServiceClient, IValvaVelService> postEventArgs)
        {
            // This handler is attached in the constructor and receives the exception of every
            // failed operation. It either returns, which happens only when there is no exception,
            // or throws.
            var exception = postEventArgs.OperationException;

            // Nothing to handle, we don't have any exceptions to handle.
            if (exception == null)
            {
                // A successful operation needs no translation.
                return;
            }

            // Order matters. The install check only reacts to EndpointNotFoundException. The
            // availability probe may return without throwing only when the main service answers
            // its own Discover. Only then are fault details translated. Every path through these
            // calls ends in a throw, so the generic ApiException below is reached only for
            // exceptions none of them converted.
            ThrowIfProductNotInstalled(exception);
            ThrowIfProductNotAvailable(exception);
            ThrowIfFault(exception);

            // If we got here, the exception was not handled.
            throw new ApiException(exception.Message, exception);
        }

        /// <summary>
        /// Gets the proxy instance.
        /// </summary>
        private ValvaVelServiceClient GetProxy()
        {
            // Always the same instance, so every call on one client shares a single proxy. This is
            // why items handled by one client must use one ExecutionContext.
            return _proxy;
        }

        #region Handle exceptions.
        /// <summary>
        /// Throws an appropriated exception based on a Fault.
        /// </summary>
        private static void ThrowIfFault(Exception ex)
        {
            // Only these two fault detail types are translated. Any other fault, or a non-fault
            // exception, returns here unchanged and gets the generic ApiException in the caller.
            var cometFaultEx = ex as FaultException<CometFault>;
            if (cometFaultEx != null)
            {
                // Only the detail text reaches the new exception's message.
                throw new ApiException(cometFaultEx.Detail.Details);
            }

            var providerFaultEx = ex as FaultException<ProviderFault>;
            if (providerFaultEx != null)
            {
                // For a provider fault, the message is the Provider value from the detail.
                throw new ApiException(providerFaultEx.Detail.Provider);
            }
        }

        /// <summary>
        /// Throws an appropriate exception if the product is not found to be installed on the client.
        /// </summary>
        /// <param name="ex"></param>
        private static void ThrowIfProductNotInstalled(Exception ex)
        {
            // Only a missing endpoint suggests the product is absent. All other exceptions pass
            // through to the next check unchanged.
            if (!(ex is EndpointNotFoundException))
            {
                return;
            }

            string installedVersionIdentity = GetInstallIdentityFromRegistry();
            if (installedVersionIdentity == null)
            {
                throw new ValvaVelNotInstalledException();
            }

            // An install identity that is present but differs from this exact value, compared
            // without regard to case, is treated the same as no install at all. A matching value
            // returns here and lets the availability probe decide.
            if (!installedVersionIdentity.Equals("{3118A978-96B3-4787-B7A5-6F883148AE9B}", StringComparison.OrdinalIgnoreCase))
            {
                throw new ValvaVelNotInstalledException();
            }
        }

        /// <summary>
        /// Gets the install identity of ValvaVel from registry on the Windows machine.
        /// </summary>
        /// <returns>The identity of the installed ValvaVel software.</returns>
        internal static string GetInstallIdentityFromRegistry()
        {
            // On a 64-bit system the 64-bit view is opened explicitly. A 32-bit host process
            // therefore reads the native key rather than the redirected one.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32))
            {
                RegistryKey key = baseKey?.OpenSubKey(@"Software\Autodesk\Comet");
                // Returns null when either the subkey or the value is missing.
                // ThrowIfProductNotInstalled treats that null as not installed.
                return key?.GetValue("InstallIdentity")?.ToString();
            }
        }

        /// <summary>
        /// Gets the service operations API version number as defined within this code.
        /// </summary>
        private static int ApiVersionNumber
        {
            // This is the single number compared against the service's MinimumVersion and
            // CurrentVersion. Changing it changes which installed versions are reported as
            // incompatible.
            get { return 2; }
        }

        /// <summary>
        /// <para>Attempts to make certain the service client is available such that when it
        /// attempts to connect, the connection succeeds.</para>
        /// <para>A check is made to verify the product is installed on the machine.</para>
        /// <para>A check is made to verify that the ValvaVel application is running.</para>
        /// <para>A check is made to verify that the version of this code is compatible with the version
        /// of the product that is installed.</para>
        /// </summary>
        /// <param name="originalException">The exception that exists prior to the execution of this function.  If no
        /// exception is found to have prevented connection to the service, this
        /// exception is handled instead.</param>
        private static void ThrowIfProductNotAvailable(Exception originalException)
        {
            // The probe clients are created outside the try below, so if creating either one or
            // its header scope fails, that exception leaves this method as it is and is not
            // wrapped in an ApiException.
            using (ValvaVelInformationServiceClient informationProxy = ValvaVelInformationServiceClient.CreateInstance())
            using (informationProxy.GetOperationContextScopeWithProcessIdHeader())
            {
                Exception exceptionToHandle = null;

                try
                {
                    ValvaVelServiceInformation sharedInformation = null;
                    try
                    {
                        // A client side check to make certain the product is installed.
                        sharedInformation = informationProxy.Discover();

                        // A forced-update state is reported at once, and the main-service version
                        // check below is skipped because exceptionToHandle is already set.
                        if (sharedInformation.RunningState == RunningState.ForcedUpdate)
                            exceptionToHandle = new ValvaVelForcedUpdateException();
                    }
                    catch (EndpointNotFoundException)
                    {
                        // In the case where the information proxy is not listening, we can handle this as the
                        // product not running.  This particular service hook would only present itself if 
                        // the product was not running.
                        exceptionToHandle = new ValvaVelNotRunningException();
                    }

                    // sharedInformation is non-null here: either Discover returned a value, or it
                    // returned null and the ForcedUpdate check above threw into the outer catch.
                    if (exceptionToHandle == null)
                    {
                        // Since we now know the product is installed and the service proxy is hosted,
                        // now we need to check on whether the version is compatible with this code.
                        using (ValvaVelServiceClient contentControlProxy = ValvaVelServiceClient.CreateInstance())
                        using (contentControlProxy.GetOperationContextScopeWithProcessIdHeader())
                        {
                            try
                            {
                                // If this Discover answers, the main service is reachable and
                                // exceptionToHandle stays null. This method then returns without
                                // throwing and the caller goes on to ThrowIfFault. This costs a
                                // live round trip on every failed operation, fault exceptions
                                // included.
                                contentControlProxy.Discover();
                            }
                            catch (EndpointNotFoundException)
                            {
                                // The version check runs only when the information service
                                // answered and the main service did not. With an ApiVersionNumber
                                // of 2, a MinimumVersion of 3 means this library is too old, and a
                                // CurrentVersion of 1 means the installed product is too old. Any
                                // value between the two leaves the mismatch unexplained.
                                int compareApiVersionNumber = ApiVersionNumber;

                                if (compareApiVersionNumber < sharedInformation.MinimumVersion)
                                    exceptionToHandle = new ValvaVelApiRequiresUpdateException();
                                else if (compareApiVersionNumber > sharedInformation.CurrentVersion)
                                    exceptionToHandle = new ValvaVelRequiresUpdateException();
                                else
                                    throw;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure inside the probe ends here, including a null Discover result and
                    // the rethrow of an in-range version mismatch. The caller then sees the
                    // original operation's exception wrapped in an ApiException, never the probe's
                    // own exception.
                    exceptionToHandle = new ApiException(originalException.Message, originalException);
                }

                // Throw it now that we are out of the last using block regardless of whether it was
                // a handled Exception or the originalException that created this scenario.
                if (exceptionToHandle != null)
                    throw exceptionToHandle;
            }
        }
        #endregion
        #region ValvaVelService calls.
        /// <summary>
        /// <para>Performs a connectivity test with ValvaVel to make sure it is running.</para>
        /// </summary>
        /// <remarks>If ValvaVel has been closed, this method will reopen the application.</remarks>
        public void Discover()
        {
            ValvaVelServiceClient proxy = GetProxy();

            // PreOperation runs outside the try. If it throws, PostOperation is never called for
            // this operation.
            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                proxy.Discover();
            }
            catch (Exception ex)
            {
                operationException = ex;
                // If the post-operation handler throws, as it does for any non-null exception, its
                // translated exception replaces ex and the rethrow below is not reached.
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                // PostOperation runs exactly once per call: with the exception in the catch, or
                // without it here on success. The null check prevents a second call after a
                // failure.
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:Discover"/>. Performs a connectivity
        /// test with ValvaVel to make sure it is running.</para>
        /// </summary>
        /// <remarks>If ValvaVel has been closed, this method will reopen the application.</remarks>
        public async Task DiscoverAsync()
        {
            ValvaVelServiceClient proxy = GetProxy();

            // The same Pre/Post pattern as the synchronous version applies. The only difference is
            // that the failure is observed after the awaited call completes.
            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                await proxy.DiscoverAsync();
            }
            catch (Exception ex)
            {
                operationException = ex;
                // A translated exception from the handler replaces ex, just as in the synchronous
                // version.
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                // The null check ensures PostOperation runs only on success, so it is never called
                // twice for one failure.
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// Exits the running instance of ValvaVel.
        /// </summary>
        public void Exit()
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // Errors from this call go through the same translation as any other operation.
                proxy.Exit();
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:Exit"/>. Exits the running instance of ValvaVel.</para>
        /// </summary>
        public async Task ExitAsync()
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                await proxy.ExitAsync();
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Returns an array of information about available virtual file systems.</para>
        /// </summary>
        /// <remarks><para>Each returned virtual file system is available by connecting it to a root node. A value of
        /// <see cref="F:Guid.Empty"/> indicates the root node. Other virtual file systems could be loaded alongside this
        /// one and be connected to their own unique root node.</para></remarks>
        public DataSourceInstance[] GetDataSources(ExecutionContext executionContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // The executionContext is passed to the service as given, with no check here.
                return proxy.GetDataSources(executionContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetDataSources"/>. Returns an array of information about available
        /// virtual file systems.</para>
        /// </summary>
        /// <remarks><para>Each returned virtual file system is available by connecting it to a root node. A value of
        /// <see cref="F:Guid.Empty"/> indicates the root node. Other virtual file systems could be loaded alongside this
        /// one and be connected to their own unique root node.</para></remarks>
        public async Task<DataSourceInstance[]> GetDataSourcesAsync(ExecutionContext executionContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetDataSourcesAsync(executionContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Returns an array of information about available child nodes.</para>
        /// </summary>
        /// <remarks>The <see cref="P:ItemId.DataSourceId"/> must have the same <see cref="P:DataSourceInstance.Id"/> on every call made within a
        /// given client instance. Unpredictable behavior will result otherwise. A value other than
        /// <see cref="F:Guid.Empty"/> must be provided for the <see cref="P:ItemId.DataSourceId"/>.</remarks>
        public Item[] GetChildren(ExecutionContext executionContext, ItemId parentContainerId, ChildOptions childOptions)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // No check is made here that parentContainerId carries a non-empty data source id.
                // That rule from the remarks is left to the service.
                return proxy.GetChildren(executionContext, parentContainerId, childOptions);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetChildren"/>. Returns an array of information about available child nodes.</para>
        /// </summary>
        /// <remarks>The <see cref="P:ItemId.DataSourceId"/> must have the same <see cref="P:DataSourceInstance.Id"/> on every call made within a
        /// given client instance. Unpredictable behavior will result otherwise. A value other than
        /// <see cref="F:Guid.Empty"/> must be provided for the <see cref="P:ItemId.DataSourceId"/>.</remarks>
        public async Task<Item[]> GetChildrenAsync(ExecutionContext executionContext, ItemId parentContainerId, ChildOptions childOptions)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetChildrenAsync(executionContext, parentContainerId, childOptions);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Return an array of property definitions that represent properties available for retrieval and for which a
        /// value may or may not exist depending on what virtual file systems may be loaded.</para>
        /// </summary>
        /// <remarks>It may be necessary to turn on a specific virtual file system in order to use a specific
        /// <see cref="T:PropertyDefinition"/>, e.g. Autodesk(R) Productstream(R) costmed files will not display the property
        /// <see cref="T:PropertyDefinitions"/>.<see cref="F:PropertyDefinitions.Pin"/> unless that virtual file system is accounted for.</remarks>
        public PropertyDefinition[] GetAvailablePropertyDefinitions(ExecutionContext context, Guid dataSourceInstanceId)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.GetAvailablePropertyDefinitions(context, dataSourceInstanceId);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetAvailablePropertyDefinitions"/>. Return an array of property
        /// definitions that represent properties available for retrieval and for which a value may or may not exist
        /// depending on what virtual file systems may be loaded.</para>
        /// </summary>
        /// <remarks>It may be necessary to turn on a specific virtual file system in order to use a specific
        /// <see cref="T:PropertyDefinition"/>, e.g. Autodesk(R) Productstream(R) costmed files will not display the property
        /// <see cref="T:PropertyDefinitions"/>.<see cref="F:PropertyDefinitions.Pin"/> unless that virtual file system is accounted for.</remarks>
        public async Task<PropertyDefinition[]> GetAvailablePropertyDefinitionsAsync(ExecutionContext context, Guid dataSourceInstanceId)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetAvailablePropertyDefinitionsAsync(context, dataSourceInstanceId);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Returns an array of default active property definitions representing those properties the user may be most
        /// interested in viewing.</para>
        /// </summary>
        /// <remarks>See <see cref="M:GetAvailablePropertyDefinitions"/> for more information on determining which property definitions are
        /// available for use.</remarks>
        public PropertyDefinition[] GetDefaultActivePropertyDefinitions(ExecutionContext executionContext, Guid dataSourceInstanceId)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.GetDefaultActivePropertyDefinitions(executionContext, dataSourceInstanceId);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetDefaultActivePropertyDefinitions"/>. Returns an array of default active
        /// property definitions representing those properties the user may be most interested in viewing.</para>
        /// </summary>
        /// <remarks>See <see cref="M:GetAvailablePropertyDefinitions"/> for more information on determining which property definitions are
        /// available for use.</remarks>
        public async Task<PropertyDefinition[]> GetDefaultActivePropertyDefinitionsAsync(ExecutionContext executionContext,
            Guid dataSourceInstanceId)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetDefaultActivePropertyDefinitionsAsync(executionContext, dataSourceInstanceId);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Returns a container of property values for the given items using the given property definition ids.</para>
        /// </summary>
        /// <remarks>See <see cref="M:GetAvailablePropertyDefinitions"/> for more information on determining which property definitions are
        /// available for use.</remarks>
        public PropertyValues GetProperties(ExecutionContext executionContext, ItemId[] itemIds, string[] propertyDefinitionIds, PropertySettings settings)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.GetProperties(executionContext, itemIds, propertyDefinitionIds, settings);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetProperties"/>. Returns a container of property values for the given
        /// items using the given property definition ids.</para>
        /// </summary>
        /// <remarks>See <see cref="M:GetAvailablePropertyDefinitions"/> for more information on determining which property definitions are
        /// available for use.</remarks>
        public async Task<PropertyValues> GetPropertiesAsync(ExecutionContext executionContext, ItemId[] itemIds, string[] propertyDefinitionIds, PropertySettings settings)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetPropertiesAsync(executionContext, itemIds, propertyDefinitionIds, settings);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Returns an array of items corresponding to the array of path strings and data source instance
        /// provided.</para>
        /// </summary>
        /// <remarks>The output array will contain matching indices of its provided input path array. See
        /// <see cref="M:GetDataSources"/> to acquire valid data source instance IDs.</remarks>
        public Item[] GetItemsByPaths(ExecutionContext executionContext, Guid dataSourceInstanceId, string[] paths)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // The input and output arrays are expected to share indices, and the paths are
                // passed to the service without any check here.
                return proxy.GetItemsByPaths(executionContext, dataSourceInstanceId, paths);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetItemsByPaths"/>. Returns an array of items corresponding to the array of
        /// path strings and data source instance provided.</para>
        /// </summary>
        /// <remarks>The output array will contain matching indices of its provided input path array. See
        /// <see cref="M:GetDataSources"/> to acquire valid data source instance IDs.</remarks>
        public async Task<Item[]> GetItemsByPathsAsync(ExecutionContext executionContext, Guid dataSourceInstanceId, string[] paths)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetItemsByPathsAsync(executionContext, dataSourceInstanceId, paths);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Based on an array of permanent ids, returns an array of items corresponding to a permanent id that was
        /// provided.</para>
        /// </summary>
        /// <remarks>The output array will contain matching indices of its provided input permanent id array.</remarks>
        public ItemWithPermanentId[] GetItemsByPermanentIds(ExecutionContext executionContext, string[] permanentIds)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.GetItemsByPermanentIds(executionContext, permanentIds);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetItemsByPermanentIds"/>. Based on an array of permanent ids, 
        /// returns an array of items corresponding to a permanent id that was provided.</para>
        /// </summary>
        /// <remarks>The output array will contain matching indices of its provided input permanent id array.</remarks>
        public async Task<ItemWithPermanentId[]> GetItemsByPermanentIdsAsync(ExecutionContext executionContext, string[] permanentIds)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetItemsByPermanentIdsAsync(executionContext, permanentIds);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// Returns an array of item(s) and their associated permanent id(s) based on an array of input item ids.
        /// </summary>
        public ItemIdWithPermanentId[] GetPermanentIds(ExecutionContext executionContext, ItemId[] itemIds)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.GetPermanentIds(executionContext, itemIds);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// Returns an array of item(s) and their associated permanent id(s) based on an array of input item ids.
        /// </summary>
        public async Task<ItemIdWithPermanentId[]> GetPermanentIdsAsync(ExecutionContext executionContext, ItemId[] itemIds)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetPermanentIdsAsync(executionContext, itemIds);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Based on an array of workspace paths, returns an array of items corresponding to the paths that were
        /// provided.</para>
        /// </summary>
        /// <remarks>The output and input arrays will contain matching indices. If an item is not found to exist at the
        /// provided path, null is returned at its index in the output array.</remarks>
        public ItemWithWorkspace[] GetItemsByWorkspacePaths(ExecutionContext executionContext, string[] fullPathToWorkspaceItem)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // The paths are sent unchanged, so entries are neither made rooted nor expanded as
                // they are in AreFilesInWorkspace.
                return proxy.GetItemsByWorkspacePaths(executionContext, fullPathToWorkspaceItem);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetItemsByWorkspacePaths"/>. Based on an array of workspace paths, returns an array
        /// of items corresponding to the paths that were provided.</para>
        /// </summary>
        /// <remarks>The output and input arrays will contain matching indices. If an item is not found to exist at the
        /// provided path, null is returned at its index in the output array.</remarks>
        public async Task<ItemWithWorkspace[]> GetItemsByWorkspacePathsAsync(ExecutionContext executionContext, string[] fullPathToWorkspaceItem)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetItemsByWorkspacePathsAsync(executionContext, fullPathToWorkspaceItem);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Schedules a one-time sync of the given items into the local workspace upon next open of the items.</para>
        /// </summary>
        public void SyncOnNextOpen(ExecutionContext executionContext, ItemId[] itemsIdsToSync)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                proxy.SyncOnNextOpen(executionContext, itemsIdsToSync);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:SyncOnNextOpen"/>. Schedules a one-time sync of the given items into the local
        /// workspace upon next open of the items.</para>
        /// </summary>
        public async Task SyncOnNextOpenAsync(ExecutionContext executionContext, ItemId[] itemsIdsToSync)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                await proxy.SyncOnNextOpenAsync(executionContext, itemsIdsToSync);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Schedules a one-time sync of the given items into the local workspace immediately.</para>
        /// </summary>
        /// <remarks>In order for a file item to be synced locally, it must exist upstream. Attempting to sync a file
        /// that doesn't exist yet is unsupported and will fail.</remarks>
        public CommandResult SyncFiles(ExecutionContext executionContext, ItemId[] itemIds)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // Items that do not yet exist upstream make the service call fail, and that
                // failure is translated by the post-operation handler like any other.
                return proxy.SyncFiles(executionContext, itemIds);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:SyncFiles"/>. Schedules a one-time sync of the given items into the local workspace
        /// immediately.</para>
        /// </summary>
        /// <remarks>In order for a file item to be synced locally, it must exist upstream. Attempting to sync a file
        /// that doesn't exist yet is unsupported and will fail.</remarks>
        public async Task<CommandResult> SyncFilesAsync(ExecutionContext executionContext, ItemId[] itemIds)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.SyncFilesAsync(executionContext, itemIds);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Returns an array of commands that are available on an item.</para>
        /// </summary>
        public Command[] GetCommands(ExecutionContext executionContext, CommandContext commandContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.GetCommands(executionContext, commandContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetCommands"/>. Returns an array of commands that are available on an item.</para>
        /// </summary>
        public async Task<Command[]> GetCommandsAsync(ExecutionContext executionContext, CommandContext commandContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetCommandsAsync(executionContext, commandContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Returns an array of commands that are available when no item is selected in Windows Explorer.</para>
        /// </summary>
        public Command[] GetRootNodeCommands(ExecutionContext executionContext, CommandContext commandContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.GetRootNodeCommands(executionContext, commandContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:GetRootNodeCommands"/>. Returns an array of commands that are available when no
        /// item is selected in Windows Explorer.</para>
        /// </summary>
        public async Task<Command[]> GetRootNodeCommandsAsync(ExecutionContext executionContext, CommandContext commandContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.GetRootNodeCommandsAsync(executionContext, commandContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Executes a command such as get a local copy, pin items, unpin items, delete item, create item(s), etc.</para>
        /// </summary>
        public CommandResult ExecuteCommand(ExecutionContext executionContext, Command command, CommandContext commandContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.ExecuteCommand(executionContext, command, commandContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:ExecuteCommand"/>. Executes a command such as get a local copy, pin items, unpin items,
        /// delete item, create item(s), etc.</para>
        /// </summary>
        public async Task<CommandResult> ExecuteCommandAsync(ExecutionContext executionContext, Command command, CommandContext commandContext)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.ExecuteCommandAsync(executionContext, command, commandContext);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Queries for a specific drop effect, such as copy/move, on an item given the allowed drop effect, the clipboard
        /// data, and the item id.</para>
        /// </summary>
        public DropEffect CanDropFilesOnContainer(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId itemId)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.CanDropFilesOnContainer(executionContext, allowedDropEffect, clipboardData, itemId);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:CanDropFilesOnContainer"/>. Queries for a specific drop effect, such as copy/move, on an
        /// item given the allowed drop effect, the clipboard data, and the item id.</para>
        /// </summary>
        public async Task<DropEffect> CanDropFilesOnContainerAsync(ExecutionContext executionContext, DropEffect allowedDropEffect, ClipboardDataObject clipboardData, ItemId itemId)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.CanDropFilesOnContainerAsync(executionContext, allowedDropEffect, clipboardData, itemId);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Drops items on a container.</para>
        /// </summary>
        public CommandResult DropFilesOnContainer(ExecutionContext executionContext, DropEffect allowedDropEffect,
            ClipboardDataObject clipboardData, ItemId container)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return proxy.DropFilesOnContainer(executionContext, allowedDropEffect, clipboardData, container);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:DropFilesOnContainer"/>. Drops items on a container.</para>
        /// </summary>
        public async Task<CommandResult> DropFilesOnContainerAsync(ExecutionContext executionContext, DropEffect allowedDropEffect,
            ClipboardDataObject clipboardData, ItemId container)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.DropFilesOnContainerAsync(executionContext, allowedDropEffect, clipboardData, container);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Provides an item to open for processes that simply open files with the default application on double click.</para>
        /// </summary>
        public void OpenItemFromData(ExecutionContext executionContext, ExternalDataObject dataObject)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                proxy.OpenItemFromData(executionContext, dataObject);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:OpenItemFromData"/>. Provides an item to open for processes that simply open
        /// files with the default application on double click.</para>
        /// </summary>
        public async Task OpenItemFromDataAsync(ExecutionContext executionContext, ExternalDataObject dataObject)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                await proxy.OpenItemFromDataAsync(executionContext, dataObject);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Informs the ValvaVel normalization engine that a file was closed within an open process.</para>
        /// </summary>
        public void FileClosedWithinRunningProcess(ExecutionContext executionContext, int processId, string closedFilePath)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // The processId is forwarded as given and is not checked against a running process
                // here.
                proxy.FileClosedWithinRunningProcess(executionContext, processId, closedFilePath);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:FileClosedWithinRunningProcess"/>. Informs the ValvaVel normalization
        /// engine that a file was closed within an open process.</para>
        /// </summary>
        public async Task FileClosedWithinRunningProcessAsync(ExecutionContext executionContext, int processId, string closedFilePath)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                await proxy.FileClosedWithinRunningProcessAsync(executionContext, processId, closedFilePath);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>Translates a batch of item ids and returns a batch of path results in return.</para>
        /// </summary>
        public TranslationResult[] TranslateItem(ExecutionContext ctx, TranslationItem[] items)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                // Each item in the batch maps to one result from the service, and the batch is
                // sent as one call.
                return proxy.TranslateItem(ctx, items);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }

        /// <summary>
        /// <para>This is the asynchronous version of <see cref="M:TranslateItem"/>. Translates a batch of item ids and returns a batch of path results in return.</para>
        /// </summary>
        public async Task<TranslationResult[]> TranslateItemAsync(ExecutionContext ctx, TranslationItem[] items)
        {
            ValvaVelServiceClient proxy = GetProxy();

            WcfClientOperationPreEventArgs<ValvaVelServiceClient, IValvaVelService> preEventArgs = PreOperation(proxy);

            // Handles tracing exceptions.
            Exception operationException = null;

            try
            {
                return await proxy.TranslateItemAsync(ctx, items);
            }
            catch (Exception ex)
            {
                operationException = ex;
                PostOperation(proxy, preEventArgs, operationException);

                // This rethrow is here to bring up any attached debugger.
                throw;
            }
            finally
            {
                if (operationException == null)
                {
                    PostOperation(proxy, preEventArgs);
                }
            }
        }
        #endregion
    }
}

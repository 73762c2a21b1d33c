/*
 * Gives add-ins access to remote results and keeps a per-document registry of results package
 * descriptors in step with provider notifications. OnProviderEvent receives provider callbacks,
 * skips closed documents, and routes each action to the internal methods that add, replace or
 * remove descriptors in ResultsPackageDocumentsInformation, keyed by document unique id; these
 * then raise the static ResultsDescriptorsChanged event with a null sender. Instance methods
 * convert a provider's package into a local one inside a Revit transaction, create package
 * builders, look up descriptors and run provider actions bracketed by pre- and post-action events.
 * InitializeExternalEvent must run before the ExternalEvent and InternalExternalEvent properties
 * return anything but null.
 */
using System; 
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
   using ResultsDescriptorsChanged = EventHandler<ResultsDescriptorsChangedEventArgs>;

   /// <summary>
   /// The class used to access from an add-in
   /// </summary>
   public class RemoteResultsAccess : ResultsAccess
   {
      /// <summary>
      /// Constructor of the class
      /// </summary>
      private RemoteResultsAccess(Document doc)
         : base(doc)
      {
      }

      #region internal operations
      /// <summary>
      /// Merges the given descriptors into the document's registry entry by package GUID and raises
      /// a Changed event listing all of them. A descriptor already present (by Equals) is left
      /// alone; otherwise any entry with the same PackageGuid is dropped and the new one appended,
      /// e.g. [A(g1), B(g2)] with incoming A2(g1) becomes [B, A2]. The event's Document is left
      /// unset here.
      /// </summary>
      internal static void DescriptorsChanged(Document document, ICollection<ResultsPackageDescriptor> resultsDescriptors)
      {
         ResultsDescriptorsChangedEventArgs eventArgs =
            new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Changed);
         eventArgs.Descriptors =
            new List<ResultsPackageDescriptor>(resultsDescriptors);

         string documentUniqueId = GetDocumentUniqueId(document);
         // For a document with no entry yet, only an empty entry is registered and the merge is
         // skipped; the event below still lists every incoming descriptor.
         if (!ResultsPackageDocumentsInformation.ContainsDocumentInformation(documentUniqueId))
         {
            ResultsPackageDocumentsInformation.Add(documentUniqueId, new ResultsPackageDocumentInformation());
         }
         else
         {
            ResultsPackageDocumentInformation info = ResultsPackageDocumentsInformation.GetDocumentInformation(documentUniqueId);
            foreach (ResultsPackageDescriptor descriptor in resultsDescriptors)
            {
               if (!info.Descriptors.Contains(descriptor))
               {
                  info.Descriptors.RemoveAll(idesc => idesc.PackageGuid == descriptor.PackageGuid);
                  info.Descriptors.Add(descriptor);
               }
            }
         }
         // Listeners get a null sender and must read everything from the event arguments.
         if (ResultsDescriptorsChanged != null)
         {
            ResultsDescriptorsChanged(null, eventArgs);
         }
      }

		/// <summary>
		/// Reports a provider becoming available or not: the action is Added for Available and
		/// Removed for any other status, and the event lists this provider's descriptors from both
		/// the visible and the filtered lists, matched by provider GUID.
		/// </summary>
		internal static void ProviderStatusChanged(Document document, IResultsProvider provider, ProviderStatus providerStatus)
		{
			// A document with no registry entry gets no event at all.
			ResultsPackageDocumentInformation info = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
			if (info != null)
			{
				ResultsDescriptorsChangedEventArgs eventArgs =
					new ResultsDescriptorsChangedEventArgs((providerStatus == ProviderStatus.Available) ? ResultsDescriptorsChangedAction.Added : ResultsDescriptorsChangedAction.Removed);
				eventArgs.Document = document;
				//Here we assume that add command will do even if some packages are already existing
				eventArgs.Descriptors = new List<ResultsPackageDescriptor>(info.Descriptors);
				eventArgs.Descriptors.AddRange(info.FilteredDescriptors);

				// Keeps only this provider's descriptors, so packages of other providers are not
				// reported.
				eventArgs.Descriptors.RemoveAll(d => d.Provider.GUID != provider.GUID);
				// The event copies were taken first, so listeners still see the descriptors
				// dropped here; a status that is neither Inaccessible nor Available changes no
				// list but is still reported as Removed.
				if (providerStatus == ProviderStatus.Inaccessible)
				{
					info.FilteredDescriptors.RemoveAll(d => d.Provider.GUID == provider.GUID);
					info.Descriptors.RemoveAll(d => d.Provider.GUID == provider.GUID);
				}

				if (ResultsDescriptorsChanged != null)
				{
					ResultsDescriptorsChanged(null, eventArgs);
				}
				// The provider's GUID leaves AskedProviders before AskProviders runs, so it is no
				// longer recorded as asked for this document.
				if (providerStatus == ProviderStatus.Available)
				{
               info.AskedProviders.Remove(provider.GUID);
               AskProviders(document);
				}
			}
		}

      /// <summary>
      /// Removes the given descriptors from both the visible and the filtered lists by PackageGuid
      /// and reports them as Removed. The event lists the descriptors as passed, whether or not a
      /// stored match existed; with no registry entry nothing is removed and no event is raised.
      /// </summary>
      internal static void RemoveDescriptors(Document document, ICollection<ResultsPackageDescriptor> resultsDescriptors)
      {
         ResultsPackageDocumentInformation info = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
         if (info != null)
         {
            ResultsDescriptorsChangedEventArgs eventArgs =
               new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Removed);
            eventArgs.Document = document;
            eventArgs.Descriptors =
               new List<ResultsPackageDescriptor>(resultsDescriptors);
            foreach (ResultsPackageDescriptor descriptor in resultsDescriptors)
            {
               info.Descriptors.RemoveAll(idesc => idesc.PackageGuid == descriptor.PackageGuid);
               info.FilteredDescriptors.RemoveAll(idesc => idesc.PackageGuid == descriptor.PackageGuid);
            }
            if (ResultsDescriptorsChanged != null)
            {
               ResultsDescriptorsChanged(null, eventArgs);
            }
         }
      }

      internal static void RemoveDescriptors(Document document)
      {
         RemoveDescriptors(GetDocumentUniqueId(document));
      }

      /// <summary>
      /// Clears every visible descriptor of the document and reports them as Removed;
      /// FilteredDescriptors and the registry entry itself are kept, and the event's Document stays
      /// unset.
      /// </summary>
      internal static void RemoveDescriptors(string documentUniqueId)
      {
         ResultsPackageDocumentInformation info = ResultsPackageDocumentsInformation.GetDocumentInformation(documentUniqueId);
         if (info != null)
         {
            ResultsDescriptorsChangedEventArgs eventArgs =
               new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Removed);
            // The copy is taken before Clear so the event still holds the cleared descriptors.
            eventArgs.Descriptors =
               new List<ResultsPackageDescriptor>(info.Descriptors);
            info.Descriptors.Clear();
            //The document was removed, so just avoid the exception
            try
            {
               if (ResultsDescriptorsChanged != null)
               {
                  ResultsDescriptorsChanged(null, eventArgs);
               }
            }
            catch
            {

            }
         }
      }

      /// <summary>
      /// Adds newly found descriptors and reports them as Added, then reports the rest of the full
      /// list as Changed. A descriptor is stored only when no stored one has its PackageGuid, so
      /// the stored copy wins, unlike DescriptorsChanged which replaces it. Example: all {A, B, C},
      /// new {A}: an Added event lists A, then a Changed event lists B and C.
      /// </summary>
      internal static void AddDescriptors(Document document, ICollection<ResultsPackageDescriptor> resultsDescriptors, ICollection<ResultsPackageDescriptor> resultsDescriptorsAll)
      {
		  // A null list returns before any event, so resultsDescriptorsAll goes unreported too.
		  if (resultsDescriptors == null)
			  return;

         ResultsDescriptorsChangedEventArgs eventArgs =
            new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Added);
         eventArgs.Document = document;
         // The Added event lists every passed descriptor, including ones skipped below as
         // duplicates.
         eventArgs.Descriptors =
            new List<ResultsPackageDescriptor>(resultsDescriptors);
         // Lookup, creation and appending happen under the shared ResultsAccess lock; the events
         // are raised only after it is released.
         lock (ResultsAccess.locker)
         {
            string documentUniqueId = GetDocumentUniqueId(document);

            ResultsPackageDocumentInformation info = ResultsAccess.ResultsPackageDocumentsInformation.GetDocumentInformation(documentUniqueId);
            if (info == null)
            {
               info = new ResultsPackageDocumentInformation();
               ResultsPackageDocumentsInformation.Add(documentUniqueId, info);
            }
            foreach (ResultsPackageDescriptor descriptor in resultsDescriptors)
            {
               if (info.Descriptors.Find(rd => rd.PackageGuid == descriptor.PackageGuid) == null)
               {
                  info.Descriptors.Add(descriptor);
               }
            }
         }
         if (ResultsDescriptorsChanged != null)
         {
            ResultsDescriptorsChanged(null, eventArgs);
         }
		 if (resultsDescriptorsAll != null)
		 {
			 ResultsDescriptorsChangedEventArgs eventArgs1 =
			   new ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction.Changed);
			 eventArgs1.Document = document;
			 eventArgs1.Descriptors =
				 new List<ResultsPackageDescriptor>(resultsDescriptorsAll);
			 // Contains on the passed collection compares by Equals, not by PackageGuid, when
			 // deciding what counts as new.
			 eventArgs1.Descriptors.RemoveAll(desc => resultsDescriptors.Contains(desc));
			 if (ResultsDescriptorsChanged != null)
			 {
				 ResultsDescriptorsChanged(null, eventArgs1);
			 }
		 }
      }
      #endregion

      #region Public routines

      /// <summary>
      /// This event allowens host applications to track updates of
      /// the results descriptors list
      /// </summary>
      public static event ResultsDescriptorsChanged ResultsDescriptorsChanged;

      #endregion
      #region Static Routines
      /// <summary>
      /// The constructor is private, so this factory is how callers get an instance for a document.
      /// </summary>
      public static RemoteResultsAccess CreateRemoteResultsAccess(Document doc)
      {
         RemoteResultsAccess sa = new RemoteResultsAccess(doc);
         return sa;
      }

      /// <summary>
      /// Scans the registry entries and removes the first visible descriptor with this name from
      /// the first document that has one, then stops. FilteredDescriptors are not searched, no lock
      /// is taken and no event is raised; false means no document had a match.
      /// </summary>
      public static bool RemoveDescriptor(string packageName)
      {
         foreach (string docGuid in ResultsAccess.documentsInformation.Keys)
         {
            int index = ResultsAccess.documentsInformation[docGuid].Descriptors.FindIndex(d => d.PackageName == packageName);
            if (index > -1)
            {
               ResultsAccess.documentsInformation[docGuid].Descriptors.RemoveAt(index);
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Same search as the name overload, matching on PackageGuid instead.
      /// </summary>
      public static bool RemoveDescriptor(Guid packageGuid)
      {
         foreach (string docGuid in ResultsAccess.documentsInformation.Keys)
         {
            int index = ResultsAccess.documentsInformation[docGuid].Descriptors.FindIndex(d => d.PackageGuid == packageGuid);
            if (index > -1)
            {
               ResultsAccess.documentsInformation[docGuid].Descriptors.RemoveAt(index);
               return true;
            }
         }
         return false;
      }
      // Object that is used to lock converting items in multy threaded processes
      static object cnvLocker = new object();
      #endregion

      #region Public Operations

      /// <summary>
      /// Makes a provider's package local: a queryable package not yet loaded is loaded
      /// synchronously first, then converted in a transaction run through
      /// ResultsProviderService.RunInternalAction. Everything runs under cnvLocker, so conversions
      /// are serialized; if CreateResultsPackage returns null or the package is already in
      /// packages, nothing happens. Load and conversion failures are rethrown to the caller.
      /// </summary>
      public void ConvertToLocalPackage(ResultsPackageDescriptor descriptor)
      {
         //If descriptor is currently loading, there is most probably one operation 
         //converting the results package and we prefer doing nothing
         if (descriptor.State == ResultsPackageState.Loading)
         {
            return;
         }
         //Call load and conversion routines
         lock (cnvLocker)
         {
            ResultsPackage package = CreateResultsPackage(descriptor);

            if (package != null && !this.packages.Contains(package))
            {
               Exception exc = null;
               bool loadStarted = false;
               // Only queryable providers are loaded here; LoadStarted is raised and the state set
               // to Loading, so a concurrent call returns early at the check above while this load
               // is under way.
               if (descriptor.Type == ResultsPackageProviderType.Queryable && descriptor.State != ResultsPackageState.Loaded)
               {
                  loadStarted = true;
                  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.LoadStarted, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
                  descriptor.State = ResultsPackageState.Loading;
                  try
                  {
                     package.ProviderDescriptor.Provider.Load(new List<ResultsPackage> { package }, Document, ControlType.Sync);
                     package.FilterRemovedElements();
                     package.CalculateResultsUnits();
                     // The state becomes Loaded only after loading, filtering removed elements and
                     // computing units all succeed; an exception from any of them is kept in exc.
                     descriptor.State = ResultsPackageState.Loaded;
                  }
                  catch (Exception e)
                  {
                     exc = e;

                  }
               }
               if (exc == null)
               {
	               // Conversion runs through RunInternalAction. A failure inside the transaction rolls
	               // it back and drops the package; it reaches the caller if the action has already run.
	               ResultsProviderService.RunInternalAction(() => { 
		                                                                  Transaction trans = null;
		                                                                  try
		                                                                  {
			                                                                  // First, make a new transaction
			                                                                  trans = new Transaction(Document);
			                                                                  trans.SetName("ResultsAccessRevitConvertToLocalPackage");
			                                                                  trans.Start();
			                                                                  // we need packages collection for successful executing of ConvertToLocalPackage
			                                                                  packages.Add(package);
			                                                                  package.ConvertToLocalPackage();
			                                                                  // The descriptor change is reported only after
			                                                                  // commit, so listeners are not told of a conversion
			                                                                  // that was rolled back.
			                                                                  trans.Commit();
			                                                                  // Raise DescriptorsChanged eveng to notify user about successful operation
			                                                                  DescriptorsChanged(this.Document, new List<ResultsPackageDescriptor> { descriptor });
			                                                                  if (loadStarted)
			                                                                  {
				                                                                  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.LoadDone, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
			                                                                  }
		                                                                  }
		                                                                  catch (Exception e)
		                                                                  {
			                                                                  if (trans != null && trans.GetStatus() == TransactionStatus.Started)
			                                                                  {
				                                                                  trans.RollBack();
			                                                                  }
			                                                                  // A package added before the commit is taken back
			                                                                  // out of packages; after a commit it stays even if
			                                                                  // the later notification throws.
			                                                                  if (trans == null || trans.GetStatus() != TransactionStatus.Committed)
			                                                                  {
				                                                                  packages.Remove(package);
			                                                                  }
			                                                                  if (loadStarted)
			                                                                  {
				                                                                  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.LoadDone, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
				                                                                  // Resetting to New rather than leaving Loading keeps
				                                                                  // later calls from returning early on this
				                                                                  // descriptor.
				                                                                  descriptor.State = ResultsPackageState.New;
			                                                                  }
			                                                                  exc = e;
		                                                                  }
	                                                                  });
	               if (exc != null)
	               {
	                  throw exc;
	               }
               }
               else
               {
                  // Reached only when the synchronous load failed, so the descriptor goes back to
                  // New and the load exception is rethrown.
                  if (loadStarted)
                  {
                     ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.LoadDone, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
                  }
                  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.LoadDone, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));
                  descriptor.State = ResultsPackageState.New;
                  throw exc;
               }
            }
         }
      }

      /// <summary>
      /// A descriptor that already has a package gets a builder in modeUpdateIfExists, otherwise in
      /// modeCreate.
      /// </summary>
      public Storage.ResultsPackageBuilder CreateResultsPackageBuilder(ResultsPackageDescriptor descriptor)
      {
         return CreateResultsPackageBuilder(descriptor, descriptor.ResultsPackage != null ?
            CreationMode.modeUpdateIfExists : CreationMode.modeCreate);
      }

      public Storage.ResultsPackageBuilder CreateResultsPackageBuilder(ResultsPackage package)
      {
         // A package tied to a provider descriptor goes through the descriptor overload; one
         // without is opened in modeUpdate.
         if (package.ProviderDescriptor != null)
         {
            return CreateResultsPackageBuilder(package.ProviderDescriptor);
         }
         else
         {
            return new Storage.ResultsPackageBuilder(package, CreationMode.modeUpdate);
         }
      }


      /// <summary>
      /// Retrieves the last descriptor with the given package name
      /// </summary>
      /// <returns>Package descriptor</returns>
      public ResultsPackageDescriptor GetResultsPackageDescriptor(string name)
      {
         // FindLast returns null when no descriptor has the name.
         return GetDescriptorsList(doc, true, false).FindLast(a => a.PackageName == name);
      }

      /// <summary>
      /// Retrieves the last descriptor with the given package guid
      /// </summary>
      /// <returns>Package descriptor</returns>
      public ResultsPackageDescriptor GetResultsPackageDescriptor(Guid value)
      {
         return GetDescriptorsList(doc, true, false).FindLast(a => a.PackageGuid == value);
      }

      /// <summary>
      /// Runs the action on every registered provider in turn and collects the return values in
      /// provider order, nulls included. Each call is bracketed by PreProviderAction and
      /// PostProviderAction events; the post event fires even when the call threw, then the
      /// exception is rethrown, so remaining providers are skipped and partial results are lost.
      /// </summary>
      public List<Object> InvokeProviderAction(ProviderAction action, Object actionObject = null)
      {
         List<Object> returnObjects = new List<Object>();
         /*Step 1 Trivial call a pre-action event handler*/
         IEnumerable<IResultsProvider> providers = ResultsProvidersManager.Providers;
         foreach (var provider in providers)
         {
            Exception exc = null;
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PreProviderAction,
               action, new List<IResultsProvider>() { provider }));
            try
            {
               returnObjects.Add(provider.Action(action, actionObject));
            }
            catch (Exception e)
            {
               exc = e;
            }
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PostProviderAction, 
               action,new List<IResultsProvider>() { provider }));
            if (exc != null)
               throw exc;
         }
         return returnObjects;
      }

      /// <summary>
      /// Single-provider form of the loop above: the post event always follows the call, and a
      /// failure is rethrown only after it.
      /// </summary>
      public Object InvokeProviderAction(IResultsProvider provider, ProviderAction action, Object actionObject = null)
      {         
         Object returnObject = null;
         Exception exc = null;
         ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PreProviderAction,
                action, new List<IResultsProvider>() { provider }));
          try
          {
             returnObject = provider.Action(action, actionObject);
          }
          catch (Exception e)
          {
             exc = e;
          }
         ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PostProviderAction,
                action, new List<IResultsProvider>() { provider }));
         if (exc != null)
           throw exc;
         return returnObject;
      }
      #endregion

      #region external command support
	  /// <summary>
	  /// Enables and disables the external command mode
	  /// </summary>
	  public static bool ExternalCommandMode { get; set; }

	  /// <summary>
	  /// Executes all waiting operations
	  /// </summary>
	  public static void DoExternalCommandEvents()
	  {
		  ResultsProviderService.ExectuteAllEvents();
	  }
	  #endregion // external command support


	  #region External Event Loop

	  /// <summary>
	  /// Each handler is paired with the Revit ExternalEvent created from it; both pairs stay null
	  /// until InitializeExternalEvent runs.
	  /// </summary>
	  private static ProviderExternalEventHandler externalEventHandler;
	  private static Autodesk.Revit.UI.ExternalEvent externalEvent;

	  private static InternalExternalEventHandler internalExternalEventHandler;
	  private static Autodesk.Revit.UI.ExternalEvent internalExternalEvent;

	  internal static Autodesk.Revit.UI.ExternalEvent ExternalEvent
	  {
		  get { return externalEvent; }
	  }

	  internal static Autodesk.Revit.UI.ExternalEvent InternalExternalEvent
	  {
		  get { return internalExternalEvent; }
	  }

	  /// <summary>
	  /// Creates both handler and event pairs; Revit's ExternalEvent.Create needs a valid API
	  /// context, and calling this again replaces the earlier events.
	  /// </summary>
	  internal static void InitializeExternalEvent()
	  {
		  externalEventHandler = new ProviderExternalEventHandler();
		  externalEvent = Autodesk.Revit.UI.ExternalEvent.Create(externalEventHandler);

		  internalExternalEventHandler = new InternalExternalEventHandler();
		  internalExternalEvent = Autodesk.Revit.UI.ExternalEvent.Create(internalExternalEventHandler);
	  }
	  #endregion  // External Event Loop

	  #region capi support
	  // Sepcific variant of OnProviderEvent designed to use from C API
	  // takes document from event arguments instead of using current document
	  internal static bool OnProviderEvent(ResultsChangedEventArgs arguments)
	  {
		  // Every action is tested by its own if, and any exception, from the dispatch or from a
		  // listener, is swallowed; the result is always true.
		  try
		  {
			  
			  // A closed or otherwise invalid document is skipped before any registry work.
			  if (!IsDocumentOpened(arguments.Document))
				  return true;
			  if (arguments.Action == ChangedAction.ProviderStatus)
			  {
				  // Passes the provider's current Status, read now rather than taken from the
				  // arguments.
				  ProviderStatusChanged(arguments.Document, arguments.Provider, arguments.Provider.Status);
			  }
		      if (arguments.Action == ChangedAction.Added)
			   {
				   try
				   {
					   ResultsAccess raccess = CreateResultsAccess(arguments.Document);

					   if (raccess.ResultsPackages != null)
					   {
						   // Existing packages are linked to the incoming descriptors first, then
						   // FilterDescriptors picks which are added; the full list goes along so
						   // the rest are reported as Changed.
						   ResultsAccess.AssignDescriptors(raccess.ResultsPackages, arguments.Descriptors);
						   AddDescriptors(arguments.Document,
							   FilterDescriptors(arguments.Document, arguments.Descriptors, raccess.ResultsPackages), arguments.Descriptors);
					   }
				   }
				   catch (Exception)
				   {
				   }
			   }
				if (arguments.Action == ChangedAction.Removed)
				{
					try
					{
					  ResultsAccess raccess = CreateResultsAccess(arguments.Document);

					  if (raccess.ResultsPackages != null)
					  {
						  foreach (ResultsPackage package in raccess.ResultsPackages)
						  {
							 // A package keeps its descriptor reference unless its GUID matches
							 // the PackageGuid of a removed descriptor.
							 if (package.ProviderDescriptorReference != null)
							 {
								// check, if the package's provider descriptor was removed
								ResultsPackageDescriptor removedDesc = arguments.Descriptors.FirstOrDefault(desc => { return package.GUID == desc.PackageGuid; });
								if (removedDesc != null)
								{																 
								   // we suppose that all links are restored before when checked in GemEntity methods
								   package.ProviderDescriptorReference = null;
								}
							 }
						  }
					   // Registry removal happens only when the document's package collection is
					   // not null.
					   RemoveDescriptors(arguments.Document, arguments.Descriptors);
					}
				   }
				   catch (Exception)
				   {
				   }      
				}
			   if (arguments.Action == ChangedAction.Changed)
			   {
				   DescriptorsChanged(arguments.Document, arguments.Descriptors);
			   }
			  // An asynchronous update is merged like a Changed action and then announced to
			  // provider-event listeners; the provider list is null when the arguments carry no
			  // provider.
			  if (arguments.Action == ChangedAction.AsyncUpdateDone)
			  {
				  DescriptorsChanged(arguments.Document, arguments.Descriptors);
				  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.UpdateDone, ControlType.Async, arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null));
			  }
			  // Same merge as Added, followed by a DescriptorsChanged provider event even when the
			  // merge threw.
			  if (arguments.Action == ChangedAction.AsyncGetDone)
			  {
				  try
				  {
					  ResultsAccess raccess = CreateResultsAccess(arguments.Document);

					  if (raccess.ResultsPackages != null)
					  {
						  ResultsAccess.AssignDescriptors(raccess.ResultsPackages, arguments.Descriptors);
						  AddDescriptors(arguments.Document,
							  FilterDescriptors(arguments.Document, arguments.Descriptors, raccess.ResultsPackages), arguments.Descriptors);
					  }
				  }
				  catch (Exception)
				  {
				  }
				  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.DescriptorsChanged, ControlType.Async, arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null));
			  }
			  // Load and query completions only forward a provider event; the registry is
			  // untouched.
			  if (arguments.Action == ChangedAction.AsyncLoadDone)
			  {
				  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.LoadDone, ControlType.Async, arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null));
			  }
			  if (arguments.Action == ChangedAction.AsyncQueryDone)
			  {
				  ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.QueryDone, ControlType.Async, arguments.Provider != null ? new List<IResultsProvider>() { arguments.Provider } : null));
			  }
		  }
		  catch(Exception)
		  {
		  }
		  return true;
	  }

	  private static bool IsDocumentOpened(Document document)
	  {
		  // IsValidObject is false once the Revit document has been closed or otherwise
		  // invalidated.
		  return document.IsValidObject;
	  }
	  #endregion
   }
}

/*
 * Connects the Advance Steel extension to cloud collaboration. On load, unless
 * Globals.CollaborationFunctionalityDisabled is set, it initializes CloudCollaboration with a
 * Proxy, subscribes to Desktop Connector and AutoCAD document events, loads the prompts and
 * installs CloudFileFunctionalities. Opening a drawing that Utils.AreFilesInDCWorkspace accepts
 * syncs its related files and locks its model database files. Destroying a document unlocks those
 * files and removes the model from SyncManager. While Globals.IsPublishCommandRunning is true, the
 * pre-open sync, the cloud-open registration and the close-time unlock are skipped.
 */
namespace ASBim360InteractionPlugin
{
	using System;
	using System.IO;
	using System.Xml.Serialization;
	using System.Collections.Generic;

	using Autodesk.AdvanceSteel.CADAccess;
	using System.Windows.Forms;
	using System.Reflection;
	using Autodesk.AutoCAD.ApplicationServices;
	using Autodesk.AutoCAD.Runtime;
	using Autodesk.AdvanceSteel.InteropServices;
	using Autodesk.AdvanceSteel.Runtime;
	using AutocadAccess = Autodesk.AutoCAD.ApplicationServices;
	using Autodesk.AutoCAD.DatabaseServices;

	using CollaborationInterop;
	using CollaborationUtils;

	public sealed class Plugin : Autodesk.AdvanceSteel.Runtime.IExtensionApplication
	{
		#region IExtensionApplication

		/// <summary>
		/// The AssemblyLoad handler is attached before CloudCollaboration.Initialize, so every
		/// assembly loaded from then on triggers it. The main window handle is stored only after
		/// the prompts are loaded.
		/// </summary>
		void Autodesk.AdvanceSteel.Runtime.IExtensionApplication.Initialize()
		{
			if (Globals.CollaborationFunctionalityDisabled) return;

			AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

			CloudCollaboration.Initialize(new Proxy());

			EventNotifier.Instance.DesktopConnectorError += ASCollaboration_DesktopConnectorError;
			EventNotifier.Instance.FileLockStateChanged += ASCollaboration_FileLockStateChanged;
			EventNotifier.Instance.CloudFileOpen += ASCollaboration_CloudFileOpen;
			AutocadAccess.Application.DocumentManager.DocumentDestroyed += new DocumentDestroyedEventHandler(ASDocumentManager_DocumentDestroyed);
			AutocadAccess.Application.DocumentManager.DocumentCreateStarted += new DocumentCollectionEventHandler(ASCollaboration_DocumentCreateStarted);
			Globals.InitializePrompts();
			Globals.CollaborationDialogHandle = AutocadAccess.Application.MainWindow.Handle;

			AstFilesFunctionalities.setImpl(new CloudFileFunctionalities());
		}

		/// <summary>
		/// Runs on every assembly load in the domain and loads Autodesk.DesktopConnector.API.dll
		/// from the folder that holds this plugin's assembly.
		/// </summary>
		private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
		{
			if (Globals.CollaborationFunctionalityDisabled) return;

			Assembly.LoadFrom(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\Autodesk.DesktopConnector.API.dll");
		}

		void Autodesk.AdvanceSteel.Runtime.IExtensionApplication.Terminate()
		{
			if (Globals.CollaborationFunctionalityDisabled) return;
		}

		private void ASCollaboration_DesktopConnectorError(DesktopConnectorErrorArgs e)
		{
			SharedUI.ShowDesktopConnectorErrorDialog(e.Availablility);
		}

		/// <summary>
		/// A lock held by this session needs no dialog. Any state not listed here is ignored
		/// silently.
		/// </summary>
		private void ASCollaboration_FileLockStateChanged(FileLockStateEventArgs e)
		{
			switch (e.State)
			{
				case FileLockState.kLockByThis:
					break;
				case FileLockState.kLockByOther:
					SharedUI.ShowDialogLockByOthers(e.FilePath, e.LockOwner, e.LockTime);
					break;
				case FileLockState.kLockCheckFailed:
					SharedUI.ShowDialogLockError(e.FilePath);
					break;
			}
		}
		#endregion

		#region "Collaboration Document Management"

		/// <summary>
		/// Attaches the open handler to each document created after Initialize, so every later
		/// drawing open passes through ASCollaboration_BeginDwgOpen.
		/// </summary>
		private void ASCollaboration_DocumentCreateStarted(object sender, DocumentCollectionEventArgs e)
		{
			if (e == null || e.Document == null) return;

			e.Document.BeginDwgOpen += ASCollaboration_BeginDwgOpen;
		}

		/// <summary>
		/// Does nothing when there is no file name or the file is outside the workspace. Otherwise
		/// it syncs related files unless a publish is running, then always tries to lock the model
		/// database files. If the lock fails, the open still continues after the warning box.
		/// </summary>
		private void ASCollaboration_BeginDwgOpen(object sender, DrawingOpenEventArgs e)
		{
			if (e == null || e.FileName == string.Empty || Utils.AreFilesInDCWorkspace(new List<string> { e.FileName }) == false) return;

			if (Globals.IsPublishCommandRunning == false)
			{
				Utils.SyncASRelatedFilesBeforeOpen(e.FileName);
			}

			var result = Utils.SyncAndSetLockState(Utils.GetModelDatabaseFilesPaths(e.FileName), eLockState.kLock);

			if (result == eActionResult.kFail)
			{
				MessageBox.Show(Globals.ErrorDatabaseLock, Globals.WarningText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Registers the opened cloud model with SyncManager, except while a publish is running.
		/// </summary>
		private void ASCollaboration_CloudFileOpen(object sender, CloudFileEventArgs e)
		{
			if (e == null || e.FilePath == string.Empty) return;

			if (Globals.IsPublishCommandRunning == false)
			{
				SyncManager.AddModelToManager(e.FilePath);
			}
		}

		/// <summary>
		/// Acts only when sender's type is exactly DocumentCollection, not a subclass. The model is
		/// removed from SyncManager even when unlocking its database files fails.
		/// </summary>
		private void ASDocumentManager_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
		{
			// Uses the file name of the destroyed document, not the collection's current document.
			if (sender != null && Globals.IsPublishCommandRunning == false && sender.GetType().Equals(typeof(DocumentCollection)))
			{
				DocumentCollection docCol = (DocumentCollection)sender;

				if (!string.IsNullOrEmpty(e.FileName))
				{
					var result = Utils.SyncAndSetLockState(Utils.GetModelDatabaseFilesPaths(e.FileName), eLockState.kUnlock);

					if(result == eActionResult.kFail)
					{
						MessageBox.Show(Globals.CannotUnlockDatabasePrompt, Globals.WarningText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}					
					SyncManager.RemoveModelFromManager(e.FileName);
				}
			}
		}
		#endregion
	}

	public class ModelLockInfo
	{
		public string owner;
		public DateTime time;
	}

	/// <summary>
	/// Passed to CloudCollaboration.Initialize. It ignores waypoints, returns null error info, and
	/// returns a new empty reference list on each call.
	/// </summary>
	public class Proxy : IProxy
	{
		public override void WayPointReached(CollaborationUtils.AdpWaypoint wp)
		{
		}

		public override ErrorInfo GetErrorInfo(ReturnCode errorCode)
		{
			return null;
		}

		public override List<string> GetReferenceFiles(Autodesk.AutoCAD.DatabaseServices.Database db)
		{
			List<string> modelReferences = new List<string>();
			return modelReferences;
		}
	}
}

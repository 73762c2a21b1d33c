/*
 * Holds the plugin's shared helpers and process-wide state. An exception handler turns errors into
 * a titled WPF message box. The static Globals class keeps prompt strings, flags and publish state
 * that the other plugin classes read and set. Globals.InitializePrompts fills the prompts from the
 * Advance Steel GUI prompt table, and until it runs every prompt property is null.
 * ConvertFolderAccessToString and the save/discard dialog both depend on those prompts.
 */
namespace ASBim360InteractionPlugin
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;

	using Autodesk.AdvanceSteel.CADAccess;
	using Autodesk.DesktopConnector.API;
	using Autodesk.DesktopConnector.API.DCAdp;

	using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

	public static class ExceptionsHandler
	{
		/// <summary>
		/// Picks the message and title from the exception type and shows them. A
		/// DesktopConnectorNotRunningException keeps its own message under the title "DC
		/// Exception". Any other ApiException gets strCustomErrMsg if one is given, else the
		/// generic DC text. Any exception that is not an ApiException gets the generic publishing
		/// text, so its own message is never shown.
		/// </summary>
		public static void HandleException(Exception exception, string strCustomErrMsg = null)
		{
			string strErrMessage = exception.Message;

			// This fallback only survives for the Desktop Connector exception types listed below,
			// because every other branch replaces strErrMessage anyway.
			if (String.IsNullOrEmpty(strErrMessage))
			{
				strErrMessage = "An error has occurred while publishing current project.";
			}

			string strTitle = "Exception";
			if (exception is ApiException)
			{
				strTitle = "DC Exception";

				// These availability and expected-error types keep their own message, because it
				// already describes the Desktop Connector state to the user.
				if (!((exception is DesktopConnectorApiRequiresUpdateException) || 
					(exception is DesktopConnectorNotInstalledException) ||
					(exception is DesktopConnectorNotRunningException) ||
					(exception is DesktopConnectorApiRequiresUpdateException) ||
					(exception is ApiExpectedException)))
				{
					if (strCustomErrMsg != null) 
					{
						strErrMessage = strCustomErrMsg;
					}
					else
					{
						strErrMessage = "A DC error has occurred while publishing current project.";
					}
				}
			}
			else
			{
				strErrMessage = "An error has occurred while publishing current project.";
			}

			MessageBox.Show(strErrMessage, strTitle);
		}
	}

	public static class Globals
	{
		/// <summary>
		/// Reads every prompt by its numeric id from AstCrtlDb. Plugin.Initialize calls this once
		/// the collaboration events are hooked. Calling it again reloads every value.
		/// </summary>
		public static void InitializePrompts()
		{
			CollabForASPrompt = AstCrtlDb.Instance.readGUI_PRP(26000);
			ProjAlreadyPublishedPrompt = AstCrtlDb.Instance.readGUI_PRP(26001);
			ProjWithNameExistsPrompt = AstCrtlDb.Instance.readGUI_PRP(26002);
			PleaseSaveDwgPrompt = AstCrtlDb.Instance.readGUI_PRP(26003);
			NoBimAccountsPrompt = AstCrtlDb.Instance.readGUI_PRP(26004);
			ChooseBimFolderPrompt = AstCrtlDb.Instance.readGUI_PRP(26006);
			UploadProjPrompt = AstCrtlDb.Instance.readGUI_PRP(26007);
			CannotAccessFolderPrompt = AstCrtlDb.Instance.readGUI_PRP(26008);
			ChooseBimAccountPrompt = AstCrtlDb.Instance.readGUI_PRP(26009);
			ChooseBimProjectPrompt = AstCrtlDb.Instance.readGUI_PRP(26010);

			ChangesDetectedPrompt =  AstCrtlDb.Instance.readGUI_PRP(26012);
			SaveChangesPrompt =		 AstCrtlDb.Instance.readGUI_PRP(26013);
			DiscardChangesPrompt =	 AstCrtlDb.Instance.readGUI_PRP(26014);
			CancelChangesPrompt =	 AstCrtlDb.Instance.readGUI_PRP(26015);
			CannotUnlockDatabasePrompt = AstCrtlDb.Instance.readGUI_PRP(26021);
			NotEntitled = AstCrtlDb.Instance.readGUI_PRP(26017);
			CheckEntitledConnFailure = AstCrtlDb.Instance.readGUI_PRP(26018);
			ErrorWhileSync = AstCrtlDb.Instance.readGUI_PRP(26019);
			ErrorDatabaseLock = AstCrtlDb.Instance.readGUI_PRP(26020);
			WarningText = AstCrtlDb.Instance.readGUI_PRP(28074);
		}

		public static string ChangesDetectedPrompt { get; private set; }
		public static string SaveChangesPrompt { get; private set; }
		public static string DiscardChangesPrompt { get; private set; }
		public static string CancelChangesPrompt { get; private set; }

		public static string CollabForASPrompt { get; private set; }
		public static string ProjAlreadyPublishedPrompt { get; private set; }
		public static string ProjWithNameExistsPrompt { get; private set; }
		public static string PleaseSaveDwgPrompt { get; private set; }
		public static string NoBimAccountsPrompt { get; private set; }

		public static string CannotAccessFolderPrompt { get; private set; }
		public static string ChooseBimFolderPrompt { get; private set; }
		public static string ChooseBimAccountPrompt { get; private set; }
		public static string ChooseBimProjectPrompt { get; private set; }
		public static string UploadProjPrompt { get; private set; }  

		public static string ErrorWhileSync { get; private set; }  
		public static string ErrorDatabaseLock { get; private set; }
		public static string WarningText { get; private set; }
		/// <summary>
		/// AcceptedFilesForUpload returns this same list instance, not a copy, so a caller that
		/// edits it changes the list for the whole process.
		/// </summary>
		private static List<string> _strAcceptedFilesForUpload = new List<string>(new string[] { ".dwl", ".dwl2", ".bak", ".ade", ".adp", ".app", ".asp", ".bas", ".bat", ".cer", ".chm", ".class", ".cmd", ".com", ".command", ".cpl", ".crt", ".csh", ".exe", ".fxp", ".hex", ".hlp", ".hqx", ".hta", ".htm", ".html", ".inf", ".ini", ".ins", ".isp", ".its", ".jar", ".job", ".js", ".jse", ".ksh", ".lnk", ".lzh", ".mad", ".maf", ".mag", ".mam", ".maq", ".mar", ".mas", ".mau", ".mav", ".maw", ".mda", ".mde", ".mdt", ".mdw", ".mdz", ".msc", ".msi", ".msp", ".mst", ".ocx", ".ops", ".pcd", ".pkg", ".pif", ".prf", ".prg", ".ps1", ".pst", ".reg", ".scf", ".scr", ".sct", ".sea", ".sh", ".shb", ".shs", ".svg", ".tmp", ".url", ".vb", ".vbe", ".vbs", ".vsmacros", ".vss", ".vst", ".vsw", ".webloc", ".ws", ".wsc", ".wsf", ".wsh", ".zlo", ".zoo" });
		/// <summary>
		/// AcceptedFilesForDownload exposes this list by reference in the same way.
		/// </summary>
		private static List<string> _strAcceptedFilesForDownload = new List<string>(new string[] { ".dwg", ".upd", ".db", ".dxf", ".rdf", ".dat", ".xml" });

		public static List<string> AcceptedFilesForUpload { get { return _strAcceptedFilesForUpload; } }
		public static List<string> AcceptedFilesForDownload { get { return _strAcceptedFilesForDownload; } }
		public static bool UseChacheForBim360Items { get; set; } = true;

		/// <summary>
		/// This is a public mutable field that is true by default. Plugin checks it first in
		/// Initialize, the AssemblyLoad handler and Terminate, so while it is true no events are
		/// hooked and no prompts are loaded.
		/// </summary>
		public static bool CollaborationFunctionalityDisabled = true;

		public static string BIMDocsConnectorDataSourceType { get; } = "Autodesk.DataSourceType.BIMDocs";

		/// <summary>
		/// Maps kNoAccess and kProjectAlreadyExists to their prompts. Every other value returns a
		/// single space rather than an empty string. Before InitializePrompts has run, the two
		/// mapped cases return null.
		/// </summary>
		public static string ConvertFolderAccessToString(eFolderAccess folderAccess)
		{
			string strFolderAccess = " ";
			if (folderAccess == eFolderAccess.kNoAccess)
			{
				strFolderAccess = CannotAccessFolderPrompt;
			}
			else if (folderAccess == eFolderAccess.kProjectAlreadyExists)
			{
				strFolderAccess = ProjWithNameExistsPrompt;
			}
			return strFolderAccess;
		}

		/// <summary>
		/// Initialize sets this to the AutoCAD main window handle. It stays IntPtr.Zero while
		/// collaboration is disabled.
		/// </summary>
		public static IntPtr CollaborationDialogHandle { get; set; } = IntPtr.Zero;

		/// <summary>
		/// While this is true, Plugin skips the pre-open sync, the SyncManager registration on
		/// cloud open, and the unlock and removal when a document closes.
		/// </summary>
		public static bool IsPublishCommandRunning { get; set; } = false;

		public static bool PublishAfterDocClose { get; set; } = false;

		public static Bim360Container ItemToPublish { get; set; } = null;

		public static string ModelPath { get; set; } = "";

		public static string CannotUnlockDatabasePrompt { get; private set; }
		public static string NotEntitled { get; private set; }
		public static string CheckEntitledConnFailure { get; private set; }

		/// <summary>
		/// Looks up the enum field named by value.ToString() and returns the Description of its
		/// first DescriptionAttribute, or an empty string if it has none. The value must name a
		/// single declared member; otherwise GetField returns null and the call throws.
		/// </summary>
		public static string GetEnumDescription(Enum value)
		{
			DescriptionAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
			if (attributes != null && attributes.Any())
			{
				return attributes.First().Description;
			}
			return string.Empty;
		}
	}
}

/*
 * Implements the PublishProject command. It checks login and entitlement, records an analytics
 * waypoint, refuses untitled or already published drawings, and offers to save pending changes. It
 * then turns on cached child listings and opens the account and folder dialog, whose upload button
 * does the actual publish. Globals.IsPublishCommandRunning is set to true before these steps and
 * set back to false at the end of the method.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ASBim360InteractionPlugin
{
    public class Commands
    {
        [Autodesk.AdvanceSteel.Runtime.CommandMethod("ASBIM360", "PublishProject", "PublishProject", Autodesk.AdvanceSteel.Runtime.CommandFlags.Modal)]
        public void PublishProject()
        {
            if (Globals.CollaborationFunctionalityDisabled)
            {
                return;
            }

            try
            {
                Globals.IsPublishCommandRunning = true;
                
                // check that we are logged in
                if (!ConnectWebServices.IsLoggedIn()) ConnectWebServices.Login();

                // Entitlement is queried after the login attempt; only NotEntitled and
                // ConnectionFailure stop the command, and any other value continues.
                ServiceEntitlement entitlement = ConnectWebServices.GetServiceEntitlement();
                switch (entitlement)
                {
                    case ServiceEntitlement.NotEntitled:
                        System.Windows.Forms.MessageBox.Show(
                            Globals.NotEntitled,
                            Globals.CollabForASPrompt,
                            System.Windows.Forms.MessageBoxButtons.OK);
                        return;

                    case ServiceEntitlement.ConnectionFailure:
                        System.Windows.Forms.MessageBox.Show(
                            Globals.CheckEntitledConnFailure,
                            Globals.CollabForASPrompt,
                            System.Windows.Forms.MessageBoxButtons.OK);
                        return;
                }

                Autodesk.AdvanceSteel.Runtime.CommandMethodAttribute cmdAttr =
                    MethodBase.GetCurrentMethod().GetCustomAttributes(
                        typeof(Autodesk.AdvanceSteel.Runtime.CommandMethodAttribute), true).FirstOrDefault(
                        ) as Autodesk.AdvanceSteel.Runtime.CommandMethodAttribute;

                // The waypoint records the attribute's global name, which for this method is
                // "PublishProject".
                using (var wp = Autodesk.AdvanceSteel.Analytics.Waypoint.BuildWaypoint(
                    "ADSTPR.BIM360.Publish"))
                {
                    // cmdAttr is read from this method's own CommandMethod attribute.
                    wp.AddAttribute("ADSTPR.BIM360.Publish.CmdName", cmdAttr.GlobalName);
                }

                // check for untitled
                if(Convert.ToInt16(
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable(
                    "DWGTITLED")) == 0)
                {
                    // DWGTITLED is 0 when the drawing has never been saved under a file name.
                    System.Windows.Forms.MessageBox.Show(
                        Globals.PleaseSaveDwgPrompt,
                        Globals.CollabForASPrompt,
                        System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }

                // check that model's not already in a project
                if (Utils.AreFilesInDCWorkspace(new List<string>(new[]{ 
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Name })))
                {
                    // The active document's name is checked as a one-element list; a drawing
                    // already in the connector workspace gets a message and is not published
                    // again.
                    System.Windows.Forms.MessageBox.Show(
                        Globals.ProjAlreadyPublishedPrompt,
                        Globals.CollabForASPrompt,
                        System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }

                // DBMOD is nonzero when the drawing has unsaved changes; only then is the user
                // asked to save, discard or cancel.
                if(Convert.ToInt16(
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("DBMOD")) != 0)
                {
                    SaveDiscardCancelMessageBox saveDiscardCancelMessageBox = 
                        new SaveDiscardCancelMessageBox();
                    
                    saveDiscardCancelMessageBox.ShowDialog();
                    var action = saveDiscardCancelMessageBox.Result;

                    // Cancel stops the command, save-and-publish saves through the COM document
                    // first, and any other result continues without saving.
                    if (action == SaveDiscardCancelMessageBox.eAction.kCancel)
                    {
                        return;
                    }
                    else if (action == SaveDiscardCancelMessageBox.eAction.kSaveAndPublish)
                    {
                        // save first, dynamiclinker conflicts with CheckDocumentClosingActionPerform on 
                        // the axaml side due to AcDocManager_DocumentToBeDeactivated being called first
                        dynamic doc = Autodesk.AutoCAD.ApplicationServices.DocumentExtension.GetAcadDocument(
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument);
                        doc.Save();
                    }
                }
                
                // Turns on caching so each container lists its children once while the dialog is
                // browsed, instead of on every read of ChildItems.
                Globals.UseChacheForBim360Items = true;

                List<Bim360Container> accounts = Utils.GetAccounts();

                // With no accounts there is nothing to browse, so a message is shown in place of
                // the dialog.
                if (accounts.Count > 0)
                {
                    CollaborationProjectFolderDialog dlg = new CollaborationProjectFolderDialog(accounts);
                    dlg.ShowDialog();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(
                        Globals.NoBimAccountsPrompt, 
                        Globals.CollabForASPrompt, 
                        System.Windows.Forms.MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step, including the native login and the COM save, go to the
                // shared handler instead of leaving the command.
                ExceptionsHandler.HandleException(ex);
            }
            // Reached after the dialog closes or after a handled exception.
            Globals.IsPublishCommandRunning = false;
        }
    }
}

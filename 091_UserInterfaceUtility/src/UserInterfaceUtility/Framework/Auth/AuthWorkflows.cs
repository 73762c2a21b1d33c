/*
 * Makes sure a signed-in, unexpired web services session exists before a cloud workflow, prompting
 * login when needed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System.Windows.Interop;

namespace UserInterfaceUtility.Framework.Auth
{
    public class AuthWorkflows
    {
        public static bool HandleSSOForCloudWorkflow()
        {
            Autodesk.Revit.AdWebServicesBase webServicesBase = Autodesk.Revit.AdWebServicesBase.GetInstance();
            if (webServicesBase is null)
            {
                return false;
            }

            // An expired login is treated like being signed out, so either case shows the
            // interactive login.
            if (!webServicesBase.IsLoggedIn() || webServicesBase.IsLoginExpired())
            {
                Autodesk.Revit.AdWebServicesBaseUI webServicesBaseUI = Autodesk.Revit.AdWebServicesBaseUI.GetInstance();
                // A failed or cancelled login ends the workflow with false.
                if (!webServicesBaseUI.Login())
                    return false;
            }

            return true;
        }
    }
}

/*
 * Checks two add-in helpers. Data collected through a DataAnalytics subclass lands in the host
 * application's AdpData, tagged with the active add-in id and the given duration. The
 * cloud-workflow sign-in check passes only while a sign-in still has time left.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using UserInterfaceUtility.Framework.ADP;
using UserInterfaceUtility.Framework.Auth;
using Xunit;

/// <summary>Analytics an add-in sends through the host at start-up, and the sign-in check before a cloud workflow.</summary>
public class AnalyticsAndSignInTests
{
    public sealed class ViewerAnalytics : DataAnalytics<ViewerAnalytics>
    {
        protected override string ComponentName => "Viewer";
        protected override string ComponentType => "ViewerAssembly";
        /// <summary>
        /// Passes 5 as the duration, which the host stores as Duration on the recorded entry.
        /// </summary>
        public void Collect(IDictionary<string, string> data) => collectData(data, 5);
    }

    [Fact]
    public void CollectedDataReachesTheHostWithTheAddInsId()
    {
        var application = new Application();
        var startup = new UIControlledApplication(application);
        var addInId = new AddInId(Guid.NewGuid());
        startup.ControlledApplication.ActiveAddInId = addInId;
        // The add-in id is set on the controlled application before SetApplication, and the test
        // expects that id back as the sender.
        ViewerAnalytics.Instance.SetApplication(startup);

        ViewerAnalytics.Instance.Collect(new Dictionary<string, string> { ["Rvt.Attr.Result"] = "succeed" });

        var (sender, data) = Assert.Single(application.AdpData);
        Assert.Equal(addInId, sender);
        Assert.Equal(5, data.Duration);
        // The name and type from the overrides and the collected attributes are combined into one
        // component JSON object.
        Assert.Equal("{\"name\":\"Viewer\",\"type\":\"ViewerAssembly\",\"attributes\":{\"Rvt.Attr.Result\":\"succeed\"}}", data.Data["component"].ToString());
    }

    [Fact]
    public void CloudWorkflowNeedsASignInThatHasNotRunOut()
    {
        // The session is a shared instance, so the finally block signs out and no sign-in carries
        // over to other tests.
        AdWebServicesBase session = AdWebServicesBase.GetInstance();
        try
        {
            Assert.False(AuthWorkflows.HandleSSOForCloudWorkflow());
            session.SignIn("user", TimeSpan.FromHours(1));
            Assert.True(AuthWorkflows.HandleSSOForCloudWorkflow());
            // A negative lifetime produces a sign-in that has already run out, so the check fails
            // again.
            session.SignIn("user", TimeSpan.FromHours(-1));
            Assert.False(AuthWorkflows.HandleSSOForCloudWorkflow());
        }
        finally
        {
            session.SignOut();
        }
    }
}

/*
 * Host-side state and actions shared with the web page: the active model and filters as JSON, the
 * selected related models, environment flags, issue-creation status and analytics data. It
 * implements INotifyPropertyChanged so listeners can react when these values change; FiltersJson
 * is the only settable member.
 */
using System.Threading;
using Autodesk.Revit.Issues.Management.Analytics;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface ISharedHostObjectImpl : INotifyPropertyChanged
    {
        string ActiveModelJson { get;  }
        Task<IEnumerable<RelatedModelDto>> GetSelectedModels(CancellationToken cancellationToken = default);
        void OpenInBrowser(string url, bool sign);
        string FiltersJson { get; set; }
        bool IsFedRampEnvironment { get; }
        string CreateIssueStatus { get; }

        void CreateIssue(string newIssueAttributesData);
        AnalyticsInfo AnalyticsInfo { get; }
    }
}

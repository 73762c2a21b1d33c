/*
 * Declares a lookup that returns an image, or null, by name and assembly path, plus the states
 * that issue creation can be in.
 */
using System.Windows.Media;

#nullable enable
namespace Autodesk.Revit.Issues.Management;

public interface IImageHelper
{
    ImageSource? GetImage(string name, string assemblyPath);
}

public enum CreateIssueStatus
{
    Enabled,
    Unsupported_2D,
    LoadingPublishedViewInfo,
    ViewNotPublished
}

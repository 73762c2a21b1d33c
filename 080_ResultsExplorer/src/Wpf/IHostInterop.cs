/*
 * Host-side calls that close the dialog and store or read string values by key.
 */
namespace ResultsExplorer.Wpf;

using Autodesk.UI.Windows.WebOnDesktop;
using System.Windows;
using System.Windows.Controls;

public interface IHostInterop
{
    bool closeDialog();
    void setData(string key, string value);
    string getData(string key);
}

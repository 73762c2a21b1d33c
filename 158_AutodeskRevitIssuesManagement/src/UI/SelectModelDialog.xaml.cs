/*
 * WPF Window subclass whose parameterless constructor runs no code.
 */
using System.Windows;

namespace Autodesk.Revit.Issues.Management.UI
{
    public partial class SelectModelDialog : Window
    {
        public SelectModelDialog()
        {
        }
    }
}

using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System;
using System.Windows;

namespace Autodesk.Revit.WPFFramework.Controls
{
    /// <summary>
    /// A DataGrid that lets editing begin whenever it is not read-only and commits
    /// the pending item edit after a cell edit is committed.
    /// </summary>
    public class DataGridNonBlocking : DataGrid
    {
        /// <summary>
        /// The base runs first. When the grid is editable, CanExecute is forced true and the event
        /// is marked handled, overriding any refusal from the base. Read-only grids let the command
        /// keep routing.
        /// </summary>
        protected override void OnCanExecuteBeginEdit(CanExecuteRoutedEventArgs e)
        {
            base.OnCanExecuteBeginEdit(e);

            //Handle the event only if not read-only
            if (!IsReadOnly)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
            else
            {
                e.ContinueRouting = true;
            }

        }

        protected override void OnExecutedCommitEdit(ExecutedRoutedEventArgs e)
        {
            base.OnExecutedCommitEdit(e);
            // EditableItems is a non-public DataGrid property reached by reflection. BaseType is
            // DataGrid only while this class is not subclassed further. If the property is not
            // found, nothing extra is committed.
            Type type = this.GetType().BaseType;
            var ef = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy;
            var pi = type.GetProperty("EditableItems", ef);
            if (pi != null)
            {
                IEditableCollectionView iecv = (IEditableCollectionView)(pi.GetValue(this));
                if (iecv != null)
                {
                    iecv.CommitEdit();
                }
            }
        }
    }
}

/*
 * Keeps one WorkPlanesControl per building structure manager pointer, plus one shared empty
 * control for non-model layouts, in the same way as the structures container. Activation finds or
 * creates the control for the current manager, publishes it to Utils, swaps it into Content while
 * hiding the previous one, and then calls Update on it. The container also stores the collapsed
 * flag for new controls. It can move every mapped control to a new native parent and switch their
 * separated style, which NotifyControl does when the panel is split off or rejoined.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DrawingRepresentation;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DatabaseServices;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Connection;


using Autodesk.AdvanceSteel.DotNetRoots.Units;




namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    public class WorkPlanesControlContainer : UserControl
    {
        /// <summary>
        /// Hidden controls stay in the map for reuse until DeleteWorkPlanesControl removes them.
        /// </summary>
        private Dictionary<IntPtr, WorkPlanesControl> buildingWorkPlanesMap = new Dictionary<IntPtr, WorkPlanesControl>();

        /// <summary>
        /// Replaced by SetParent, so controls created after a split are built under the new handle.
        /// </summary>
        private IntPtr parentControlBarHandle;
        private bool single;
        /// <summary>
        /// Given to each newly created control; existing controls are not changed when it is read.
        /// </summary>
        private bool collapsed;
        private WorkPlanesControl emptyWorkPlanesControl;

        public WorkPlanesControlContainer(IntPtr parentHandle, bool isSingle, bool isCollapsed)
        {
            parentControlBarHandle = parentHandle;
            single = isSingle;
            collapsed = isCollapsed;

            ActivateCurrentWorkPlanesControl();
        }

        public WorkPlanesControl GetCurrentWorkPlanesControl()
        {
            WorkPlanesControl result = null;
            IntPtr buildingStructureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();
            // A zero pointer means there is no current manager, and null is returned, which leads
            // activation to create a control.
            if (buildingStructureManager != IntPtr.Zero)
            {
                buildingWorkPlanesMap.TryGetValue(buildingStructureManager, out result);
            }
            return result;
        }

        public WorkPlanesControl CreateCurrentWorkPlanesControl()
        {
            WorkPlanesControl workPlanesControl = null;

            try
            {
                // Native access is bracketed by BeginSafeCode and EndSafeCode. On an exception,
                // HandleSafeCode receives it and the result may be null.
                LocalTransactionManager.BeginSafeCode();

                IntPtr buildingStructureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();
                if (DWGTableUtilities.isActiveLayoutModel())
                {
                    workPlanesControl = new WorkPlanesControl(parentControlBarHandle, single, collapsed);
                    // Dictionary.Add throws on a duplicate key. This runs only after
                    // GetCurrentWorkPlanesControl found no entry.
                    buildingWorkPlanesMap.Add(buildingStructureManager, workPlanesControl);
                }
                else
                {
                    if (emptyWorkPlanesControl == null)
                    {
                        emptyWorkPlanesControl = new WorkPlanesControl(parentControlBarHandle, single, collapsed);
                    }

                    workPlanesControl = emptyWorkPlanesControl;
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }
            return workPlanesControl;
        }
        
        public void ActivateCurrentWorkPlanesControl()
        {
            WorkPlanesControl workPlanesControl = GetCurrentWorkPlanesControl();
            if (workPlanesControl == null)
            {
                workPlanesControl = CreateCurrentWorkPlanesControl();
            }
            Utils.CurrentWorkPlanesControl = workPlanesControl;

            // The old control is hidden, not disposed, because it stays in the map for later
            // reuse.
            if (Content != null && Content != workPlanesControl)
            {
                WorkPlanesControl oldControl = Content as WorkPlanesControl;
                if (oldControl != null)
                {
                    oldControl.Visibility = Visibility.Hidden;
                    Content = null;
                }
            }

            if (workPlanesControl != null)
            {
                // Only a control coming back from hidden has its enabled state refreshed, turning
                // it off while IsDuringXRefEdit is true.
                if (workPlanesControl.Visibility == Visibility.Hidden)
                {
                    workPlanesControl.Visibility = Visibility.Visible;
                    workPlanesControl.IsEnabled = !ProjectExplorerInquirer.IsDuringXRefEdit();
                }

                if (Content != workPlanesControl)
                {
                    Content = workPlanesControl;
                }

                // An unset container Height or Width is NaN, and NaN compares unequal to itself,
                // so these assignments then run on every activation.
                if (Height != workPlanesControl.Height)
                {
                    workPlanesControl.Height = Height;
                }

                if (Width != workPlanesControl.Width)
                {
                    workPlanesControl.Width = Width;
                }

                // Update runs on every activation, so the shown control is refreshed even when it
                // already was the content.
                workPlanesControl.Update();
            }
        }

        /// <summary>
        /// If the control of the destroyed document is on display, Content is cleared before its
        /// entry is removed. An unknown id does nothing.
        /// </summary>
        public void DeleteWorkPlanesControl(long managerId)
        {
            WorkPlanesControl control = null;
            IntPtr ptr = (IntPtr)managerId;
            if (buildingWorkPlanesMap.TryGetValue(ptr, out control))
            {
                //Free map
                if (Content == control) Content = null;
                buildingWorkPlanesMap.Remove(ptr);

            }
        }

        /// <summary>
        /// Changes size and the single flag only, with true (joined) meaning not single. The empty
        /// control is not in the map and is not touched here.
        /// </summary>
        public void SetStructuresVisibility(bool bVisible)
        {
            foreach (KeyValuePair<IntPtr, WorkPlanesControl> entry in buildingWorkPlanesMap)
            {
                if (entry.Value != null)
                {
                    if (entry.Value.Height != Height)
                    {
                        entry.Value.Height = Height;
                    }

                    if (entry.Value.Width != Width)
                    {
                        entry.Value.Width = Width;
                    }

                    if (bVisible)
                    {
                        entry.Value.SetIsSingle(false);
                    }
                    else
                    {
                        entry.Value.SetIsSingle(true);
                    }
                }
            }
        }

        /// <summary>
        /// The stored handle changes first so later creations use it, then every mapped control is
        /// reparented.
        /// </summary>
        public void SetParent(IntPtr parent)
        {
            parentControlBarHandle = parent;
            foreach (KeyValuePair<IntPtr, WorkPlanesControl> entry in buildingWorkPlanesMap)
            {
                if (entry.Value != null)
                {
                    entry.Value.SetParent(parent);
                }
            }
        }

        /// <summary>
        /// NotifyControl passes true when the panel is separated and false when it is rejoined.
        /// Only controls in the map receive the style.
        /// </summary>
        public void SetSeparatedStyle(bool separated)
        {
            foreach (KeyValuePair<IntPtr, WorkPlanesControl> entry in buildingWorkPlanesMap)
            {
                if (entry.Value != null)
                {
                    entry.Value.SetSeparatedStyle(separated);
                }
            }
        }
    }
}

/*
 * Hosts one StructuresControl per building structure manager and swaps the displayed one as the
 * current document changes. The map is keyed by the native manager pointer that
 * ProjectExplorerInquirer reports for the current document. When the active layout is not the
 * model, a single shared empty control is shown instead, and it never enters the map.
 * ActivateCurrentStructuresControl looks up the current control, creates it if it is missing,
 * publishes it to Utils and makes it the Content, hiding the previous one. DeleteStructuresControl
 * drops an entry when its document goes away, and SetWorkPlanesVisibility pushes the joined or
 * separated state to every control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ASObjectsMgd;

using Autodesk.AdvanceSteel.DrawingRepresentation;


using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DatabaseServices;
using Autodesk.AdvanceSteel.ModelDataMediator;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Connection;


using Autodesk.AdvanceSteel.DotNetRoots.Units;


namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    public class StructuresControlContainer : UserControl
    {
        /// <summary>
        /// Controls stay here while hidden, so switching back to a document reuses its control
        /// together with that control's state.
        /// </summary>
        private Dictionary<IntPtr, StructuresControl> buildingStructuresMap = new Dictionary<IntPtr, StructuresControl>();

        private IntPtr parentControlBarHandle;
        private bool single;
        /// <summary>
        /// Shown for non-model layouts. It is created once, on first need, and shared by all
        /// documents.
        /// </summary>
        private StructuresControl emptyStructureControl;

        /// <summary>
        /// collapsed is not stored. The constructor immediately shows the control for the current
        /// document.
        /// </summary>
        public StructuresControlContainer(IntPtr parentHandle, bool isSingle, bool collapsed)
        {
            parentControlBarHandle = parentHandle;
            single = isSingle;

            ActivateCurrentStructuresControl();
        }
        public StructuresControl GetCurrentStructuresControl()
        {
            StructuresControl result = null;
            IntPtr buildingStructureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();
            // A zero pointer means there is no current manager, and null is returned.
            // ActivateCurrentStructuresControl then goes on to CreateCurrentStructuresControl.
            if (buildingStructureManager != IntPtr.Zero)
            {
                buildingStructuresMap.TryGetValue(buildingStructureManager, out result);
            }
            return result;
        }
        public StructuresControl CreateCurrentStructuresControl()
        {
            StructuresControl structuresControl = null;

            try
            {
                // Native access is bracketed by BeginSafeCode and EndSafeCode. If anything throws,
                // HandleSafeCode receives the exception and the method returns whatever was
                // assigned so far, possibly null.
                LocalTransactionManager.BeginSafeCode();

                IntPtr buildingStructureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();

                if (DWGTableUtilities.isActiveLayoutModel())
                {

                    structuresControl = new StructuresControl(parentControlBarHandle, single, false);


                    // Dictionary.Add throws on a key already present.
                    // ActivateCurrentStructuresControl calls this only after
                    // GetCurrentStructuresControl found no entry.
                    buildingStructuresMap.Add(buildingStructureManager, structuresControl);
                }

                else
                {
                    if (emptyStructureControl == null)
                    {
                        emptyStructureControl = new StructuresControl(parentControlBarHandle, single, false);
                    }

                    structuresControl = emptyStructureControl;



                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }

            return structuresControl;
        }

        public void ActivateCurrentStructuresControl()
        {
            StructuresControl structuresControl = GetCurrentStructuresControl();
            if (structuresControl == null)
            {
                structuresControl = CreateCurrentStructuresControl();
            }
            Utils.CurrentStructuresControl = structuresControl;

            // A previous StructuresControl is hidden rather than disposed, because it stays in the
            // map for reuse. Content of any other type stays until the assignment below replaces
            // it.
            if (Content != null && Content != structuresControl)
            {
                StructuresControl oldControl = Content as StructuresControl;
                if (oldControl != null)
                {
                    oldControl.Visibility = Visibility.Hidden;
                    Content = null;
                }
            }

            if (structuresControl != null)
            {
                // Only a control returning from hidden has its enabled state refreshed. It is
                // disabled whenever IsDuringXRefEdit reports true.
                if (structuresControl.Visibility == Visibility.Hidden)
                {
                    structuresControl.Visibility = Visibility.Visible;
                    structuresControl.IsEnabled = !ProjectExplorerInquirer.IsDuringXRefEdit();
                }

                if (Content != structuresControl)
                {
                    Content = structuresControl;
                }

                // Copies the container's size to the child. If Height or Width was never set it is
                // NaN, and since NaN != NaN is true, the assignment then runs on every activation.
                if (Height != structuresControl.Height)
                {
                    structuresControl.Height = Height;
                }
                if (Width != structuresControl.Width)
                {
                    structuresControl.Width = Width;
                }
            }
        }

        /// <summary>
        /// managerId comes from the document being destroyed. If that control is on display,
        /// Content is cleared before the entry is removed, so a removed control is not left
        /// showing.
        /// </summary>
        public void DeleteStructuresControl(long managerId)
        {
            StructuresControl control = null;
            IntPtr ptr = (IntPtr)managerId;
            if (buildingStructuresMap.TryGetValue(ptr, out control))
            {
                //Free map
                if (Content == control) Content = null;
                buildingStructuresMap.Remove(ptr);
            }
        }

        /// <summary>
        /// true (joined) shows the work planes button and clears the single flag, while false
        /// (separated) hides the button and sets the flag. Sizes are synced as well, because hidden
        /// controls in the map missed the sizing done during activation.
        /// </summary>
        public void SetWorkPlanesVisibility(bool bVisible)
        {
            foreach (KeyValuePair<IntPtr, StructuresControl> entry in buildingStructuresMap)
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
                        entry.Value.ShowWorkPlanesButton();
                        entry.Value.SetIsSingle(false);
                    }
                    else
                    {
                        entry.Value.HideWorkPlanesButton();
                        entry.Value.SetIsSingle(true);
                    }
                }
            }
            // The empty control is not in the map, so it gets the same treatment separately.
            if (emptyStructureControl != null)
            {

                if (emptyStructureControl.Height != Height)
                {
                    emptyStructureControl.Height = Height;
                }

                if (emptyStructureControl.Width != Width)
                {
                    emptyStructureControl.Width = Width;
                }
                if (bVisible)
                {
                    emptyStructureControl.ShowWorkPlanesButton();
                    emptyStructureControl.SetIsSingle(false);
                }
                else
                {
                    emptyStructureControl.HideWorkPlanesButton();
                    emptyStructureControl.SetIsSingle(true);
                }
            }
        }
    }
}

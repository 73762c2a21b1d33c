/*
 * Static entry point through which the host creates the two explorer panels and forwards numeric
 * notifications to them. Both factory methods create one shared DatabaseReactor on first use,
 * before building their container, so the reactor exists as soon as any panel exists.
 * NotifyControl switches on the message code and runs the matching container method on that
 * control's own dispatcher thread. It calls directly when already on that thread and marshals the
 * call otherwise. The update message works on the controls Utils holds as current. The other cases
 * cast the passed control and do nothing when it is the other container type.
 */
using System.Windows.Controls;

using ASObjectsMgd;

using Autodesk.AdvanceSteel.DocumentManagement;
using Document = ASObjectsMgd.Document;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    public class AssemblyInterface
    {
        /// <summary>
        /// Message codes handled by NotifyControl. Codes 1 to 4 report the structures or work
        /// planes panel being split from or rejoined to the other, and the codes from 100 report
        /// document events. A code with no case in the switch is ignored.
        /// </summary>
        private const int MessageStructuresControlSeparated = 1;
        private const int MessageWorkPlanesControlSeparated = 2;
        private const int MessageStructuresControlJoined = 3;
        private const int MessageWorkPlanesControlJoined = 4;
        private const int MessageDocumentActivated = 100;
        private const int MessageDocumentToBeDestroyed = 101;
        private const int MessageDocumentBecomeCurrent = 102;
        private const int MessageUpdateProjectExplorer = 103;

        /// <summary>
        /// Shared reactor, created lazily by whichever factory runs first and never replaced
        /// afterwards.
        /// </summary>
        private static ASObjectsMgd.DatabaseReactor DBReactor;

        /// <summary>
        /// Builds a structures panel under the given native parent window handle and passes
        /// isSingle and collapsed straight on. The container shows the control for the current
        /// building while it is being constructed.
        /// </summary>
        public static StructuresControlContainer CreateStructuresControl(System.IntPtr parentHandle, bool isSingle, bool collapsed)
        {
            if (DBReactor == null)
            {
                DBReactor = new DatabaseReactor();
            }
            return new StructuresControlContainer(parentHandle, isSingle, collapsed);
        }

        /// <summary>
        /// Same as CreateStructuresControl but for the work planes panel, which also keeps the
        /// collapsed flag for the controls it creates.
        /// </summary>
        public static WorkPlanesControlContainer CreateWorkPlanesControl(System.IntPtr parentHandle, bool isSingle, bool collapsed)
        {
            if (DBReactor == null)
            {
                DBReactor = new DatabaseReactor();
            }
            return new WorkPlanesControlContainer(parentHandle, isSingle, collapsed);
        }

        /// <summary>
        /// control is the container the message concerns. param depends on the code: it is a native
        /// window handle for the work planes split and join messages, a native document pointer for
        /// MessageDocumentToBeDestroyed, and unused for the rest.
        /// </summary>
        public static void NotifyControl(UserControl control, int message, long param)
        {
            switch (message)
            {
                // Re-lays out whichever controls Utils holds as current, regardless of the control
                // argument. Either one may be null, for example right after a document was
                // destroyed, and is then skipped.
                case MessageUpdateProjectExplorer:
                    {
                        var structuresControl = Utils.CurrentStructuresControl;
                        if (structuresControl != null)
                        {
                            // CheckAccess is true only on the control's own UI thread. From any
                            // other thread, Invoke runs the work there and blocks until it has
                            // finished.
                            if (structuresControl.Dispatcher.CheckAccess())
                                structuresControl.UpdateLayout();
                            else
                                structuresControl.Dispatcher.Invoke(() => { structuresControl.UpdateLayout(); });
                        }
                        var workPlanesControl = Utils.CurrentWorkPlanesControl;
                        if (workPlanesControl != null)
                        {
                            if (workPlanesControl.Dispatcher.CheckAccess())
                                workPlanesControl.UpdateLayout();
                            else
                                workPlanesControl.Dispatcher.Invoke(() => { workPlanesControl.UpdateLayout(); });
                        }
                    }
                    break;
                case MessageStructuresControlSeparated:
                    {
                        // The as-cast gives null when a WorkPlanesControlContainer is passed, so
                        // this message then has no effect.
                        StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                        if (structuresContainer != null)
                        {
                            if (structuresContainer.Dispatcher.CheckAccess())
                            {
                                // Separated means the structures panel hides its work planes
                                // button and marks each of its controls as single.
                                structuresContainer.SetWorkPlanesVisibility(false);
                            }
                            else
                            {
                                structuresContainer.Dispatcher.Invoke(() => { structuresContainer.SetWorkPlanesVisibility(false); });
                            }
                        }
                    }
                    break;
                case MessageWorkPlanesControlSeparated:
                    {
                        WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                        if (workPlanesContainer != null)
                        {
                            if (workPlanesContainer.Dispatcher.CheckAccess())
                            {
                                // The steps run in this order: the structures view is hidden, then
                                // the container and all of its mapped controls are reparented to
                                // the native handle carried in param, and only then is the
                                // separated style applied.
                                workPlanesContainer.SetStructuresVisibility(false);
                                System.IntPtr parent = (System.IntPtr)param;
                                workPlanesContainer.SetParent(parent);
                                workPlanesContainer.SetSeparatedStyle(true);
                            }
                            else
                            {
                                workPlanesContainer.Dispatcher.Invoke(() => {
                                    workPlanesContainer.SetStructuresVisibility(false);
                                    System.IntPtr parent = (System.IntPtr)param;
                                    workPlanesContainer.SetParent(parent);
                                    workPlanesContainer.SetSeparatedStyle(true);
                                });
                            }
                        }
                    }
                    break;
                case MessageStructuresControlJoined:
                    {
                        StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                        if (structuresContainer != null)
                        {
                            if (structuresContainer.Dispatcher.CheckAccess())
                            {
                                structuresContainer.SetWorkPlanesVisibility(true);
                            }
                            else
                            {
                                structuresContainer.Dispatcher.Invoke(() => { structuresContainer.SetWorkPlanesVisibility(true); });
                            }
                        }
                    }
                    break;
                case MessageWorkPlanesControlJoined:
                    {
                        WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                        if (workPlanesContainer != null)
                        {
                            if (workPlanesContainer.Dispatcher.CheckAccess())
                            {
                                workPlanesContainer.SetStructuresVisibility(true);
                                System.IntPtr parent = (System.IntPtr)param;
                                workPlanesContainer.SetParent(parent);
                                workPlanesContainer.SetSeparatedStyle(false);
                            }
                            else
                            {
                                workPlanesContainer.Dispatcher.Invoke(() => {
                                    workPlanesContainer.SetStructuresVisibility(true);
                                    System.IntPtr parent = (System.IntPtr)param;
                                    workPlanesContainer.SetParent(parent);
                                    workPlanesContainer.SetSeparatedStyle(false);
                                });
                            }
                        }
                    }
                    break;
                case MessageDocumentToBeDestroyed:
                    {
                        // The current controls are cleared before anything else, so an update
                        // message arriving now finds nothing to lay out until a document becomes
                        // current again.
                        Utils.CurrentStructuresControl = null;
                        Utils.CurrentWorkPlanesControl = null;

                        StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                        WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                        // A temporary Document wrapper is pointed at the native document in param
                        // only to read its building manager id. It is reset to 0 before the using
                        // block disposes it.
                        using (Document document = new Document())
                        {
                            document.setDocument(param);
                            // The containers cast this id to IntPtr and look it up among their map
                            // keys. An id with no entry removes nothing.
                            long managerId = document.getBuildingManagerObjectIdAsOldId();
                            if (structuresContainer != null)
                            {
                                if (structuresContainer.Dispatcher.CheckAccess())
                                {
                                    structuresContainer.DeleteStructuresControl(managerId);
                                }
                                else
                                {
                                    structuresContainer.Dispatcher.Invoke(() => { structuresContainer.DeleteStructuresControl(managerId); });
                                }
                            }
                            if (workPlanesContainer != null)
                            {
                                if (workPlanesContainer.Dispatcher.CheckAccess())
                                {
                                    workPlanesContainer.DeleteWorkPlanesControl(managerId);
                                }
                                else
                                {
                                    workPlanesContainer.Dispatcher.Invoke(() => { workPlanesContainer.DeleteWorkPlanesControl(managerId); });
                                }
                            }
                            document.setDocument(0);
                        }
                    }
                    break;
                case MessageDocumentBecomeCurrent:
                    {

                        {
                            StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                            WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                            if (structuresContainer != null)
                            {
                                if (structuresContainer.Dispatcher.CheckAccess())
                                {
                                    structuresContainer.ActivateCurrentStructuresControl();
                                }
                                else
                                {
                                    // Unlike the other cases, activation uses BeginInvoke. A
                                    // caller on another thread therefore returns before the
                                    // current document's control has been swapped in.
                                    structuresContainer.Dispatcher.BeginInvoke(new System.Action(() => { structuresContainer.ActivateCurrentStructuresControl(); }));
                                }
                            }
                            if (workPlanesContainer != null)
                            {
                                if (workPlanesContainer.Dispatcher.CheckAccess())
                                {
                                    workPlanesContainer.ActivateCurrentWorkPlanesControl();
                                }
                                else
                                {
                                    workPlanesContainer.Dispatcher.BeginInvoke(new System.Action(() => { workPlanesContainer.ActivateCurrentWorkPlanesControl(); }));
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
}

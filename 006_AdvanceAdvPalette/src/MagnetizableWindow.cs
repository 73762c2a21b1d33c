/*
 * Wraps a window so it can dock beneath others in a vertical chain linked through MagnetParent and
 * MagnetChild. Each child is kept with its left edge at its parent's left edge and its top at its
 * parent's bottom. Position properties, Id and the status callbacks pass through to the wrapped
 * window. The host calls DragStarted and DragEnded around a user drag: the first LocationChanged
 * after DragStarted unlinks the window from its parent, and DragEnded docks it under the first
 * overlapping window found. On Loaded, saved parent and child ids rebuild the links, and
 * InsertChild and Detach splice the chain while notifying each window whose links changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;

namespace Advance.AdvPalette
{
    public class MagnetizableWindow : IMagnetizableWindow
    {
        /// <summary>
        /// Drag phase: kDragBegan until the first move, kDuringDrag after it, and kDragEnded once
        /// the drag finishes.
        /// </summary>
        private eDragStatus m_MoveStatus;
        /// <summary>
        /// The wrapped window; the event handlers are attached only when it is a WPF Window.
        /// </summary>
        IMagnetizableWindow m_RealWnd;
        public MagnetizableWindow(IMagnetizableWindow wnd)
        {
            m_RealWnd = wnd;
            Window w = wnd as Window;
            if (w != null)
            {
                w.LocationChanged += Wnd_LocationChanged;
                w.SizeChanged += Wnd_SizeChanged;
                w.IsVisibleChanged += Wnd_IsVisibleChanged;
                w.Loaded += Wnd_Loaded;
            }
        }

        /// <summary>
        /// Chain links may be these wrappers rather than the windows themselves, so comparing a
        /// link with a raw window must also check m_RealWnd.
        /// </summary>
        public IMagnetizableWindow MagnetChild { get; set; }

        public IMagnetizableWindow MagnetParent { get; set; }

        public double LeftPos
        {
            get { return m_RealWnd.LeftPos; }
            set { m_RealWnd.LeftPos = value; }
        }

        public double TopPos
        {
            get { return m_RealWnd.TopPos; }
            set { m_RealWnd.TopPos = value; }
        }

        public double RightPos
        {
            get { return m_RealWnd.RightPos; }
            set { m_RealWnd.RightPos = value; }
        }

        public double BottomPos
        {
            get { return m_RealWnd.BottomPos; }
            set { m_RealWnd.BottomPos = value; }
        }

        public string Id { get { return m_RealWnd.Id; } }

        public void DragStarted()
        {
            try
            {
                m_MoveStatus = eDragStatus.kDragBegan;
            }
            catch (Exception)
            { }
        }

        public void DragEnded()
        {
            try 
            {
                // A drag that never moved is still in kDragBegan and docks nothing.
                if (m_MoveStatus == eDragStatus.kDuringDrag)
                {
                    Rectangle wndRect = GetMagnetizationRectangle();

                    List<Window> allWindows = GetAllMagnetizableWindows();

                    foreach (Window w in allWindows)
                    {
                        IMagnetizableWindow magWnd = w as IMagnetizableWindow;
                        // The descendant check stops a window from docking under a window already
                        // hanging below it, which would close the chain into a loop. The first
                        // match in the order GetAllMagnetizableWindows returns wins.
                        if (magWnd != null && w.IsVisible &&
                            magWnd != this.m_RealWnd &&
                            !IsDescendant(this, magWnd) &&
                            wndRect.IntersectsWith(magWnd.GetMagnetizationRectangle()))
                        {
                            // This wrapper, not the raw window, becomes the child, and its own
                            // chain comes along below it.
                            InsertChild(magWnd, this);
                            break;
                        }
                    }
                }

                m_MoveStatus = eDragStatus.kDragEnded;
            }
            catch (Exception)
            { }
        }

        public void MagnetizationStatusHasChanged()
        {
            m_RealWnd.MagnetizationStatusHasChanged();
        }

        public Rectangle GetMagnetizationRectangle()
        {
            return m_RealWnd.GetMagnetizationRectangle();
        }

        public void GetSavedMagnetizationInfo(out string parentId, out string childId)
        {
            m_RealWnd.GetSavedMagnetizationInfo(out parentId, out childId);
        }

        private void Wnd_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string strParentId, strChildId;
                GetSavedMagnetizationInfo(out strParentId, out strChildId);

                // An empty id means no link was saved, so that side counts as already restored.
                bool bParentLoaded = string.IsNullOrEmpty(strParentId);
                bool bChildLoaded = string.IsNullOrEmpty(strChildId);

                if (!bParentLoaded || !bChildLoaded)
                {
                    List<Window> allWindows = GetAllMagnetizableWindows();
                    foreach (Window w in allWindows)
                    {
                        IMagnetizableWindow magWnd = w as IMagnetizableWindow;
                        if (magWnd != null && w.IsVisible)
                        {
                            // Matching is by Id, and only among the visible windows in the list.
                            if (!bParentLoaded && strParentId == magWnd.Id)
                            {
                                bParentLoaded = true;
                                InsertChild(magWnd, this);
                            }
                            if (!bChildLoaded && strChildId == magWnd.Id)
                            {
                                bChildLoaded = true;
                                InsertChild(this, magWnd);
                            }
                            if (bParentLoaded && bChildLoaded)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void Wnd_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void Wnd_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // A resize passes the width down the chain; a move passes only the position.
                UpdateChildLocationAndSize(this, true);
            }
            catch (Exception)
            { }
        }

        private void Wnd_LocationChanged(object sender, EventArgs e)
        {
            try 
            {
                // Only the first move after DragStarted unlinks this window from its parent, and
                // its own children stay attached and follow it. A move caused by a parent
                // repositioning this window comes outside a drag and keeps the link.
                if (m_MoveStatus == eDragStatus.kDragBegan)
                {
                    if (this.MagnetParent != null)
                    {
                        // The parent is notified after its link is cleared, then this window, so
                        // each reports its new state.
                        this.MagnetParent.MagnetChild = null;
                        this.MagnetParent.MagnetizationStatusHasChanged();
                        this.MagnetParent = null;
                        MagnetizationStatusHasChanged();
                    }
                    m_MoveStatus = eDragStatus.kDuringDrag;
                }

                UpdateChildLocationAndSize(this, false);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Walks down the chain recursively, placing each child at its parent's left edge and
        /// bottom. Example: a parent with Left 100, Bottom 400 and Right 300 puts its child at Left
        /// 100 and Top 400, and also at Right 300 when bUpdateSize is true.
        /// </summary>
        private static void UpdateChildLocationAndSize(IMagnetizableWindow wnd, bool bUpdateSize)
        {
            try 
            {
                if (wnd.MagnetChild != null)
                {
                    wnd.MagnetChild.LeftPos = wnd.LeftPos;
                    wnd.MagnetChild.TopPos = wnd.BottomPos;
                    if (bUpdateSize)
                    {
                        wnd.MagnetChild.RightPos = wnd.RightPos;
                        //don't update height => keep child's original size
                    }
                    UpdateChildLocationAndSize(wnd.MagnetChild, bUpdateSize);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Follows MagnetChild links to the bottom of the chain; returns wnd itself when it has no
        /// child.
        /// </summary>
        private static IMagnetizableWindow GetLastChild(IMagnetizableWindow wnd)
        {
            IMagnetizableWindow lastChild = wnd;
            while (lastChild.MagnetChild != null)
            {
                lastChild = lastChild.MagnetChild;
            }
            return lastChild;
        }

        private static bool IsDescendant(IMagnetizableWindow wnd, IMagnetizableWindow candidate)
        {
            // Starts at wnd's child, so wnd never counts as its own descendant.
            IMagnetizableWindow child = wnd.MagnetChild;
            while (child != null)
            {
                // A chain link is either a window or the MagnetizableWindow that wraps it.
                MagnetizableWindow impl = child as MagnetizableWindow;
                if (child == candidate || (impl != null && impl.m_RealWnd == candidate))
                {
                    return true;
                }
                child = child.MagnetChild;
            }
            return false;
        }

        /// <summary>
        /// Splices newChild and its whole chain between parent and parent's current child: with
        /// A→B, inserting C→D under A gives A→C→D→B. Each window whose links changed is notified,
        /// and then the chain below parent is moved and resized.
        /// </summary>
        private static void InsertChild(IMagnetizableWindow parent, IMagnetizableWindow newChild)
        {
            if (newChild == null)
            {
                return;
            }
           
            List<IMagnetizableWindow> notify = new List<IMagnetizableWindow>();
            notify.Add(parent);
            notify.Add(newChild);

            if (parent.MagnetChild == null)
            {
                parent.MagnetChild = newChild;
                newChild.MagnetParent = parent;
            }
            else
            {
                //the last child of the new child gets the current child of parent as its child
                IMagnetizableWindow newChildsLastChild = GetLastChild(newChild);
                notify.Add(newChildsLastChild);
                notify.Add(parent.MagnetChild);
                // The old child is reattached first because parent.MagnetChild is read here before
                // it is overwritten below.
                newChildsLastChild.MagnetChild = parent.MagnetChild;
                parent.MagnetChild.MagnetParent = newChildsLastChild;

                //the newChild becommes the child of the parent
                parent.MagnetChild = newChild;
                newChild.MagnetParent = parent;

                notify.Add(newChildsLastChild);
            }

            foreach (IMagnetizableWindow wnd in notify)
            {
                if (wnd != null)
                {
                    wnd.MagnetizationStatusHasChanged();
                }
            }

            UpdateChildLocationAndSize(parent, true);
        }

        /// <summary>
        /// Removes this window from its chain and joins its parent directly to its child, then
        /// moves the rest of the chain up under the parent without resizing. Both links on this
        /// window are cleared last, because the steps above read them.
        /// </summary>
        public void Detach()
        {
            try 
            {
                if (this.MagnetParent != null)
                {
                    this.MagnetParent.MagnetChild = this.MagnetChild;
                }
                if (this.MagnetChild != null)
                {
                    this.MagnetChild.MagnetParent = this.MagnetParent;
                }

                if (this.MagnetParent != null)
                {
                    this.MagnetParent.MagnetizationStatusHasChanged();
                    UpdateChildLocationAndSize(this.MagnetParent, false);
                }
                if (this.MagnetChild != null)
                {
                    this.MagnetChild.MagnetizationStatusHasChanged();
                }

                this.MagnetParent = null;
                this.MagnetChild = null;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Collects the other visible WPF windows that implement IMagnetizableWindow by walking
        /// native handles from this window with GW_HWNDNEXT. That walk yields windows below this
        /// one in z-order, so windows above it are left out, and handles without an HwndSource are
        /// skipped.
        /// </summary>
        internal List<Window> GetAllMagnetizableWindows()
        {
            List<Window> allWindows = new List<Window>();

            Window wnd = m_RealWnd as Window;
            IntPtr hWnd = NativeMethods.GetWindow(new WindowInteropHelper(wnd).Handle, NativeMethods.GetWindow_Cmd.GW_HWNDNEXT);

            while (IntPtr.Zero != hWnd)
            {
                HwndSource src = HwndSource.FromHwnd(hWnd);
                if (src != null)
                {
                    Window w = src.RootVisual as Window;
                    // The check against wnd keeps the window itself out of the list.
                    if (w != null && w.IsVisible && w is IMagnetizableWindow && w != wnd)
                    {
                        allWindows.Add(w);
                    }
                }

                hWnd = NativeMethods.GetWindow(hWnd, NativeMethods.GetWindow_Cmd.GW_HWNDNEXT);
            }

            return allWindows;
        }
    }
}

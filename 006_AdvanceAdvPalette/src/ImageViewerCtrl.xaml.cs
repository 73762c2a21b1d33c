/*
 * Shows a bitmap in a scroll viewer that the user can zoom with the slider or the mouse wheel and
 * pan by dragging with the left button. A zoom runs from the slider to slider_ValueChanged, which
 * scales the content, and then to scrollViewer_ScrollChanged, which shifts the scroll offsets. The
 * shift keeps a point in place: the point under the mouse for a wheel zoom, or the viewport center
 * for a slider zoom. The three nullable point fields carry state between these handlers, and null
 * means nothing is pending. Every handler swallows exceptions, so a failure leaves the view as it
 * was.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for ImageViewerCtrl.xaml
    /// </summary>
    public partial class ImageViewerCtrl : UserControl
    {
        /// <summary>
        /// Grid-space point at the viewport center, recorded on each zoom and used when no mouse
        /// position is pending.
        /// </summary>
        private Point? m_LastCenterPositionOnTarget;
        /// <summary>
        /// Grid-space point under the mouse at a wheel zoom. It takes priority over the center
        /// point and is used up by the next extent change.
        /// </summary>
        private Point? m_LastMousePositionOnTarget;
        /// <summary>
        /// Last pointer position in viewport coordinates while a drag is active; null when no drag
        /// is running.
        /// </summary>
        private Point? m_LastDragPoint;

        public ImageViewerCtrl()
        {
            InitializeComponent();
        }

        public void SetImage(BitmapImage bmpImg)
        {
            try
            {
                // Zoom and scroll are reset first, so a new image always starts at scale 1 with
                // the top-left corner showing.
                ResetContent();

                this.imgPreview.Source = new WriteableBitmap(bmpImg);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Reset the content to its original position and size.
        /// </summary>
        private void ResetContent()
        {
            m_LastCenterPositionOnTarget = null;
            m_LastMousePositionOnTarget = null;
            m_LastDragPoint = null;
            if (slider != null)
            {
                // Setting the slider raises slider_ValueChanged, which scales back to 1 and
                // records a new center point just after the fields above were cleared.
                slider.Value = 1d;
            }
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHorizontalOffset(0);
                scrollViewer.ScrollToVerticalOffset(0);
            }
        }

        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // Only a zoom changes the extent. Plain scrolling, including the offsets this
                // handler sets below, leaves the extent alone and is ignored, so the handler does
                // not react to its own scrolling.
                if (e.ExtentHeightChange != 0 || e.ExtentWidthChange != 0)
                {
                    Point? targetBefore = null;
                    Point? targetNow = null;

                    if (!m_LastMousePositionOnTarget.HasValue)
                    {
                        if (m_LastCenterPositionOnTarget.HasValue)
                        {
                            var centerOfViewport = new Point(scrollViewer.ViewportWidth / 2,
                                                             scrollViewer.ViewportHeight / 2);
                            Point centerOfTargetNow = scrollViewer.TranslatePoint(centerOfViewport, grid);

                            targetBefore = m_LastCenterPositionOnTarget;
                            targetNow = centerOfTargetNow;
                        }
                    }
                    else
                    {
                        targetBefore = m_LastMousePositionOnTarget;
                        targetNow = Mouse.GetPosition(grid);

                        // Cleared so that a later zoom from the slider falls back to the viewport
                        // center.
                        m_LastMousePositionOnTarget = null;
                    }

                    if (targetBefore.HasValue)
                    {
                        // Example: offset 0, mouse at viewport x 100, zoom from 1 to 2 with
                        // grid.Width 500 and extent 1000. The mouse was over grid x 100, and after
                        // scaling the same spot maps to grid x 50. dX is -50, the multiplier is 2
                        // and the offset grows by 100, which puts grid x 100 back under the mouse.
                        double dXInTargetPixels = targetNow.Value.X - targetBefore.Value.X;
                        double dYInTargetPixels = targetNow.Value.Y - targetBefore.Value.Y;

                        // The ratio converts unscaled grid units to scrolled pixels. If grid.Width
                        // or grid.Height is not set explicitly it is NaN, and the NaN check below
                        // skips the scroll.
                        double multiplicatorX = e.ExtentWidth / grid.Width;
                        double multiplicatorY = e.ExtentHeight / grid.Height;

                        double newOffsetX = scrollViewer.HorizontalOffset - dXInTargetPixels * multiplicatorX;
                        double newOffsetY = scrollViewer.VerticalOffset - dYInTargetPixels * multiplicatorY;

                        if (double.IsNaN(newOffsetX) || double.IsNaN(newOffsetY))
                        {
                            return;
                        }

                        scrollViewer.ScrollToHorizontalOffset(newOffsetX);
                        scrollViewer.ScrollToVerticalOffset(newOffsetY);
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void scrollViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.scrollViewer.Cursor = Cursors.Arrow;
                this.scrollViewer.ReleaseMouseCapture();
                // With the drag point cleared, MouseMove stops panning.
                m_LastDragPoint = null;
            }
            catch (Exception)
            { }
        }

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender,
            MouseButtonEventArgs e)
        {
            try
            {
                Point posScroll = e.GetPosition(scrollViewer);
                // The viewport excludes the scrollbars. Capturing the mouse keeps move and
                // button-up events coming while the pointer is outside the control.
                if (posScroll.X <= scrollViewer.ViewportWidth &&
                    posScroll.Y < scrollViewer.ViewportHeight) //make sure we still can use the scrollbars
                {
                    scrollViewer.Cursor = Cursors.SizeAll;
                    m_LastDragPoint = posScroll;
                    Mouse.Capture(scrollViewer);
                }
            }
            catch (Exception)
            { }
        }

        private void scrollViewer_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_LastDragPoint.HasValue)
                {
                    Point posNow = e.GetPosition(scrollViewer);

                    // Offsets move opposite to the pointer, so the content follows it. Storing
                    // posNow makes each event apply only the change since the previous one.
                    double dX = posNow.X - m_LastDragPoint.Value.X;
                    double dY = posNow.Y - m_LastDragPoint.Value.Y;

                    m_LastDragPoint = posNow;

                    scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - dX);
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - dY);
                }
            }
            catch (Exception)
            { }
        }

        private void scrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Recorded before the slider changes, so the extent change that follows zooms
                // around the pointer.
                m_LastMousePositionOnTarget = Mouse.GetPosition(grid);

                // Each wheel event steps the zoom by exactly 1, however large Delta is; a Delta of
                // zero changes nothing.
                if (e.Delta > 0)
                {
                    slider.Value += 1;
                }
                if (e.Delta < 0)
                {
                    slider.Value -= 1;
                }

                // Marking the preview event handled keeps the scroll viewer from also scrolling
                // the content.
                e.Handled = true;
            }
            catch (Exception)
            { }
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // ValueChanged can fire while the XAML is still loading, before these named
                // elements are assigned.
                if (scaleTransform != null && scrollViewer != null)
                {
                    scaleTransform.ScaleX = e.NewValue;
                    scaleTransform.ScaleY = e.NewValue;

                    var centerOfViewport = new Point(scrollViewer.ViewportWidth / 2,
                                                     scrollViewer.ViewportHeight / 2);
                    // The grid point now at the viewport center; scrollViewer_ScrollChanged keeps
                    // it centered when no wheel position is pending.
                    m_LastCenterPositionOnTarget = scrollViewer.TranslatePoint(centerOfViewport, grid);
                }
            }
            catch (Exception)
            { }
        }
    }
}

/*
 * Adds a two-way Result attached property that drives a window's DialogResult from a view model.
 * Changing Result on the window or on any element inside it sets DialogResult on the hosting
 * window, which closes a dialog opened with ShowDialog. A change from false to null also arranges
 * for the final DialogResult to be copied back into Result when the window closes, through
 * WindowClosed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Extensions;

// Help and known information:
// https://msdn.microsoft.com/en-us/library/aa970148(v=vs.110).aspx
// https://msdn.microsoft.com/en-us/library/aa970065.aspx
// https://msdn.microsoft.com/en-us/library/aa972163.aspx
// https://msdn.microsoft.com/en-us/library/ms742806(v=vs.110).aspx

namespace Autodesk.Revit.Addin.Support.View
{
    [ExcludeFromCodeCoverage(Justification = "Attached properties are generally a front-end concern or have low unit test value")]
    public static class ModalWindowAttached
    {
        #region Properties

        /// <summary>
        /// The default is false, and two-way binding is the default, so a bound view-model property
        /// receives the value written back on close.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.RegisterAttached(
                "Result",
                typeof(bool?),
                typeof(ModalWindowAttached),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    ResultChanged));

        #endregion

        #region Methods

        public static bool? GetResult(DependencyObject target)
        {
            return (bool?)target.GetValue(ResultProperty);
        }

        public static void SetResult(DependencyObject target, bool? value)
        {
            target.SetValue(ResultProperty, value);
        }

        private static void ResultChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // The target may be the window itself or any element inside it. If no hosting window
            // is found yet, the change is ignored.
            var window = target as Window ?? Window.GetWindow(target);
            if (window == null)
            {
                return;
            }

            var oldValue = (bool?)e.OldValue;
            var newValue = (bool?)e.NewValue;

            // Null after false subscribes to Closed, so the result the window closes with is
            // written back into the target's Result.
            if (!newValue.HasValue && oldValue == false)
            {
                // The variable is assigned null first so that the lambda can capture it and pass
                // itself to WindowClosed for unsubscribing.
                EventHandler closed = null;
                closed = (sender, args) => WindowClosed(target, sender, closed);
                window.Closed += closed;
            }

            // DialogResult is assigned only when it differs. Assigning it closes a modal window,
            // and WPF throws if the window was not shown with ShowDialog, so an unchanged value
            // must not be written.
            if (window.DialogResult != newValue)
            {
                window.DialogResult = newValue;
            }
        }

        /// <summary>
        /// Copies the closing DialogResult into the target's Result, then unsubscribes so that each
        /// subscription fires once.
        /// </summary>
        private static void WindowClosed(DependencyObject target, object sender, EventHandler handler)
        {
            Check.IsNotNull(sender, nameof(sender));

            var window = (Window)sender;
            // Writing Result back runs ResultChanged again on a closed window. The equality guard
            // there then skips reassigning DialogResult when the value matches.
            SetResult(target, window.DialogResult);
            window.Closed -= handler;
        }

        #endregion
    }
}

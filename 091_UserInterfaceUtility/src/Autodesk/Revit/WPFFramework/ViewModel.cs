using System;
using System.Windows;

namespace Autodesk.Revit.WPFFramework
{
    /// <summary>
    /// Base class for all ViewModel classes in the application.
    /// It provides an IsDirty flag with change notification.
    /// This class is abstract.
    /// </summary>
    public abstract class ViewModel : DependencyObject, IViewModel
    {
        /// <summary>
        /// Flag for whether something has changed in the ViewModel that would indicate pending save
        /// </summary>
        public bool IsDirty
        {
            get { return (bool)GetValue(IsDirtyProperty); }

            protected set
            {
                // The old value is read before SetValue so that IsDirtyChanged fires only on a
                // real change. Setting the same value again raises nothing.
                bool bChange = IsDirty;
                SetValue(IsDirtyProperty, value);
                if (bChange != value)
                {
                    // The event is raised with null event args, so handlers must not rely on them.
                    if (null != IsDirtyChanged)
                        IsDirtyChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Underlying dependency property for IsDirty
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty =
           DependencyProperty.Register("IsDirty", typeof(bool), typeof(ViewModel));

        /// <summary>
        /// Event for subscribers to be notified that IsDirty flag changed
        /// </summary>
        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// Constructor for view model
        /// </summary>
        protected ViewModel()
        {
        }
    }
}

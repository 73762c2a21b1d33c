using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.Revit.WPFFramework.Journaling
{
    /// <summary>
    /// This class takes advantage of WPF's UIAutomation capabilities to journal which elements the user selects.
    /// In order to use this class, follow these steps:
    ///     1. Start Revit (the add-in) in journaling mode.
    ///         a. Ensure that the journal quality is set to Low.
    ///     2. Create your WPF dialog to journal.
    ///     3. To journal a control, assign the JournalingId attached property to the control.
    ///         Make sure to add an XMLNS attribute to your Window root for the local assembly to ensure
    ///         the attached property is found.
    ///     
    /// </summary>
    public sealed class JournalingHelper
    {
        /// <summary>
        /// Record journaling id of each UIElement. The automation id of the nearest parent that has one
        /// is prefixed to the journaling id.
        /// </summary>
        public static readonly DependencyProperty JournalingIdProperty =
            DependencyProperty.RegisterAttached("JournalingId", typeof(string), typeof(JournalingHelper),
                new FrameworkPropertyMetadata(string.Empty, (o, e) =>
                {
                    // The id is built on Loaded rather than when the property changes, because
                    // ancestors exist only once the element is in the tree.
                    if (o is FrameworkElement element)
                    {
                        element.Loaded += (o2, e2) =>
                        {
                            // The id starts from the journaling id, not the current automation id.
                            // A repeated Loaded therefore rebuilds the same id instead of adding
                            // the prefix twice.
                            var id = GetJournalingId(o2 as UIElement);
                            var parent = GetAutomationParent(o2 as UIElement);
                            // The walk stops at the nearest ancestor with a non-empty automation
                            // id. For example, parent "Options" and id "Ok" give "Options_Ok".
                            // That ancestor's id may itself carry a prefix, so ids can chain.
                            while (parent != null)
                            {
                                if (parent is UIElement)
                                {
                                    var parentId = AutomationProperties.GetAutomationId(parent as UIElement);
                                    if (!string.IsNullOrEmpty(parentId))
                                    {
                                        // Inherit parent's journaling id
                                        id = parentId + "_" + id;
                                        break;
                                    }
                                }
                                // Ancestors that are not UIElements are not checked, but the walk
                                // continues through them.
                                parent = GetAutomationParent(parent);
                            }

                            // Remove any ',' that may have been introduced in the ID.  This is a system that does not
                            // like ','s in the ID.
                            id = id.Replace(',', ' ');
                            AutomationProperties.SetAutomationId(o2 as UIElement, id);
                        };
                    }
                }));

        /// <summary>
        /// The order matters: logical parent, then templated parent, then visual parent. This lets
        /// elements inside templates reach the control that owns them. Anything that is not a
        /// FrameworkElement returns null, which ends the walk.
        /// </summary>
        private static DependencyObject GetAutomationParent(DependencyObject element)
        {
            if (element is FrameworkElement frameworkElement)
            {
                if (frameworkElement.Parent != null)
                {
                    element = frameworkElement.Parent;
                }
                else if (frameworkElement.TemplatedParent != null)
                {
                    element = frameworkElement.TemplatedParent;
                }
                else if (VisualTreeHelper.GetParent(element) != null)
                {
                    element = VisualTreeHelper.GetParent(element);
                }
                else if (frameworkElement is ItemsControl)
                {
                    // This is reached only when an ItemsControl has no other parent.
                    // ItemsControlFromItemContainer returns null unless the element is an item
                    // container.
                    element = ItemsControl.ItemsControlFromItemContainer(frameworkElement);
                }
                else
                {
                    element = null;
                }

                return element;
            }
            return null;
        }

        public static void SetJournalingId(UIElement element, string value)
        {
            element.SetValue(JournalingIdProperty, value);
        }

        public static string GetJournalingId(UIElement element)
        {
            var value = element.GetValue(JournalingIdProperty);
            // The default value is an empty string, so null appears only if it was set explicitly.
            if (value == null)
                return string.Empty;

            return value.ToString();
        }
    }
}

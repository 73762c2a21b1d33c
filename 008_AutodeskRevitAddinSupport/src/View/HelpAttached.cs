/*
 * Adds a ContextId attached property to WPF elements. While an element carries a non-blank
 * ContextId, it holds a shared binding for ApplicationCommands.Help. When Help is executed, the
 * handler finds the element's inherited IServiceProvider through IocAttached, resolves an
 * IHelpLauncher, and launches help with that id. Help therefore works only where a service
 * provider was set on the element or an ancestor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.Addin.Support.Model;
using Microsoft.Extensions.DependencyInjection;

// Help and known information:
// https://msdn.microsoft.com/en-us/library/aa970148(v=vs.110).aspx
// https://msdn.microsoft.com/en-us/library/aa970065.aspx
// https://msdn.microsoft.com/en-us/library/aa972163.aspx
// https://msdn.microsoft.com/en-us/library/ms742806(v=vs.110).aspx

namespace Autodesk.Revit.Addin.Support.View
{
    [ExcludeFromCodeCoverage(Justification = "Attached properties are generally a front-end concern or have low unit test value")]
    public static class HelpAttached
    {
        #region Properties

        /// <summary>
        /// The default is null, and every change runs ContextIdChanged, which is what adds or
        /// removes the Help command binding.
        /// </summary>
        public static readonly DependencyProperty ContextIdProperty =
            DependencyProperty.RegisterAttached(
                "ContextId",
                typeof(string),
                typeof(HelpAttached),
                new FrameworkPropertyMetadata(default(string), ContextIdChanged));

        /// <summary>
        /// One binding instance is shared by all elements. Remove works by reference, so it finds
        /// exactly the instance that Add placed there.
        /// </summary>
        private static readonly CommandBinding Binding =
            new CommandBinding(ApplicationCommands.Help, CommandBindingExecuted);

        #endregion

        #region Methods

        [AttachedPropertyBrowsableForType(typeof(UIElement))]

        public static string GetContextId(DependencyObject target)
        {
            return (string)target.GetValue(ContextIdProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(UIElement))]

        public static void SetContextId(DependencyObject target, string value)
        {
            target.SetValue(ContextIdProperty, value);
        }

        /// <summary>
        /// The binding is removed for the old id before it is added for the new one. Changing from
        /// "a" to "b" therefore leaves it bound once, changing from null to "a" only adds it, and
        /// changing from "a" to whitespace only removes it. The cast throws if the property is set
        /// on a non-UIElement.
        /// </summary>
        private static void ContextIdChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)target;

            var newValue = (string)e.NewValue;
            var oldValue = (string)e.OldValue;

            if (!string.IsNullOrWhiteSpace(oldValue))
            {
                element.CommandBindings.Remove(Binding);
            }

            if (!string.IsNullOrWhiteSpace(newValue))
            {
                element.CommandBindings.Add(Binding);
            }
        }

        private static void CommandBindingExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var element = (UIElement)sender;
            var contextId = GetContextId(element);

            // A null id means there is nothing to launch, so the command is left unhandled.
            if (contextId == null)
            {
                return;
            }

            // The provider comes from the inherited IocAttached value. With none found, Handled
            // stays false and the Help command keeps routing to outer elements.
            var provider = IocAttached.GetServiceProvider(element);
            if (provider != null)
            {
                // GetRequiredService throws when no IHelpLauncher is registered, so the
                // registration must exist in any provider attached to the UI.
                var launcher = provider.GetRequiredService<IHelpLauncher>();
                launcher.Launch(contextId);
                e.Handled = true;
            }
        }

        #endregion
    }
}

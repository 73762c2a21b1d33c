/*
 * Adds a ServiceProvider attached property that inherits down the WPF element tree. A provider set
 * once on a window or root element can be read from any descendant, which is how HelpAttached and
 * other view code reach dependency injection from inside XAML-created elements.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

// Help and known information:
// https://msdn.microsoft.com/en-us/library/aa970148(v=vs.110).aspx
// https://msdn.microsoft.com/en-us/library/aa970065.aspx
// https://msdn.microsoft.com/en-us/library/aa972163.aspx
// https://msdn.microsoft.com/en-us/library/ms742806(v=vs.110).aspx

namespace Autodesk.Revit.Addin.Support.View
{
    [ExcludeFromCodeCoverage(Justification = "Attached properties are generally a front-end concern or have low unit test value")]
    public static class IocAttached
    {
        #region Properties

        /// <summary>
        /// FrameworkPropertyMetadataOptions.Inherits makes descendants report an ancestor's value
        /// unless they set their own. The default is null.
        /// </summary>
        public static readonly DependencyProperty ServiceProviderProperty =
            DependencyProperty.RegisterAttached(
                "ServiceProvider",
                typeof(IServiceProvider),
                typeof(IocAttached),
                new FrameworkPropertyMetadata(
                    default(IServiceProvider),
                    FrameworkPropertyMetadataOptions.Inherits));

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when neither the target nor any inheriting ancestor has a provider set.
        /// </summary>
        public static IServiceProvider GetServiceProvider(DependencyObject target)
        {
            return (IServiceProvider)target.GetValue(ServiceProviderProperty);
        }

        public static void SetServiceProvider(DependencyObject target, IServiceProvider value)
        {
            target.SetValue(ServiceProviderProperty, value);
        }

        /// <summary>
        /// Use this instead of GetServiceProvider when a missing provider is a setup error. It
        /// throws InvalidOperationException rather than returning null.
        /// </summary>
        public static IServiceProvider RequireServiceProvider(DependencyObject target)
        {
            var provider = GetServiceProvider(target);

            if (provider == null)
            {
                throw new InvalidOperationException("Missing service provider for RequireServiceProvider");
            }

            return provider;
        }

        #endregion
    }
}

/*
 * Wraps a non-null DependencyObject behind IWpfDependencyObject, so window APIs can take an owner
 * source without exposing WPF types in their signatures.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Extensions;

namespace Autodesk.Revit.Addin.Support.View
{
    [ExcludeFromCodeCoverage(Justification = "Concrete wrapper that cannot be tested - other code is tested")]
    public class WpfDependencyObjectWrapper : IWpfDependencyObject
    {
        public WpfDependencyObjectWrapper(DependencyObject realDependencyObject)
        {
            Check.IsNotNull(realDependencyObject, nameof(realDependencyObject));

            RealObject = realDependencyObject;
        }

        public DependencyObject RealObject { get; }
    }
}

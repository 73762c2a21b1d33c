/*
 * Creates WPF pages or content controls through the service provider and attaches that provider to
 * each control with IocAttached. It can also set given content as the DataContext, the Content, or
 * both. Both public methods share CreateControlShared. The content is applied only when it is
 * non-null and the matching flag is true.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

using Autodesk.Extensions;

namespace Autodesk.Revit.Addin.Support.View;

[ExcludeFromCodeCoverage]
public class ContentControlFactory : IContentControlFactory
{
    private readonly IServiceProvider _serviceProvider;

    public ContentControlFactory(IServiceProvider serviceProvider)
    {
        Check.IsNotNull(serviceProvider);
        _serviceProvider = serviceProvider;
    }

    public TContentControl CreatePage<TContentControl>(object? content, bool setContent = true, bool setDataContext = true)
        where TContentControl : Page
    {
        TContentControl control = CreateControlShared<TContentControl>(content, setDataContext);
        // Both operands are bool, so the non-short-circuit & gives the same result as &&; passing
        // a view model with both flags true makes it both Content and DataContext.
        if (content != null & setContent)
        {
            control.Content = content;
        }

        return control;
    }

    public TContentControl CreateControl<TContentControl>(object? content, bool setContent = true, bool setDataContext = true)
        where TContentControl : ContentControl
    {
        TContentControl control = CreateControlShared<TContentControl>(content, setDataContext);
        if (content != null & setContent)
        {
            control.Content = content;
        }

        return control;
    }

    private TContentControl CreateControlShared<TContentControl>(object? content, bool setDataContext) where TContentControl : System.Windows.FrameworkElement
    {
        // Built with Create<T> from the root provider held by the factory, not from a new scope.
        TContentControl control = _serviceProvider.Create<TContentControl>();

        IocAttached.SetServiceProvider(control, _serviceProvider);

        // DataContext is set here, before Content is assigned by the callers.
        if (content != null & setDataContext)
        {
            control.DataContext = content;
        }

        return control;
    }
}

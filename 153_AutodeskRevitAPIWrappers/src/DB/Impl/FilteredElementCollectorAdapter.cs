/*
 * Wraps a Revit FilteredElementCollector so callers receive interface-typed elements instead of
 * Revit ones. Every element that leaves the collector, through FirstElement or through
 * enumeration, passes through the nested factory, which picks an adapter by the element's runtime
 * type. Views go to the injected view factory. OfClass translates a wrapper interface type into
 * the matching Revit class, applies the filter, and wraps the resulting collector in a new adapter
 * that shares the same view factory.
 */
using Autodesk.Revit.API.Wrappers.Extensions;
using Autodesk.Revit.API.Wrappers.Factories;
using System.Diagnostics.CodeAnalysis;
using System.Collections;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public sealed class FilteredElementCollectorAdapter : RevitAdapter<FilteredElementCollector>, IFilteredElementCollector
{
    /// <summary>
    /// Kept so that OfClass can pass the same view factory to the collector adapter it returns.
    /// </summary>
    private readonly IViewFactory _viewFactory;
    private readonly FilteredElementFactory _filteredElementFactory;

    public FilteredElementCollectorAdapter(FilteredElementCollector instance, IViewFactory viewFactory) : base(instance)
    {
        _viewFactory = viewFactory;
        // Built once per adapter and shared by FirstElement and every enumerator this adapter
        // hands out.
        _filteredElementFactory = new(_viewFactory);
    }

    public IElement FirstElement()
        => Instance.FirstElement()?.To(_filteredElementFactory.CreateAdapter)!;

    public IEnumerator<IElement> GetEnumerator()
        => new ElementEnumeratorAdapter(_filteredElementFactory, Instance.GetEnumerator());

    public IFilteredElementCollector OfClass(Type type)
    {
        // Any type without a mapping throws ArgumentOutOfRangeException before Revit is called.
        var type2 = GetRevitType(type);

        return new FilteredElementCollectorAdapter(Instance.OfClass(type2), _viewFactory);
    }

    IEnumerator IEnumerable.GetEnumerator()
        => new ElementEnumeratorAdapter(_filteredElementFactory, Instance.GetEnumerator());

    private static Type GetRevitType(Type adapterType)
        => adapterType switch
        {
            Type type when type == typeof(IViewSheet) => typeof(ViewSheet),
            Type type when type == typeof(IViewPlan) => typeof(ViewPlan),
            Type type when type == typeof(IViewDrafting) => typeof(ViewDrafting),
            Type type when type == typeof(IViewSection) => typeof(ViewSection),
            Type type when type == typeof(IView3D) => typeof(View3D),
            Type type when type == typeof(IView) => typeof(View),
            Type type when type == typeof(IViewFamilyType) => typeof(ViewFamilyType),
            Type type when type == typeof(IRevitLinkInstance) => typeof(RevitLinkInstance),
            _ => throw new ArgumentOutOfRangeException("adapterType"),
        };

    private sealed class FilteredElementFactory(IViewFactory viewFactory)
    {
        public IElement CreateAdapter(Element element)
        {
            Check.IsNotNull(element);

            // Arms are tested top to bottom, so any View subclass is handled by the view factory.
            // Elements matching none of the arms become a plain ElementAdapter.
            return element switch
            {
                View view => viewFactory.Create(view),
                ViewFamilyType viewFamilyType => new ViewFamilyTypeAdapter((viewFamilyType)),
                RevitLinkInstance revitLinkInstance => new RevitLinkInstanceAdapter((revitLinkInstance)),
                _ => new ElementAdapter(element)
            };
        }
    }

    private sealed class ElementEnumeratorAdapter(FilteredElementFactory filteredElementFactory, IEnumerator<Element> instance) : IEnumerator<IElement>
    {
        private readonly FilteredElementFactory _filteredElementFactory = filteredElementFactory;
        private readonly IEnumerator<Element> _instance = instance;

        /// <summary>
        /// A new adapter is created on every read of Current, so two reads at the same position
        /// return distinct objects.
        /// </summary>
        public IElement Current => _filteredElementFactory.CreateAdapter(_instance.Current);

        object IEnumerator.Current => Current;

        public void Dispose() => _instance.Dispose();

        public bool MoveNext() => _instance.MoveNext();

        public void Reset() => _instance.Reset();
    }
}

/*
 * Finds or creates the single 3D view that the add-in marks as its issues view. The mark is an
 * extensible storage entity on the view, built from a schema with a fixed GUID and one boolean
 * field set to true. The schema is looked up on each call and built only if it is not registered
 * yet. A new view is created inside its own transaction, with shading, no template and a name that
 * does not clash with existing views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage;
using Autodesk.Revit.Issues.Management.Extensions;

namespace Autodesk.Revit.Issues.Management.Helpers;

public class CustomViewManager : ICustomViewManager
{
    /// <summary>
    /// Serves both as the schema name and as the name of its only field.
    /// </summary>
    private const string SchemaIssuesViewField = "RIAIssuesCustomView";
    private const string DEFAULT_SPECIAL_VIEW_NAME = "Issues View";

    private readonly IFilteredElementCollectorFactory _filteredElementCollectorFactory;
    private readonly ISchemaStatic _schemaStatic;
    private readonly IAdapterFactory _adapterFactory;
    private readonly IView3DStatic _view3DStatic;
    private readonly ISchemaBuilderFactory _schemaBuilderFactory;
    private readonly IEntityFactory _entityFactory;
    /// <summary>
    /// Fixed schema identity. Lookup, creation and the per-view GUID check all depend on this value
    /// staying the same.
    /// </summary>
    private readonly Guid SchemaId = new Guid("AB6C5042-9442-4CD5-9431-844E4433DD90");

    public CustomViewManager(
        IFilteredElementCollectorFactory filteredElementCollectorFactory,
        ISchemaStatic schemaStatic,
        IAdapterFactory adapterFactory,
        IView3DStatic view3DStatic,
        ISchemaBuilderFactory schemaBuilderFactory,
        IEntityFactory entityFactory)
    {
        _filteredElementCollectorFactory = filteredElementCollectorFactory;
        _schemaStatic = schemaStatic;
        _adapterFactory = adapterFactory;
        _view3DStatic = view3DStatic;
        _schemaBuilderFactory = schemaBuilderFactory;
        _entityFactory = entityFactory;
    }

    /// <summary>
    /// A new view is created only when no 3D view carries the mark, so repeated calls return the
    /// same view.
    /// </summary>
    public IView GetOrCreateCustomIssuesView(IDocument document)
    {
        ISchema schema = GetOrCreateSchema();
        IView view = GetCustomIssuesView(document, schema);
        if (view == null)
        {
            view = CreateSpecialView(document, schema);
        }
        return view;
    }

    /// <summary>
    /// When no marked view exists yet, this returns the default name without creating anything.
    /// That can differ from the name CreateSpecialView would later choose if another view already
    /// holds the default.
    /// </summary>
    public string GetCustomIssuesViewName(IDocument document)
    {
        ISchema schema = GetOrCreateSchema();
        IView view = GetCustomIssuesView(document, schema);
        if (view != null)
        {
            return view.Name;
        }
        return DEFAULT_SPECIAL_VIEW_NAME;
    }

    /// <summary>
    /// Only 3D views are searched. The result is the first one in collector order whose entity
    /// exists, has this schema's GUID and holds true; otherwise it is null.
    /// </summary>
    private IView GetCustomIssuesView(IDocument document, ISchema schema)
    {
        IFilteredElementCollector collector = _filteredElementCollectorFactory.Create(document);
        IEnumerable<IView> views3D = collector
            .OfClass(typeof(IView))
            .Where(v => ((IView)v).Is3D())
            .Cast<IView>();

        IField field = schema.GetField(SchemaIssuesViewField);

        IView issuesView = views3D.FirstOrDefault(view =>
        {
            IEntity entity = view.GetEntity(schema);
            if (entity == null)
            {
                return false;
            }
            if (entity.SchemaGUID != SchemaId)
            {
                return false;
            }
            return entity.Get<bool>(field);
        });
        return issuesView;
    }

    private IView CreateSpecialView(IDocument document, ISchema schema)
    {
        IFilteredElementCollector collector = _filteredElementCollectorFactory.Create(document);
        IEnumerable<IViewFamilyType> threeDimensionalTypes = collector
            .OfClass(typeof(IViewFamilyType))
            .OfType<IViewFamilyType>()
            .Where(v => v.IsThreeDimensional);
        // First throws InvalidOperationException if the document has no 3D view family type, and
        // this happens before any transaction is started.
        IViewFamilyType viewFamilyType = threeDimensionalTypes.First();

        // The view, its properties and its entity all change inside one transaction. An exception
        // before Commit leaves the transaction uncommitted when the using block disposes it.
        using (ITransaction transaction = _adapterFactory.CreateTransaction(document))
        {
            transaction.Start("RIAMake3DIssuesView");

            IElementId viewFamilyTypeId = viewFamilyType.Id;
            IView3D view3D = _view3DStatic.CreateIsometric(document, viewFamilyTypeId);
            // An invalid element ID means no view template, so the shading style set next is not
            // governed by a template.
            view3D.ViewTemplateId = _adapterFactory.CreateInvalidElementId();
            view3D.DisplayStyle = DisplayStyle.Shading;
            // Setting a name that another view already uses fails and rolls back the whole
            // transaction, so a numeric suffix is added when the default name is taken.
            view3D.Name = GetUniqueViewName(document);

            // The entity must be stored on the view before Commit, because the lookup above finds
            // the view only through this flag.
            IEntity entity = _entityFactory.Create(schema);
            entity.Set<bool>(SchemaIssuesViewField, true);
            view3D.SetEntity(entity);

            transaction.Commit();
            return view3D;
        }
    }

    /// <summary>
    /// Compares names case-insensitively across all views. For example, if "Issues View" and
    /// "issues view (1)" exist, i=1 gives a taken name, and i=2 returns "Issues View (2)".
    /// </summary>
    private string GetUniqueViewName(IDocument document)
    {
        HashSet<string> names = new HashSet<string>(
            _filteredElementCollectorFactory.Create(document)
                .OfClass(typeof(IView))
                .Cast<IView>()
                .Select(v => v.Name),
            StringComparer.OrdinalIgnoreCase);
        string name = DEFAULT_SPECIAL_VIEW_NAME;
        for (int i = 1; names.Contains(name); i++)
        {
            name = $"{DEFAULT_SPECIAL_VIEW_NAME} ({i})";
        }
        return name;
    }

    private ISchema GetOrCreateSchema()
    {
        ISchema schema = _schemaStatic.Lookup(SchemaId);
        if (schema != null)
        {
            return schema;
        }

        // Any add-in can read the schema, but only the vendor given here can write it. Finish
        // registers the schema and returns it.
        ISchemaBuilder schemaBuilder = _schemaBuilderFactory.Create(SchemaId);
        schemaBuilder.SetSchemaName(SchemaIssuesViewField);
        schemaBuilder.SetVendorId("JALRANIX");
        schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
        schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);
        schemaBuilder.AddSimpleField(SchemaIssuesViewField, typeof(bool));
        return schemaBuilder.Finish();
    }
}

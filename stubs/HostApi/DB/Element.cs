// Stand-in for the CAD host's data-model API: Element.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class Element : APIObject
    {
        private readonly List<Parameter> m_parameters = new List<Parameter>();
        private readonly Dictionary<Guid, Entity> m_entities = new Dictionary<Guid, Entity>();
        private string m_name = "";
        private ElementId m_createdPhaseId = ElementId.InvalidElementId;
        private ElementId m_demolishedPhaseId = ElementId.InvalidElementId;

        public Element()
        {
        }

        public Document Document { get; internal set; }

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        public string UniqueId { get; internal set; } = "";

        /// <summary>Identifies the element's current version.</summary>
        public Guid VersionGuid { get; set; } = Guid.NewGuid();

        public Category Category { get; internal set; }

        public DesignOption DesignOption { get; set; }

        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public virtual string Name
        {
            get => m_name;
            set
            {
                string old = m_name;
                Modify(() => m_name = old);
                m_name = value;
            }
        }

        internal ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        private Location m_location;

        /// <summary>Where the element stands: a point or a curve, or null for an element without a place.</summary>
        public virtual Location Location
        {
            get => m_location;
            internal set
            {
                m_location = value;
                if (value != null) value.Element = this;
            }
        }

        public ElementId GetTypeId() => TypeId;

        public bool Pinned { get; set; }

        /// <summary>The openings and family instances hosted by this element that pass the filter (all of them without one).</summary>
        public IList<ElementId> GetDependentElements(ElementFilter filter) =>
            (Document?.Elements ?? Enumerable.Empty<Element>())
                .Where(e => (e is Opening o && o.Host == this || e is FamilyInstance f && f.Host == this) && (filter == null || filter.PassesFilter(e)))
                .Select(e => e.Id).ToList();

        /// <summary>The group the element belongs to; invalid when it is in none.</summary>
        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;

        public WorksetId WorksetId { get; set; } = WorksetId.InvalidWorksetId;

        public ElementId CreatedPhaseId
        {
            get => m_createdPhaseId;
            set
            {
                ElementId old = m_createdPhaseId;
                Modify(() => m_createdPhaseId = old);
                m_createdPhaseId = value;
            }
        }

        public ElementId DemolishedPhaseId
        {
            get => m_demolishedPhaseId;
            set
            {
                ElementId old = m_demolishedPhaseId;
                Modify(() => m_demolishedPhaseId = old);
                m_demolishedPhaseId = value;
            }
        }

        /// <summary>An element takes part in phasing once it has a phase it was created in.</summary>
        public bool HasPhases() => m_createdPhaseId != ElementId.InvalidElementId;

        /// <summary>Where the element stands in the phase: by the order of the document's phases against its created and demolished phases.</summary>
        public ElementOnPhaseStatus GetPhaseStatus(ElementId phaseId)
        {
            if (!HasPhases() || Document == null)
                return ElementOnPhaseStatus.NotApplicable;
            var order = Document.Elements.OfType<Phase>().Select(p => p.Id).ToList();
            int phase = order.IndexOf(phaseId), created = order.IndexOf(m_createdPhaseId), demolished = order.IndexOf(DemolishedPhaseId);
            if (phase < 0) return ElementOnPhaseStatus.None;
            if (phase < created) return ElementOnPhaseStatus.Future;
            if (demolished >= 0 && phase > demolished) return ElementOnPhaseStatus.Past;
            if (phase == demolished) return ElementOnPhaseStatus.Demolished;
            return phase == created ? ElementOnPhaseStatus.New : ElementOnPhaseStatus.Existing;
        }

        /// <summary>
        /// The extent of the element's geometry: its solids, else its location; null for an element with neither. A host object
        /// (wall, floor, roof) is its body, not its base line: without solids it has no box.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view) =>
            BoundingBoxXYZ.Around(m_geometry?.OfType<Solid>().Where(s => s.Faces.Count > 0).Select(s => s.GetBoundingBox()).SelectMany(b => new[] { b.Min, b.Max }))
            ?? (this is HostObject ? null : BoundingBoxXYZ.Around(Location switch { LocationPoint p => new[] { p.Point }, LocationCurve c => c.Curve.Tessellate(), _ => null }));

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            m_parameters.FirstOrDefault(p => p.Id.Value == (long)parameterId);

        public IList<Parameter> GetOrderedParameters() => m_parameters.ToList();

        /// <summary>The first parameter whose definition has the name.</summary>
        public Parameter LookupParameter(string name) => m_parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => m_parameters.Where(p => p.Definition.Name == name).ToList();

        public Parameter get_Parameter(Guid guid) => m_parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        private ElementId m_levelId = ElementId.InvalidElementId;

        public ElementId LevelId
        {
            get => m_levelId;
            set
            {
                ElementId old = m_levelId;
                Modify(() => m_levelId = old);
                m_levelId = value;
            }
        }

        /// <summary>Gives the element another type; returns the old type's id.</summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            ElementId old = TypeId;
            Modify(() => TypeId = old);
            TypeId = typeId;
            return old;
        }

        /// <summary>The view a view-specific element (a tag, a text note) belongs to; invalid for a model element.</summary>
        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;

        public bool IsHidden(View view) => view != null && view.IsElementHidden(Id);

        /// <summary>Whether the view can hide the element: any element but a view.</summary>
        public bool CanBeHidden(View view) => !(this is View) && view != null;

        public ParameterSet Parameters
        {
            get
            {
                var set = new ParameterSet();
                foreach (Parameter parameter in m_parameters)
                    set.Insert(parameter);
                return set;
            }
        }

        /// <summary>Adds a parameter with the given id and value (a string value is stored as text).</summary>
        public void AddParam(ElementId parameterId, ParameterValue value) =>
            AddParameter(new Parameter(parameterId.ToString(), (value as StringParameterValue)?.Value, (BuiltInParameter)parameterId.Value));

        /// <summary>Gives the element a parameter (the stand-in's way to fill a model).</summary>
        public void AddParameter(Parameter parameter)
        {
            parameter.Element = this;
            m_parameters.Add(parameter);
        }

        /// <summary>Returns a copy of the stored entity of the schema, or an invalid entity when none is stored.</summary>
        public Entity GetEntity(Schema schema)
        {
            if (schema == null)
            {
                throw new Exceptions.ArgumentNullException(new Exceptions.FunctionId(), "schema");
            }

            return m_entities.TryGetValue(schema.GUID, out Entity entity) ? new Entity(entity) : new Entity();
        }

        /// <summary>Stores a copy of the entity, replacing the element's entity of the same schema.</summary>
        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid())
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The entity is not valid.", "entity");
            }

            Guid key = entity.SchemaGUID;
            bool had = m_entities.TryGetValue(key, out Entity old);
            Modify(() =>
            {
                if (had) m_entities[key] = old;
                else m_entities.Remove(key);
            });
            m_entities[key] = new Entity(entity);
        }

        /// <summary>The GUIDs of the schemas of the entities the element holds.</summary>
        public IList<Guid> GetEntitySchemaGuids() => m_entities.Keys.ToList();

        /// <summary>The entities by schema, as a model file reads and writes them.</summary>
        internal Dictionary<Guid, Entity> Entities => m_entities;

        /// <summary>Removes the element's entity of the schema; true when there was one.</summary>
        public bool DeleteEntity(Schema schema)
        {
            if (!m_entities.TryGetValue(schema.GUID, out Entity old)) return false;
            Modify(() => m_entities[schema.GUID] = old);
            m_entities.Remove(schema.GUID);
            return true;
        }

        private List<GeometryObject> m_geometry;

        /// <summary>Gives the element geometry (the stand-in's way to fill a model); a solid's faces get references to the element.</summary>
        public void AddGeometry(GeometryObject geometry)
        {
            (m_geometry ??= new List<GeometryObject>()).Add(geometry);
            if (geometry is Solid solid)
                foreach (Face face in solid.Faces)
                    face.Reference ??= new Reference(this, face);
        }

        public GeometryElement get_Geometry(Options options) => m_geometry == null ? null : new GeometryElement(m_geometry);

        /// <summary>The face or edge a reference to this element points to.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) => reference?.ElementId == Id ? reference.GeometryObject : null;

        public static ChangeType GetChangeTypeAny() => new ChangeType(ChangeType.Modification);

        /// <summary>A change of the parameter; the stand-in's documents record which elements changed, not which of their values.</summary>
        public static ChangeType GetChangeTypeParameter(ElementId parameterId) => new ChangeType(ChangeType.Modification);

        public static ChangeType GetChangeTypeElementAddition() => new ChangeType(ChangeType.Addition);

        public static ChangeType GetChangeTypeElementDeletion() => new ChangeType(ChangeType.Deletion);

        /// <summary>A copy of the element moved by the translation, not yet in a document (ElementTransformUtils copies through it).</summary>
        internal virtual Element CopyElement(XYZ translation) =>
            throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), $"The stand-in does not copy elements of type {GetType().Name}.");

        /// <summary>Records a change of this element in its document's open transaction, with the action that undoes it.</summary>
        internal void Modify(Action undo) => Document?.Record(this, undo);
    }
}

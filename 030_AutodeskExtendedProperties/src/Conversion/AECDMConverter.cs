/*
 * Turns a parsed web-service element collection into Revit extended-properties link data, or into
 * a failure result. RevitConverter.MakeResult drives one ExtendedPropertiesConverter in a fixed
 * order: set the container name, set the region, visit every element, then build the result. Each
 * element dispatches back through AcceptVisitor to a counting Visit overload, which records the
 * element kind and then calls VisitImpl to add property values or schema bindings to the shared
 * m_data. A validation failure or ConversionException replaces m_data with a plain object, so
 * later steps build nothing and MakeResult returns AECDMReadFailureResult.
 */
using System;
using System.Collections.Generic;
using Autodesk.ExtendedProperties.Server;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalData;

using Autodesk.ExtendedProperties.Model;

namespace Autodesk.ExtendedProperties.Conversion
{
    /// <summary>
    /// Exception thrown when a load fails.
    /// </summary>
    internal sealed class ConversionException : Exception
    {
        public ConversionException() { }
    }

    /// <summary>
    /// Counts each element kind before handing it to the subclass, so the totals include elements
    /// whose handling returns early or throws; the counts are only judged afterwards, in
    /// ElementTypeCountsAreValid.
    /// </summary>
    internal abstract class ElementCountingVisitor : IElementVisitor
    {
        public sealed override void Visit(ExtendedPropertiesElement element)
        {
            ++m_nExtendedPropertiesElements;
            VisitImpl(element);
        }

        public sealed override void Visit(ItemReferenceElement element)
        {
            ++m_nItemReferenceElements;
            VisitImpl(element);
        }

        public sealed override void Visit(PropertiesBindingElement element)
        {
            ++m_nBindingElements;
            VisitImpl(element);
        }

        public sealed override void Visit(UnsupportedElement element)
        {
            ++m_nUnsupportedElements;
            VisitImpl(element);
        }

        protected abstract void VisitImpl(ExtendedPropertiesElement element);
        protected abstract void VisitImpl(ItemReferenceElement element);
        protected abstract void VisitImpl(PropertiesBindingElement element);
        protected abstract void VisitImpl(UnsupportedElement element);

        /// <summary>
        /// Requires exactly one binding element, exactly one item reference element, at least one
        /// extended properties element and no unsupported element; for example counts 1, 1, 3, 0
        /// pass, while 1, 1, 0, 0 or 2, 1, 3, 0 fail.
        /// </summary>
        internal bool ElementTypeCountsAreValid()
        {
            return
                (m_nBindingElements == 1) &&
                (m_nItemReferenceElements == 1) &&
                (m_nExtendedPropertiesElements > 0) &&
                (m_nUnsupportedElements == 0);
        }

        private int m_nBindingElements;
        private int m_nItemReferenceElements;
        private int m_nExtendedPropertiesElements;
        private int m_nUnsupportedElements;
    }

    internal static class BuiltInCategories
    {
        internal static IList<ForgeTypeId> AllCategories { get { return s_allCategories.Value; } }

        private static Lazy<IList<ForgeTypeId>> s_allCategories = new(
                Category.GetBuiltInExtendedPropertiesCategories());
    }

    internal sealed class ExtendedPropertiesConverter : ElementCountingVisitor
    {
        /// <summary>
        /// Holds the link data being built until SetAsFailure swaps it for a plain object; every
        /// writer tests its type first, so that swap is what stops all further building.
        /// </summary>
        private object m_data = new ExtendedPropertiesLinkData();

        internal void SetContainerName(string containerName)
        {
            // operate on the real data
            if (m_data is not ExtendedPropertiesLinkData linkData)
                return;

            // An invalid name discards the whole result, not just this field.
            if (!ExtendedPropertiesLinkData.IsValidContainerName(containerName))
            {
                SetAsFailure();
                return;
            }

            linkData.ContainerName = containerName;
        }

        internal void SetRegion(string region)
        {
            if (m_data is not ExtendedPropertiesLinkData linkData)
                return;

            if (!ParameterUtils.IsValidRegionCode(region))
            {
                SetAsFailure();
                return;
            }

            linkData.Region = region;
        }

        /// <summary>
        /// A ConversionException thrown while visiting ends the loop at that element and marks the
        /// whole conversion failed; elements after it are neither visited nor counted.
        /// </summary>
        internal void ParseElements(IElementCollection elementCollection)
        {
            try
            {
                // A collection that is not the concrete ElementCollection, including null, is
                // treated as a failed conversion.
                ElementCollection elements = elementCollection as ElementCollection;
                if (elements == null)
                {
                    throw new ConversionException();
                }

                foreach (var element in elements.Elements)
                {
                    Visit(element);
                }
            }
            catch (ConversionException)
            {
                SetAsFailure();
            }
        }

        /// <summary>
        /// Double dispatch: AcceptVisitor calls back the matching public Visit overload on this
        /// converter, which counts the element and then reaches VisitImpl.
        /// </summary>
        private void Visit(Autodesk.ExtendedProperties.Model.Element element)
        {
            element.IElement.AcceptVisitor(this);
        }

        /// <summary>
        /// Collects one element's typed property values under its Revit element id; an element
        /// without properties or with an id that fails IsValidLinkElementId is skipped without
        /// failing, while a malformed reference throws.
        /// </summary>
        protected override void VisitImpl(ExtendedPropertiesElement element)
        {
            if (m_data is not ExtendedPropertiesLinkData linkData)
                return;

            if (element.Properties.Count == 0)
                return;

            LinkElementId linkElementId = ParseLinkElementId(element.ElementReference);
            if (!IsValidLinkElementId(linkElementId))
                return;

            ExtendedPropertiesLinkValues values = new ExtendedPropertiesLinkValues();
            // Properties whose schema id is not a valid ForgeTypeId, or whose value is not
            // integer, string or float, are skipped silently.
            foreach (Property property in element.Properties)
            {
                if (ForgeTypeId.IsValidIdentifier(property.SchemaId))
                {
                    ForgeTypeId schemaId = new ForgeTypeId(property.SchemaId);
                    IPropertyValue value = property.Value;

                    if (value is IntegerPropertyValue _int)
                    {
                        values.AddValue(schemaId, _int.Value);
                    }
                    else if (value is StringPropertyValue _string)
                    {
                        values.AddValue(schemaId, _string.Value);
                    }
                    else if (value is FloatPropertyValue _float)
                    {
                        values.AddValue(schemaId, _float.Value);
                    }
                }
            }
            linkData.AddValues(linkElementId, values);
        }

        /// <summary>
        /// Maps the string ids to a LinkElementId: LinkInstanceId "-1" with ElementId "42" gives
        /// host element 42, while "7" and "42" give element 42 inside link instance 7.
        /// </summary>
        private LinkElementId ParseLinkElementId(IElementReference elementReference)
        {
            RevitElementReference revitElementReference = elementReference as RevitElementReference;
            if (revitElementReference == null)
                throw new ConversionException();

            LinkElementId linkElementId;
            string linkInstanceId = revitElementReference.LinkInstanceId;
            // This check must come before ToElementId, which would reject "-1" as non-positive.
            if (linkInstanceId == "-1")
            {
                linkElementId = new LinkElementId(ToElementId(revitElementReference.ElementId));
            }
            else
            {
                linkElementId = new LinkElementId(ToElementId(revitElementReference.LinkInstanceId),
                                                  ToElementId(revitElementReference.ElementId));
            }

            return linkElementId;
        }

        private bool IsValidLinkElementId(LinkElementId id)
        {
            return (id.HostElementId != ElementId.InvalidElementId) ||
                   ((id.LinkInstanceId != ElementId.InvalidElementId) &&
                    (id.LinkedElementId != ElementId.InvalidElementId));
        }

        /// <summary>
        /// Accepts only strings that parse as a positive long; "abc", "0" or "-5" throw and fail
        /// the whole conversion.
        /// </summary>
        private ElementId ToElementId(string id)
        {
            long value;
            if (!long.TryParse(id, out value))
                throw new ConversionException();
            if (value <= 0)
                throw new ConversionException();

            return new ElementId(value);
        }

        protected override void VisitImpl(ItemReferenceElement element)
        {
            // nothing to do.
        }

        protected override void VisitImpl(PropertiesBindingElement element)
        {
            // A binding with an unsupported filter throws out of this loop; bindings already added
            // stay in m_data until the catch in ParseElements discards them.
            foreach (Autodesk.ExtendedProperties.Model.Binding binding in element.Bindings)
                AddBinding(binding);
        }

        private void AddBinding(Autodesk.ExtendedProperties.Model.Binding binding)
        {
            if (m_data is not ExtendedPropertiesLinkData linkData)
                return;

            // Bindings with an invalid schema id are skipped rather than failing the conversion.
            if (!ForgeTypeId.IsValidIdentifier(binding.SchemaId))
                return;

            ForgeTypeId schemaId = new ForgeTypeId(binding.SchemaId);

            // Every binding is created as an instance binding; its categories come from the filter
            // below.
            Autodesk.Revit.DB.ExternalData.ExtendedPropertiesBindings schemaBindings =
                new Autodesk.Revit.DB.ExternalData.ExtendedPropertiesBindings
                {
                    BindingType = Autodesk.Revit.DB.ExternalData.ExtendedPropertiesBindingType.Instance
                };

            // A category filter adds only its listed categories, an all-model-elements filter adds
            // every built-in extended-properties category, and any other filter type fails the
            // conversion.
            if (binding.IObjectFilter is ObjectFilterRevitCategories filter)
            {
                foreach (var categoryId in filter.RevitCategories)
                {
                    schemaBindings.AddCategory(new ForgeTypeId(categoryId));
                }
            }
            else if (binding.IObjectFilter is ObjectFilterAllModelElements)
            {
                schemaBindings.AddCategories(BuiltInCategories.AllCategories);
            }
            else
            {
                throw new ConversionException();   // IObjectFilter type invalid.
            }

            linkData.AddParameterSchemaWithBindings(schemaId, schemaBindings);
        }

        /// <summary>
        /// Any unsupported element fails the conversion; its count, already incremented, would also
        /// fail ElementTypeCountsAreValid.
        /// </summary>
        protected override void VisitImpl(UnsupportedElement element)
        {
            throw new ConversionException();
        }

        /// <summary>
        /// Both checks are needed: counts can be valid after an earlier SetAsFailure, and link data
        /// can be intact while the element counts are wrong.
        /// </summary>
        internal AECDMReadResultBase MakeResult()
        {
            if (ElementTypeCountsAreValid() &&
                m_data is ExtendedPropertiesLinkData linkData)
                return new AECDMReadResult(linkData);

            return new AECDMReadFailureResult();
        }

        private void SetAsFailure()
        {
            // Target-typed new creates a plain object here, which fails every later "is
            // ExtendedPropertiesLinkData" test.
            m_data = new();  // discard state for anything we had built.
        }
    }

    /// <summary>
    /// Converter of web services result data into Revit data.
    /// </summary>
    internal static class RevitConverter
    {
        /// <summary>
        /// Exposed entry point for conversion.
        /// </summary>
        internal static AECDMReadResultBase MakeResult(
            string groupName,
            string region,
            IElementCollection elements)
        {
            // A failure at any step turns the later steps into no-ops: SetRegion returns early,
            // and elements are still visited and counted but add nothing.
            ExtendedPropertiesConverter visitor = new ExtendedPropertiesConverter();
            visitor.SetContainerName(groupName);
            visitor.SetRegion(region);
            visitor.ParseElements(elements);
            return visitor.MakeResult();
        }
    }
}

/*
 * Turns an IFC2X3 object model into entity handles in the EDM export file, with one ToIFCAnyHandle
 * extension method per entity type. Every overload first looks up ASExporter's handle cache by the
 * entity's EIN and returns a hit at once, so an entity reached from several places yields a single
 * handle. Overloads for abstract levels dispatch on the runtime type to a more specific overload
 * and create an instance of their own type only when no case matches. Leaf overloads create the
 * instance, convert referenced entities recursively, set each attribute only when the converted
 * handle has a value, call a shared Set* helper, and register the handle under the EIN.
 * ResolveStubBeamHandle instead reuses a handle that the Revit export already holds, reached
 * through the stub map.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.IFC;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Utility;
using RvtAS_IFC.Converters;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
   public static partial class RootConverter
   {
      /// <summary>
      /// Resolve the handle of a stub beam through the stub map. The Revit element id
      /// mapped to the EIN is looked up in the ElementToHandleCache; returns null when
      /// there is no mapping, no cache entry or the cached handle has no value.
      /// </summary>
      /// <param name="ein">The stub's EIN.</param>
      private static IFCAnyHandle? ResolveStubBeamHandle(uint ein)
      {
         // The stub map links an EIN to a Revit element id, and an EIN with no entry ends the
         // lookup with null.
         if (!ASExporter.stubBeamEinToRevitId.TryGetValue(ein, out var revitId))
            return null;

         // This dictionary is keyed by Revit element id, and each value is a tuple whose first
         // item is the handle.
         var cache = ExporterCacheManager.ElementToHandleCache.ElementIdToHandleAndInfo;
         if (!cache.ContainsKey(revitId))
            return null;
         var handle = cache[revitId].Item1;
         // A cache entry can exist while its handle is null or empty, and both cases are treated
         // the same as a missing entry.
         if (IFCAnyHandleUtil.IsNullOrHasNoValue(handle))
            return null;

         // Register the handle so subsequent reads find the exact same handle.
         ASExporter.RegisterToCache(ein, handle);
         // The returned handle is the same object that was just registered, so later
         // GetHandleFromCache calls for this EIN return it directly.
         return handle;
      }

      /// <summary>
      ///    Convert IfcRoot to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRoot root)
      {
         // A non-null cached handle means this EIN was already converted, and reusing it keeps one
         // handle per source entity.
         IFCAnyHandle value = ASExporter.GetHandleFromCache(root.EIN);
         if (value != null) return value;

         // Each matching case hands the object to its more specific overload, which does its own
         // cache check and registration, so the fallback code below runs only for an object
         // matching none of the three types.
         switch (root)
         {
            case IFC2X3.IfcPropertyDefinition propertyDefinition:
               return propertyDefinition.ToIFCAnyHandle();
            case IFC2X3.IfcRelationship relationship:
               return relationship.ToIFCAnyHandle();
            case IFC2X3.IfcObjectDefinition objectDefinition:
               return objectDefinition.ToIFCAnyHandle();
         }

         // Only an object that is none of the three subtypes reaches this line, and it becomes a
         // bare IfcRoot instance.
         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRoot);
         // SetRoot receives both the source object and the new handle, and every IfcRoot-level
         // fallback in this file calls it before registering.
         SetRoot(root, value);
         // Registration comes last, after SetRoot, so the cache only ever holds handles whose
         // attributes have been set.
         ASExporter.RegisterToCache(root.EIN, value);
         return value;
      }

      /// <summary>
      ///    Convert IfcPropertyDefinition to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcPropertyDefinition def)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(def.EIN);
         if (value != null) return value;

         // Only IfcPropertySetDefinition is routed further, so any other property definition ends
         // up as a plain IfcPropertyDefinition instance.
         switch (def)
         {
            case IFC2X3.IfcPropertySetDefinition propertySetDefinition:
               return propertySetDefinition.ToIFCAnyHandle();
         }

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyDefinition);
         SetRoot(def, value);
         ASExporter.RegisterToCache(def.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcPropertySetDefinition to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcPropertySetDefinition def)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(def.EIN);
         if (value != null) return value;

         // IfcPropertySet and IfcElementQuantity each get their own overload, and any other
         // subtype falls through to a generic IfcPropertySetDefinition.
         switch (def)
         {
            case IFC2X3.IfcPropertySet propertySet:
               return propertySet.ToIFCAnyHandle();
            case IFC2X3.IfcElementQuantity elementQuantity:
               return elementQuantity.ToIFCAnyHandle();
         }

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertySetDefinition);
         SetRoot(def, value);
         ASExporter.RegisterToCache(def.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcPropertySet to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcPropertySet pset)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(pset.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertySet);
         // A null or empty HasProperties collection leaves the attribute unset instead of writing
         // an empty list.
         if (pset.HasProperties != null && pset.HasProperties.Count > 0)
         {
            List<IFCAnyHandle> properties = new();
            foreach (var p2 in pset.HasProperties)
            {
               // Each property is converted through its own overload, which may return a cached
               // handle shared with other property sets.
               IFCAnyHandle property = p2.ToIFCAnyHandle();
               // Properties whose conversion yields no value are dropped. For example, four
               // properties with one empty result give a list of three.
               if (!IFCAnyHandleUtil.IsNullOrHasNoValue(property))
                  properties.Add(property);
            }

            // If every property conversion failed, the attribute is not set at all, which matches
            // the null or empty case.
            if (properties.Count > 0)
               IFCAnyHandleUtil.SetAttribute(value, "HasProperties", properties);
         }

         // SetRoot runs after HasProperties is set, and the cache entry is added only after all
         // child properties have been converted.
         SetRoot(pset, value);
         ASExporter.RegisterToCache(pset.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcElementQuantity to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcElementQuantity quantity)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(quantity.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcElementQuantity);
         // MethodOfMeasurement is written through its Value member and only when the wrapper is
         // non-null.
         if (quantity.MethodOfMeasurement != null)
            IFCAnyHandleUtil.SetAttribute(value, "MethodOfMeasurement", quantity.MethodOfMeasurement.Value);

         // This follows the same rule as HasProperties in the property set: an empty collection,
         // or one whose conversions all fail, leaves Quantities unset.
         if (quantity.Quantities != null && quantity.Quantities.Count > 0)
         {
            List<IFCAnyHandle> quantities = new();
            foreach (var p2 in quantity.Quantities)
            {
               // Each quantity is converted by its own overload, and a result that is null or has
               // no value is skipped rather than stored.
               IFCAnyHandle quantityInstance = p2.ToIFCAnyHandle();
               if (!IFCAnyHandleUtil.IsNullOrHasNoValue(quantityInstance))
                  quantities.Add(quantityInstance);
            }

            if (quantities.Count > 0)
               IFCAnyHandleUtil.SetAttribute(value, "Quantities", quantities);
         }

         SetRoot(quantity, value);
         ASExporter.RegisterToCache(quantity.EIN, value);
         return value;
      }

      /// <summary>
      ///    Convert any IfcRelationship to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelationship rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // The five relationship families each have their own dispatching overload, and only an
         // object matching none of them becomes a bare IfcRelationship.
         switch (rel)
         {
            case IFC2X3.IfcRelAssigns relAssigns:
               return relAssigns.ToIFCAnyHandle();
            case IFC2X3.IfcRelDecomposes relDecomposes:
               return relDecomposes.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociates relAssociates:
               return relAssociates.ToIFCAnyHandle();
            case IFC2X3.IfcRelDefines relDefines:
               return relDefines.ToIFCAnyHandle();
            case IFC2X3.IfcRelConnects relConnects:
               return relConnects.ToIFCAnyHandle();
         }

         // This fallback carries only the IfcRoot-level attributes, because SetRoot is the only
         // helper applied to it.
         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelationship);
         SetRoot(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssigns to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssigns rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // Six assignment subtypes are routed further, and an unmatched object becomes a generic
         // IfcRelAssigns finished by SetRelAssigns.
         switch (rel)
         {
            case IFC2X3.IfcRelAssignsToProcess relAssignsToProcess:
               return relAssignsToProcess.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssignsToProduct relAssignsToProduct:
               return relAssignsToProduct.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssignsToControl relAssignsToControl:
               return relAssignsToControl.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssignsToResource relAssignsToResource:
               return relAssignsToResource.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssignsToActor relAssignsToActor:
               return relAssignsToActor.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssignsToGroup relAssignsToGroup:
               return relAssignsToGroup.ToIFCAnyHandle();
         }

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssigns);
         SetRelAssigns(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssignsToProcess to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToProcess rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // The instance is created before RelatingProcess and QuantityInProcess are converted, so
         // it exists while those recursive calls run, although it is not yet in the cache.
         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToProcess);
         // Both references are optional here: a null source or an empty converted handle simply
         // leaves that attribute unset.
         if (rel.RelatingProcess != null)
         {
            IFCAnyHandle process = rel.RelatingProcess.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(process))
               IFCAnyHandleUtil.SetAttribute(value, "RelatingProcess", process);
         }

         if (rel.QuantityInProcess != null)
         {
            IFCAnyHandle quantity = rel.QuantityInProcess.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(quantity))
               IFCAnyHandleUtil.SetAttribute(value, "QuantityInProcess", quantity);
         }

         // SetRelAssigns runs after the subtype attributes, so the shared assignment attributes
         // are set last for every IfcRelAssigns leaf in this file.
         SetRelAssigns(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssignsToProduct to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToProduct rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToProduct);
         // A missing or unconvertible RelatingProduct leaves the attribute unset, and the
         // relationship is still created and registered.
         if (rel.RelatingProduct != null)
         {
            IFCAnyHandle product = rel.RelatingProduct.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(product))
               IFCAnyHandleUtil.SetAttribute(value, "RelatingProduct", product);
         }

         SetRelAssigns(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssignsToControl to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToControl rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // Only IfcRelAssignsTasks delegates to another overload. A project order gets its own
         // entity type, and any other control assignment falls to the default, but both continue
         // to the shared code below.
         switch (rel)
         {
            case IFC2X3.IfcRelAssignsTasks relAssignsTasks:
               return relAssignsTasks.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssignsToProjectOrder:
               value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToProjectOrder);
               break;
            default:
               value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToControl);
               break;
         }

         // SetRelAssignsToControl is the helper for this branch, and it is applied to both entity
         // types created in the switch.
         SetRelAssignsToControl(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssignsTasks to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsTasks rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsTasks);
         // TimeForTask is converted only when present, and the result is checked against null
         // alone before it is written.
         if (rel.TimeForTask != null)
         {
            IFCAnyHandle timeForTask = rel.TimeForTask.ToIFCAnyHandle();
            if (timeForTask != null)
               IFCAnyHandleUtil.SetAttribute(value, "TimeForTask", timeForTask);
         }

         // Tasks are finished with the control-level helper, the same one used for project orders
         // and generic control assignments.
         SetRelAssignsToControl(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssignsToResource to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToResource rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToResource);
         // RelatingResource is optional, and the relationship is registered even when the
         // attribute stays unset.
         if (rel.RelatingResource != null)
         {
            IFCAnyHandle resource = rel.RelatingResource.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(resource))
               IFCAnyHandleUtil.SetAttribute(value, "RelatingResource", resource);
         }

         SetRelAssigns(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssignsToActor to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToActor rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // IfcRelOccupiesSpaces changes only the entity type created. Its attributes are set by
         // the same actor code below.
         switch (rel)
         {
            case IFC2X3.IfcRelOccupiesSpaces:
               value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelOccupiesSpaces);
               break;
            default:
               value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToActor);
               break;
         }

         // RelatingActor and ActingRole are converted and set independently, so either one can be
         // missing without affecting the other.
         if (rel.RelatingActor != null)
         {
            IFCAnyHandle actor = rel.RelatingActor.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(actor))
               IFCAnyHandleUtil.SetAttribute(value, "RelatingActor", actor);
         }

         if (rel.ActingRole != null)
         {
            IFCAnyHandle role = rel.ActingRole.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(role))
               IFCAnyHandleUtil.SetAttribute(value, "ActingRole", role);
         }

         // SetRelAssigns is used rather than a control-level helper, so actor assignments share
         // the plain assignment attributes.
         SetRelAssigns(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssignsToGroup to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToGroup rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToGroup);
         // A null RelatingGroup, or one whose conversion yields no value, leaves the attribute
         // unset without stopping registration.
         if (rel.RelatingGroup != null)
         {
            IFCAnyHandle group = rel.RelatingGroup.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(group))
               IFCAnyHandleUtil.SetAttribute(value, "RelatingGroup", group);
         }

         SetRelAssigns(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelDecomposes to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelDecomposes rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // Aggregation and nesting are the two decomposition subtypes routed further, and any
         // other subtype becomes a generic IfcRelDecomposes.
         switch (rel)
         {
            case IFC2X3.IfcRelAggregates relAggregates:
               return relAggregates.ToIFCAnyHandle();
            case IFC2X3.IfcRelNests relNests:
               return relNests.ToIFCAnyHandle();
         }

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelDecomposes);
         SetRelDecomposes(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAggregates to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAggregates rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // Aggregates set no attributes of their own here, so their content comes entirely from
         // SetRelDecomposes.
         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAggregates);
         SetRelDecomposes(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelNests to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelNests rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // Nests follow the aggregate path exactly and differ only in the entity type created.
         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelNests);
         SetRelDecomposes(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssociates to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociates rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         // Eight association subtypes are routed to their own overloads, and only an unmatched
         // object becomes a generic IfcRelAssociates.
         switch (rel)
         {
            case IFC2X3.IfcRelAssociatesClassification relAssociatesClassification:
               return relAssociatesClassification.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociatesDocument relAssociatesDocument:
               return relAssociatesDocument.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociatesLibrary relAssociatesLibrary:
               return relAssociatesLibrary.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociatesMaterial relAssociatesMaterial:
               return relAssociatesMaterial.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociatesProfileProperties relAssociatesProfileProperties:
               return relAssociatesProfileProperties.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociatesAppliedValue relAssociatesAppliedValue:
               return relAssociatesAppliedValue.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociatesApproval relAssociatesApproval:
               return relAssociatesApproval.ToIFCAnyHandle();
            case IFC2X3.IfcRelAssociatesConstraint relAssociatesConstraint:
               return relAssociatesConstraint.ToIFCAnyHandle();
         }

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociates);
         SetRelAssociates(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssociatesClassification to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesClassification rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesClassification);
         // RelatingClassification is converted with no null check on the source reference, and the
         // attribute is written only when the resulting handle has a value.
         IFCAnyHandle relatingClassification = rel.RelatingClassification.ToIFCAnyHandle();
         if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingClassification))
            IFCAnyHandleUtil.SetAttribute(value, "RelatingClassification", relatingClassification);

         // SetRelAssociates supplies the attributes common to all associations and runs after the
         // subtype attribute is set.
         SetRelAssociates(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssociatesDocument to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesDocument rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesDocument);
         // The document reference is converted unconditionally, and an empty result leaves
         // RelatingDocument unset.
         IFCAnyHandle relatingDocument = rel.RelatingDocument.ToIFCAnyHandle();
         if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingDocument))
            IFCAnyHandleUtil.SetAttribute(value, "RelatingDocument", relatingDocument);

         SetRelAssociates(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssociatesLibrary to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesLibrary rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesLibrary);
         // As with documents, the library reference is converted without a source null check, and
         // the attribute is set only when the converted handle has a value.
         IFCAnyHandle relatingLibrary = rel.RelatingLibrary.ToIFCAnyHandle();
         if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingLibrary))
            IFCAnyHandleUtil.SetAttribute(value, "RelatingLibrary", relatingLibrary);

         SetRelAssociates(rel, value);
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }

      /// <summary>
      /// Convert IfcRelAssociatesMaterial to instance of IFCAnyHandle
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesMaterial rel)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(rel.EIN);
         if (value != null) return value;

         value = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesMaterial);
         // The material reference goes through its own ToIFCAnyHandle overload, which can return a
         // cached handle shared by many associations.
         IFCAnyHandle relatingMaterial = rel.RelatingMaterial.ToIFCAnyHandle();
         if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingMaterial))
            IFCAnyHandleUtil.SetAttribute(value, "RelatingMaterial", relatingMaterial);

         SetRelAssociates(rel, value);
         // The association is cached only after its material handle and the common attributes have
         // been set.
         ASExporter.RegisterToCache(rel.EIN, value);
         return value;
      }
   }
}

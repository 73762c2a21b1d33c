using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB.IFC;
using EbInstanceModel;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
   public static partial class RootConverter
   {
      private static readonly HashSet<uint> s_converting = new HashSet<uint>();

      /// <summary>
      /// Convert an IfcElement that stands for a model element: it takes the model element's GUID (when there is
      /// one) before it is written, so the steel product and its handle carry the same GlobalId.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(IFC2X3.IfcElement element, string guid)
      {
         if (!string.IsNullOrEmpty(guid))
            element.GlobalId = new IFC2X3.IfcGloballyUniqueId(guid);
         return element.ToIFCAnyHandle();
      }

      // Entities without a converter of their own are written attribute by attribute, in declaration order.
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcObjectDefinition def) => ToEntityHandle(def);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelDefines rel) => ToEntityHandle(rel);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelConnects rel) => ToEntityHandle(rel);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesProfileProperties rel) => ToEntityHandle(rel);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesAppliedValue rel) => ToEntityHandle(rel);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesApproval rel) => ToEntityHandle(rel);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesConstraint rel) => ToEntityHandle(rel);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcProperty property) => ToEntityHandle(property);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcPhysicalQuantity quantity) => ToEntityHandle(quantity);
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcMeasureWithUnit measure) => ToEntityHandle(measure);

      // Selects convert the entity they hold; a select holding no entity gives null.
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcClassificationNotationSelect select) => ToValue(select.Value) as IFCAnyHandle;
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcDocumentSelect select) => ToValue(select.Value) as IFCAnyHandle;
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcLibrarySelect select) => ToValue(select.Value) as IFCAnyHandle;
      public static IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcMaterialSelect select) => ToValue(select.Value) as IFCAnyHandle;

      /// <summary>
      /// The IfcRoot attributes. OwnerHistory is the export's own, so every written root shares the file's owner
      /// history; the steel model's history is not written.
      /// </summary>
      private static void SetRoot(IFC2X3.IfcRoot root, IFCAnyHandle value)
      {
         IFCAnyHandleUtil.SetAttribute(value, "GlobalId", root.GlobalId?.Value);
         IFCAnyHandleUtil.SetAttribute(value, "OwnerHistory", ExporterCacheManager.OwnerHistoryHandle ?? ToValue(root.OwnerHistory));
         IFCAnyHandleUtil.SetAttribute(value, "Name", root.Name?.Value);
         IFCAnyHandleUtil.SetAttribute(value, "Description", root.Description?.Value);
      }

      private static void SetRelAssigns(IFC2X3.IfcRelAssigns rel, IFCAnyHandle value)
      {
         SetRoot(rel, value);
         SetDeclaredAttributes(rel, value, typeof(IFC2X3.IfcRelAssigns));
      }

      private static void SetRelAssignsToControl(IFC2X3.IfcRelAssignsToControl rel, IFCAnyHandle value)
      {
         SetRelAssigns(rel, value);
         SetDeclaredAttributes(rel, value, typeof(IFC2X3.IfcRelAssignsToControl));
      }

      private static void SetRelDecomposes(IFC2X3.IfcRelDecomposes rel, IFCAnyHandle value)
      {
         SetRoot(rel, value);
         SetDeclaredAttributes(rel, value, typeof(IFC2X3.IfcRelDecomposes));
      }

      private static void SetRelAssociates(IFC2X3.IfcRelAssociates rel, IFCAnyHandle value)
      {
         SetRoot(rel, value);
         SetDeclaredAttributes(rel, value, typeof(IFC2X3.IfcRelAssociates));
      }

      /// <summary>
      /// Writes the instance as an entity of its own type with all its attributes, once: the handle is cached by EIN.
      /// An instance met again while it is being written (a reference cycle) gives null.
      /// </summary>
      private static IFCAnyHandle ToEntityHandle(P21Instance instance)
      {
         IFCAnyHandle value = ASExporter.GetHandleFromCache(instance.EIN);
         if (value != null || !s_converting.Add(instance.EIN)) return value;
         try
         {
            value = ASExporter.EDMFile.CreateInstance(instance.GetType().Name);
            var root = instance as IFC2X3.IfcRoot;
            if (root != null)
               SetRoot(root, value);
            for (Type type = instance.GetType(); type != typeof(P21Instance) && type != typeof(IFC2X3.IfcRoot); type = type.BaseType)
               SetDeclaredAttributes(instance, value, type);
            ASExporter.RegisterToCache(instance.EIN, value);
            return value;
         }
         finally
         {
            s_converting.Remove(instance.EIN);
         }
      }

      private static void SetDeclaredAttributes(P21Instance instance, IFCAnyHandle value, Type declaringType)
      {
         // The written attributes: public fields in declaration order, inverse and read-only ones left out.
         foreach (FieldInfo field in declaringType.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken))
            if (!field.IsDefined(typeof(InverseAttribute), true) && !field.IsInitOnly)
               IFCAnyHandleUtil.SetAttribute(value, field.Name, ToValue(field.GetValue(instance)));
      }

      /// <summary>
      /// An attribute value as the IFC file takes it: entities as handles (roots through their converters), defined
      /// types and selects as what they hold, enumerations as their name, aggregates as lists without unset members.
      /// </summary>
      private static object ToValue(object value)
      {
         switch (value)
         {
            case null:
               return null;
            case IFC2X3.IfcRoot root:
               return root.ToIFCAnyHandle();
            case P21Instance instance:
               return ToEntityHandle(instance);
            case string _:
            case ValueType _ when value.GetType().IsPrimitive:
               return value;
            case IEnumerable list:
               return list.Cast<object>().Select(ToValue).Where(v => v != null).ToList();
         }
         FieldInfo held = value.GetType().GetField("Value");
         return held != null ? ToValue(held.GetValue(value)) : value.ToString();
      }
   }
}

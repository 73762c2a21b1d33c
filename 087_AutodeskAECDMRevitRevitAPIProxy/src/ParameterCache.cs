/*
 * Reads a Revit parameter once, in its constructor, into plain values: its id, definition, flags,
 * storage type and spec type id. It also reads the value field that matches the storage type. The
 * other value fields keep their defaults: 0, null, or -1 for ElementIdValue.
 */
using Autodesk.Revit.DB;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    /// <summary>
    /// Snapshot of one parameter's definition, flags and value, read once from the live parameter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ParameterCache
    {
        internal ParameterCache(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
            this.Id = (int)parameter.Id.Value;
            this.Definition = parameter.Definition;
            this.HasValue = parameter.HasValue;
            // IsVisible is false unless the definition is an InternalDefinition whose Visible flag
            // is set.
            this.IsVisible = parameter.Definition is InternalDefinition internalDef && internalDef.Visible;
            this.IsBuiltInParameter = parameter.isBuiltInParameter();
            this.IsReadOnly = parameter.IsReadOnly;
            this.StorageType = parameter.StorageType;
            // TypeId stays null when GetTypeId returns null.
            this.TypeId = parameter.GetTypeId()?.TypeId;
            // Any other storage type, such as None, reads no value at all.
            switch (this.StorageType)
            {
                case StorageType.Integer:
                    this.IntValue = parameter.AsInteger();
                    break;
                case StorageType.Double:
                    this.DoubleValue = parameter.AsDouble();
                    // AsDouble gives the value in Revit's internal units; this second reading is
                    // kept beside it.
                    this.DoubleInForgeStorageUnit = parameter.AsDoubleInForgeStorageUnit();
                    break;
                case StorageType.String:
                    this.StringValue = parameter.AsString();
                    break;
                case StorageType.ElementId:
                    this.ElementIdValue = parameter.AsElementId().Value;
                    break;
            }
        }

        public int Id { get; }

        public Definition Definition { get; }

        public bool HasValue { get; }

        public bool IsVisible { get; }

        public bool IsBuiltInParameter { get; }

        public bool IsReadOnly { get; }

        public StorageType StorageType { get; }

        public string TypeId { get; }

        public int IntValue { get; }

        public double DoubleValue { get; }

        public double DoubleInForgeStorageUnit { get; }

        public string StringValue { get; }

        /// <summary>
        /// -1 stays only when the storage type is not ElementId, marking an element id that was
        /// never read.
        /// </summary>
        public long ElementIdValue { get; } = -1;
    }
}

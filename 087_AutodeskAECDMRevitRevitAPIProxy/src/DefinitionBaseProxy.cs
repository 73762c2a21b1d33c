/*
 * Wraps a Revit parameter Definition and answers questions about its group and data type. Each
 * answer is computed on the first call through a Lazy created at that moment and then reused, so
 * later changes to the definition are not seen. InternalDefinitionProxy and
 * ExternalDefinitionProxy derive from it to add typed access to the definition.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using System;
using System.Diagnostics.CodeAnalysis;
using Definition = Autodesk.Revit.DB.Definition;
using Autodesk.Revit.DB;


namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    public class DefinitionBaseProxy : IDefinitionProxy
    {
        public Definition Definition { get; }

        /// <summary>
        /// Null until GetGroupTypeId is first called.
        /// </summary>
        private Lazy<string> _groupTypeId;

        private Lazy<string> _dataTypeId;

        private Lazy<bool> _isDataTypeBooleanYesNo;

        private Lazy<bool> _isDataTypeNumber;

        internal DefinitionBaseProxy(Definition definition)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }
            this.Definition = definition;
        }

        public string GetGroupTypeId()
        {
            if (this._groupTypeId == null)
            {
                this._groupTypeId = new Lazy<string>(() =>
                {
                    // Null when the definition has no group type id.
                    return this.Definition.GetGroupTypeId()?.TypeId;
                });
            }
            return this._groupTypeId.Value;
        }

        public string GetDataTypeId()
        {
            if (this._dataTypeId == null)
            {
                this._dataTypeId = new Lazy<string>(() =>
                {
                    // Gives the data type's string id, or null when the definition has no data
                    // type.
                    return this.Definition.GetDataType()?.TypeId;
                });
            }
            return this._dataTypeId.Value;
        }

        public bool IsDataTypeBooleanYesNo()
        {
            if (this._isDataTypeBooleanYesNo == null)
            {
                this._isDataTypeBooleanYesNo = new Lazy<bool>(() =>
                {
                    // Compares ForgeTypeId values, so only the Yes/No boolean spec matches and
                    // every other spec gives false.
                    return this.Definition.GetDataType() == SpecTypeId.Boolean.YesNo;
                });
            }
            return this._isDataTypeBooleanYesNo.Value;
        }

        public bool IsDataTypeNumber()
        {
            if (this._isDataTypeNumber == null)
            {
                this._isDataTypeNumber = new Lazy<bool>(() =>
                {
                    // True only for the plain Number spec; specs such as length or area give
                    // false.
                    return this.Definition.GetDataType() == SpecTypeId.Number;
                });
            }
            return this._isDataTypeNumber.Value;
        }
    }
}

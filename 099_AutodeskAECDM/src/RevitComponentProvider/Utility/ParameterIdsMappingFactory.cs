using System;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;

namespace Autodesk.AECDM.RevitComponentProvider.Utility
{
    /// <summary>
    /// The schema id a host parameter is exported under.
    /// </summary>
    internal class ParameterIdsMapping
    {
        public string ForgeParameterSchemaId { get; }

        public ParameterIdsMapping(string forgeParameterSchemaId)
        {
            ForgeParameterSchemaId = forgeParameterSchemaId;
        }
    }

    internal static class ParameterIdsMappingFactory
    {
        /// <summary>
        /// Built-in parameters drop the version of their host type id, take the name override if one
        /// is listed, then the special schema version for the host's API version, else version
        /// 2.0.0. Local and shared parameters use the id they were registered under; one that was
        /// never registered, or a parameter of unknown type, maps to null.
        /// </summary>
        public static ParameterIdsMapping CreateParameterIdsMapping(IParameterProxy parameter, IParameterUtilProxy parameterUtil, Version revitAPIVersion)
        {
            var typeId = parameter.GetTypeId();
            switch (parameter.GetParameterType())
            {
                case ParameterType.BuiltIn:
                    var hyphenIndex = typeId.LastIndexOf('-');
                    var name = hyphenIndex > 0 ? typeId.Substring(0, hyphenIndex) : typeId;
                    if (parameterUtil.GetParameterSchemaNameOverridesMap().TryGetValue(name, out var overriddenName))
                    {
                        name = overriddenName;
                    }
                    if (parameterUtil.GetSpecialBuiltInParameterSchemaV2(revitAPIVersion).TryGetValue(name, out var specialSchemaId))
                    {
                        return new ParameterIdsMapping(specialSchemaId);
                    }
                    return new ParameterIdsMapping(name + "-2.0.0");
                case ParameterType.Local:
                case ParameterType.Shared:
                    return parameterUtil.TypeIdInRevitToASRTypeId.TryGetValue(typeId, out var registeredId)
                        ? new ParameterIdsMapping(registeredId)
                        : null;
                default:
                    return null;
            }
        }
    }
}

/*
 * Extension helpers for numbering. They turn built-in category and parameter enum values into
 * ElementIds, compare two NumberingParameters, and build the display name of a NumberingParameter
 * by putting a prefix for its type in front of the parameter's definition name.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NumberingUI.Properties;
using System;

namespace Autodesk.NumberingUI
{
    internal static class Extension
    {
        /// <summary>
        /// The enum value is widened to long and used directly as the id value, so built-in
        /// categories map to their negative enum numbers.
        /// </summary>
        public static ElementId ToElementId(this Autodesk.Revit.DB.BuiltInCategory @this)
        {
            return new ElementId((long)@this);
        }

        public static Autodesk.Revit.DB.ElementId ToElementId(this Autodesk.Revit.DB.BuiltInParameter @this)
        {
            return new ElementId((long)@this);
        }

        /// <summary>
        /// Two nulls count as equal and a single null does not. Otherwise only the parameter id and
        /// the numbering type are compared.
        /// </summary>
        public static bool Equal(this Autodesk.Revit.DB.NumberingParameter @this, Autodesk.Revit.DB.NumberingParameter other)
        {
            if (@this == null && other == null)
            {
                return true;
            }

            if (@this == null)
            {
                return false;
            }

            if (other == null)
            {
                return false;
            }

            return @this.ParameterId == other.ParameterId && @this.NumberingParameterType == other.NumberingParameterType;
        }

        public static string ParameterToString(this Autodesk.Revit.DB.NumberingParameter @this, Autodesk.Revit.DB.Document doc)
        {
            String paraName = string.Empty;
            // When no definition is found, paraName stays empty and only the type prefix is
            // returned.
            var def = Autodesk.Revit.DB.InternalDefinition.GetParamDef(doc, @this.ParameterId);
            if (def != null)
            {
                paraName = def.Name;
                // Falls back to the enum member's name when the definition has an empty name and
                // the id value is a defined BuiltInParameter.
                if (string.IsNullOrEmpty(paraName) && Enum.IsDefined(typeof(BuiltInParameter), (BuiltInParameter)@this.ParameterId.Value))
                {
                    paraName = Enum.GetName(typeof(BuiltInParameter), @this.ParameterId.Value);
                }
            }

            switch (@this.NumberingParameterType)
            {
                case NumberingParameterType.Native:
                    return Resource1.NumberingParameterType_Native + paraName;
                case NumberingParameterType.Analytical:
                    return Resource1.NumberingParameterType_Analytical + paraName;
                case NumberingParameterType.FromRoom:
                    return Resource1.NumberingParameterType_FromRoom + paraName;
                case NumberingParameterType.MemberForces:
                    return Resource1.NumberingParameterType_MemberForces + paraName;
                case NumberingParameterType.Physical:
                    return Resource1.NumberingParameterType_Physical + paraName;
                case NumberingParameterType.StructuralSection:
                    return Resource1.NumberingParameterType_StructuralSection + paraName;
                case NumberingParameterType.ToRoom:
                    return Resource1.NumberingParameterType_ToRoom + paraName;
                case NumberingParameterType.StructuralMaterial:
                    return Resource1.NumberingParameterType_StructuralMaterial + paraName;
                case NumberingParameterType.Room:
                    return Resource1.NumberingParameterType_Room + paraName;
                // Types without a prefix here, such as Custom, show the bare parameter name.
                default:
                    return paraName;
            }
        }
    }
}

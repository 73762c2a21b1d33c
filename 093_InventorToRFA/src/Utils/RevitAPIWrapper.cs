/*
 * Collects static helpers around the Revit API: one-line pass-throughs for reference planes,
 * planar faces and plane creation, a mapping from the program's IFC file version to Revit's
 * IFCVersion with a supported flag, and a table from property names to Revit built-in parameters.
 * The methods keep no state and do not call each other, so each can be used on its own.
 */
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Lighting;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System.Collections.Generic;

namespace InventorToRFA.Utils
{
    class RevitAPIWrapper
    {
        static public Reference ReferenceOfReferencePlane(ReferencePlane referencePlane)
        {
            return referencePlane.GetReference();
        }
        /// <summary>
        /// Gives the geometric plane, while ReferenceOfReferencePlane above gives a Reference to
        /// the same reference plane.
        /// </summary>
        static public Plane PlaneOfReferencePlane(ReferencePlane referencePlane)
        {
            return referencePlane.GetPlane();
        }

        static public XYZ NormalOfPlanarFace(PlanarFace planarFace)
        {
            return planarFace.FaceNormal;
        }

        static public Plane CreatePlaneByNormalAndOrigin(Autodesk.Revit.Creation.Application creationApplication, XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// Always assigns revitIFCVersion and returns whether that version is supported. IFC4,
        /// IFC4DTV, IFC2x3 and IFC4x3 map to the Revit version of the same name and return true.
        /// IFC4RV still sets IFCVersion.IFC4RV but returns false. Any other value falls back to
        /// IFC2x3 and returns true, so an unknown version such as a future enum member is exported
        /// as IFC2x3.
        /// </summary>
        static public bool IFCFileVersionSupport(DerivedSubstituteIFCExportSettings.IFCFileVersion ifcFileVersion, out Autodesk.Revit.DB.IFCVersion revitIFCVersion)
        {
            bool isSupported = true;
            // Every branch of the switch below replaces this value, so Default never reaches the
            // caller.
            revitIFCVersion = IFCVersion.Default;
            switch (ifcFileVersion)
            {
                case global::InventorToRFA.DerivedSubstituteIFCExportSettings.IFCFileVersion.IFC4:
                    revitIFCVersion = IFCVersion.IFC4;
                    break;
                case global::InventorToRFA.DerivedSubstituteIFCExportSettings.IFCFileVersion.IFC4DTV:
                    revitIFCVersion = IFCVersion.IFC4DTV;
                    break;
                case global::InventorToRFA.DerivedSubstituteIFCExportSettings.IFCFileVersion.IFC4RV:
                    revitIFCVersion = IFCVersion.IFC4RV;
                    isSupported = false;
                    break;
                case global::InventorToRFA.DerivedSubstituteIFCExportSettings.IFCFileVersion.IFC2x3:
                    revitIFCVersion = IFCVersion.IFC2x3;
                    break;
                case global::InventorToRFA.DerivedSubstituteIFCExportSettings.IFCFileVersion.IFC4x3:
                    revitIFCVersion = IFCVersion.IFC4x3;
                    break;
                default:
                    revitIFCVersion = IFCVersion.IFC2x3;
                    break;
            }
            return (isSupported);
        }

        /// <summary>
        /// Builds a new dictionary on each call, so a caller may add or remove entries without
        /// affecting any other caller. The default string comparer is ordinal and case-sensitive,
        /// so lookups must match each key exactly as written. For example, "Cost" begins with a
        /// capital letter while most keys are all lower case, so "cost" finds nothing.
        /// </summary>
        public static Dictionary<string, BuiltInParameter> GetPropertyNameToBuiltInParameterMap()
        {
            Dictionary<string, BuiltInParameter> propertyNameToBuiltInParameterMap = 
                new Dictionary<string, BuiltInParameter>
            {
                { "description", BuiltInParameter.ALL_MODEL_DESCRIPTION },
                { "manufacturer", BuiltInParameter.ALL_MODEL_MANUFACTURER },
                { "model", BuiltInParameter.ALL_MODEL_MODEL },
                { "url", BuiltInParameter.ALL_MODEL_URL },
                { "Cost", BuiltInParameter.ALL_MODEL_COST },
                { "type_comments", BuiltInParameter.ALL_MODEL_TYPE_COMMENTS },
                { "max_flow", BuiltInParameter.RBS_VAV_MAX_FLOW },
                { "min_flow", BuiltInParameter.RBS_VAV_MIN_FLOW },
                { "construction_type", BuiltInParameter.DOOR_CONSTRUCTION_TYPE },
                { "finish", BuiltInParameter.DOOR_FINISH },
                { "depth", BuiltInParameter.GENERIC_DEPTH },
                { "height", BuiltInParameter.GENERIC_HEIGHT },
                { "width", BuiltInParameter.GENERIC_WIDTH },
                { "lining_thickness", BuiltInParameter.RBS_REFERENCE_LINING_THICKNESS },
                { "insulation_thickness", BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS },
                { "short_circuit_rating", BuiltInParameter.RBS_ELEC_SHORT_CIRCUIT_RATING }, 
                { "panel_name", BuiltInParameter.RBS_ELEC_PANEL_NAME }, 
                { "mounting", BuiltInParameter.RBS_ELEC_MOUNTING }, 
                { "modifications", BuiltInParameter.RBS_ELEC_MODIFICATIONS }, 
                { "max_num1_pole_breakers", BuiltInParameter.RBS_ELEC_MAX_POLE_BREAKERS }, 
                { "mains", BuiltInParameter.RBS_ELEC_MAINS },
                { "enclosure", BuiltInParameter.RBS_ELEC_ENCLOSURE }, 
                { "distribution_system_types", BuiltInParameter.RBS_FAMILY_CONTENT_DISTRIBUTION_SYSTEM }, 
                { "circuit_prefix_separator", BuiltInParameter.RBS_ELEC_CIRCUIT_PREFIX_SEPARATOR }, 
                { "circuit_prefix", BuiltInParameter.RBS_ELEC_CIRCUIT_PREFIX }, 
                { "apparent_load_phaseA", BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASEA }, 
                { "apparent_load_phaseB", BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASEB }, 
                { "apparent_load_phaseC", BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASEC }, 
                { "circuit_namning", BuiltInParameter.RBS_ELEC_CIRCUIT_NAMING },
                { "voltage", BuiltInParameter.RBS_LIGHTFIXTURE_VOLTAGE }, 
                { "wattage", BuiltInParameter.RBS_LIGHTFIXTURE_WATTAGE }, 
                { "vent_connection", BuiltInParameter.PLUMBING_FIXTURES_VENT_CONNECTION },
                { "waste_connection", BuiltInParameter.PLUMBING_FIXTURES_WASTE_CONNECTION },
                { "cw_connection", BuiltInParameter.PLUMBING_FIXTURES_CW_CONNECTION },
                { "hw_connection", BuiltInParameter.PLUMBING_FIXTURES_HW_CONNECTION },
                { "wfu", BuiltInParameter.RBS_PIPE_WFU_PARAM },
                { "hwfu", BuiltInParameter.RBS_PIPE_HWFU_PARAM },
                { "cwfu", BuiltInParameter.RBS_PIPE_CWFU_PARAM },
                { "loss_method", BuiltInParameter.RBS_PIPE_FITTING_LOSS_METHOD_PARAM },
                { "k_coefficient_table", BuiltInParameter.RBS_PIPE_FITTING_LOSS_TABLE_PARAM },
                { "k_coefficient", BuiltInParameter.RBS_PIPE_FITTING_LOSS_KFACTOR_PARAM },
                { "planting_height", BuiltInParameter.PLANTING_HEIGHT },
                { "foundation_length", BuiltInParameter.STRUCTURAL_FOUNDATION_LENGTH },
                { "foundation_width", BuiltInParameter.STRUCTURAL_FOUNDATION_WIDTH },
                { "foundation_thickness", BuiltInParameter.STRUCTURAL_FOUNDATION_THICKNESS },
                { "fire_rating", BuiltInParameter.FIRE_RATING }
            };

            return (propertyNameToBuiltInParameterMap);
        }
    }
}

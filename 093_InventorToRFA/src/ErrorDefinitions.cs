/*
 * Defines the status codes raised during conversion, a record that ties a code to an element, and
 * a mapping from code to severity. ErrorCode is one flat enum split into ranges by marker members.
 * GetStatus reads severity purely from where a code sits between those markers, not from its name.
 * Adding a code therefore means placing it between the right Begin and End pair.
 */
namespace InventorToRFA
{
    public class ErrorDefinitions
    {
        /// <summary>
        /// Records one reported problem: the element id it concerns, its code and free text. The
        /// default struct value has ErrCode ErrorUndefined and null text.
        /// </summary>
        public struct CreatorError
        {
            public CreatorError(uint elementId, ErrorCode errCode, string additionalInformation)
            {
                ElementId = elementId;
                ErrCode = errCode;
                AdditionalInformation = additionalInformation;
            }

            public uint ElementId;
            public ErrorCode ErrCode;
            public string AdditionalInformation;
        }

        public enum Status
        {
            Unknown,
            Information,
            Ok,
            Warning,
            Error
        }

        /// <summary>
        /// Compares enum ordinals with strict bounds, so marker members fall in no range. For
        /// example, ErrorBegin (2) is not greater than itself and is not in the later ranges, so it
        /// yields Unknown, as does ErrorUndefined (0), while ErrorUnknown (3) yields Error.
        /// </summary>
        public static Status GetStatus(ErrorCode errorCode)
        {
            // The ranges do not overlap, so checking for errors first changes no result.
            if (ErrorCode.ErrorBegin < errorCode && errorCode < ErrorCode.ErrorEnd)
                return Status.Error;

            if (ErrorCode.WarningBegin < errorCode && errorCode < ErrorCode.WarningEnd)
                return Status.Warning;

            // Ok (1) sits outside every range and matches only by equality.
            if (ErrorCode.Ok == errorCode)
                return Status.Ok;

            // Every code after InformationBegin and before InformationEnd reports Information,
            // including those whose names start with Warning or Revit.
            if (ErrorCode.InformationBegin < errorCode && errorCode < ErrorCode.InformationEnd)
                return Status.Information;

            return Status.Unknown;
        }

        /// <summary>
        /// Members carry implicit values from 0 upward in declaration order, so inserting one
        /// shifts the number of every later member.
        /// </summary>
        public enum ErrorCode
        {
            ErrorUndefined,
            Ok,
            /// <summary>
            /// Marker member that bounds the error range; it is not itself reported as an error.
            /// </summary>
            ErrorBegin,
            ErrorUnknown,
            ErrorCheckFeatureNotSupportedFeatureType,
            ErrorCheckFeatureNotSupportedSickStatus,
            ErrorCheckFeatureUnexpectedError,
            ErrorCheckFeatureNotSupportedExtentEntity,
            ErrorCheckFeatureNotSupportedToNext,
            ErrorCheckFeatureNotSupportedAllForNewSolid,
            ErrorCheckFeatureNotSupportedAllForJoin,
            ErrorCheckFeatureNotSupportedIntersection,
            ErrorCheckFeatureNotSupportedTaperAngle,
            ErrorCheckFeatureNotSupportedSketchProfile,
            ErrorCheckFeatureNotSupportedAxisBetweenProfile,
            ErrorCheckFeatureNotSupportedRevolveExtent,
            ErrorCheckFeatureNotSupportedSweepType,
            ErrorCheckFeatureNotSupportedSweepOrientation,
            ErrorCheckFeatureNotSupportedSweepSketchPlane,
            ErrorCheckFeatureNotSupportedSweepPath,
            ErrorExtractPart,
            ErrorExtractSketchEntity,
            ErrorExtractSketchPlane,
            ErrorExtractProfileEntity,
            ErrorExtractProfilePath,
            ErrorExtractProfile,
            ErrorExtractPath,
            ErrorExtractPathEntity,
            ErrorExtractReferencePlane,
            ErrorExtractWorkPlane,
            ErrorExtractFace,
            ErrorExtractConicalFace,
            ErrorExtractCylindricalFace,
            ErrorExtractPlanarFace,
            ErrorExtractRevolvedFace,
            ErrorExtractGenericFace,
            ErrorExtractFeatureItem,
            ErrorExtractExtrude,
            ErrorExtractExtrudeDefinition,
            ErrorExtractLoft,
            ErrorExtractPattern,
            ErrorExtractRevolve,
            ErrorExtractRevolveExtent,
            ErrorExtractSweep,
            ErrorExtractSweepNotSupportedPath,
            ErrorExtractSolidBody,
            ErrorExtractConnectorItem,
            ErrorExtractConnector,
            ErrorExtractConnectorDefinition,
            ErrorExtractConnectorGeometry,
            ErrorExtractConnectorLink,
            ErrorExtractAsset,
            ErrorExtractAppearances,
            ErrorExtractBodyAppearance,
            ErrorExtractFeatureAppearance,
            ErrorExtractFaceAppearance,
            ErrorExtractDerivedSubstituteData,
            ErrorExtractDerivedSubstituteGeometries,
            ErrorCreateLine,
            ErrorCreatorArc,
            ErrorCreatorCircle,
            ErrorCreatePlane,
            ErrorCreateSketch,
            ErrorCreateSketchPlane,
            ErrorCreateReferenceCurve,
            ErrorCreateProfile,
            ErrorCreateProfilePath,
            ErrorCreateProfileReference,
            ErrorCreatePath,
            ErrorCreatePathEntity,
            ErrorCreatePathReference,
            ErrorCreateReferencePlane,
            ErrorCreatePlanarFace,
            ErrorCreateConicalFace,
            ErrorCreateCylindricalFace,
            ErrorCreateRevolvedFace,
            ErrorCreateGenericFace,
            ErrorCreateExtrude,
            ErrorCreateLoft,
            ErrorCreatePattern,
            ErrorCreateRevolve,
            ErrorCreateSweep,
            ErrorCreateSweepProfile,
            ErrorCreateSolidBody,
            ErrorCreateConnector,
            ErrorCreateConnectorAttachmentMissing,
            ErrorCreateConnectorLink,
            ErrorCreateConnectorLinkConnectorFail,
            ErrorCreateAsset,
            ErrorCreateMaterial,
            ErrorCreateObjectCreatingNotFinished,
            ErrorCreateDerivedSubstituteGeometries,
            ErrorEnd,
            /// <summary>
            /// ErrorEnd, WarningBegin, WarningEnd and InformationBegin follow each other directly,
            /// so each non-marker code from ErrorBegin through InformationEnd belongs to exactly
            /// one range.
            /// </summary>
            WarningBegin,
            WarningCheckFeatureNotSupportedSurface,
            WarningCreatorParamTypeNotSupported,
            WarningCreatorParamFormulaInvalid,
            WarningEnd,
            InformationBegin,
            WarningExtractorParameter,
            WarningCreatorParamValueOutOfRange,
            WarningCreatorBindParameter,
            WarningExtractorReferencePlane,
            WarningExtractorSketchPlane,
            WarningExtractorExtrude,
            WarningExtractorClassification,
            WarningExtractorModelProperty,
            WarningCreatorUnknown,
            WarningCreatorClassification,
            WarningCreatorModelProperty,
            WarningCreateFamilyAppearance,
            WarningCreateBodyAppearance,
            WarningCreateFeatureAppearance,
            WarningCreateFaceAppearance,
            RevitFailureWarning,
            /// <summary>
            /// The last real code. A new informational code goes before InformationEnd; otherwise
            /// GetStatus returns Unknown for it.
            /// </summary>
            RevitFailureError,
            InformationEnd
        }
        
    }
}

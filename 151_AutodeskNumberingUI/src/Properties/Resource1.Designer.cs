// Resource designer for Resource1.resx: one property per text.
namespace NumberingUI.Properties
{
    using System.Globalization;
    using System.Resources;

    public class Resource1
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("NumberingUI.Properties.Resource1", typeof(Resource1).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string Analytical => ResourceManager.GetString("Analytical", Culture);
        public static string CommonToAllTargetCategories => ResourceManager.GetString("CommonToAllTargetCategories", Culture);
        public static string ElementMatchingRulesTitle => ResourceManager.GetString("ElementMatchingRulesTitle", Culture);
        public static string FromAllCategories => ResourceManager.GetString("FromAllCategories", Culture);
        public static string FromRoom => ResourceManager.GetString("FromRoom", Culture);
        public static string MemberForces => ResourceManager.GetString("MemberForces", Culture);
        public static string NumberingParameterType_Analytical => ResourceManager.GetString("NumberingParameterType_Analytical", Culture);
        public static string NumberingParameterType_FromRoom => ResourceManager.GetString("NumberingParameterType_FromRoom", Culture);
        public static string NumberingParameterType_MemberForces => ResourceManager.GetString("NumberingParameterType_MemberForces", Culture);
        public static string NumberingParameterType_Native => ResourceManager.GetString("NumberingParameterType_Native", Culture);
        public static string NumberingParameterType_Physical => ResourceManager.GetString("NumberingParameterType_Physical", Culture);
        public static string NumberingParameterType_Room => ResourceManager.GetString("NumberingParameterType_Room", Culture);
        public static string NumberingParameterType_StructuralMaterial => ResourceManager.GetString("NumberingParameterType_StructuralMaterial", Culture);
        public static string NumberingParameterType_StructuralSection => ResourceManager.GetString("NumberingParameterType_StructuralSection", Culture);
        public static string NumberingParameterType_ToRoom => ResourceManager.GetString("NumberingParameterType_ToRoom", Culture);
        public static string PartitionMPP_Title => ResourceManager.GetString("PartitionMPP_Title", Culture);
        public static string PartitionMPP_Unassigned => ResourceManager.GetString("PartitionMPP_Unassigned", Culture);
        public static string PartitioningRulesTitle => ResourceManager.GetString("PartitioningRulesTitle", Culture);
        public static string Physical => ResourceManager.GetString("Physical", Culture);
        public static string Room => ResourceManager.GetString("Room", Culture);
        public static string String_CircularDependencyErrorMessage => ResourceManager.GetString("String_CircularDependencyErrorMessage", Culture);
        public static string String_ElementMatchingRulesDescription => ResourceManager.GetString("String_ElementMatchingRulesDescription", Culture);
        public static string String_ErrorOpeningDialog => ResourceManager.GetString("String_ErrorOpeningDialog", Culture);
        public static string String_FormattingDialogDefaultSampleLower => ResourceManager.GetString("String_FormattingDialogDefaultSampleLower", Culture);
        public static string String_FormattingDialogDefaultSampleUpper => ResourceManager.GetString("String_FormattingDialogDefaultSampleUpper", Culture);
        public static string String_FormattingDialogFormattingFirstNumInSeqItem1 => ResourceManager.GetString("String_FormattingDialogFormattingFirstNumInSeqItem1", Culture);
        public static string String_FormattingDialogFormattingFirstNumInSeqItem2 => ResourceManager.GetString("String_FormattingDialogFormattingFirstNumInSeqItem2", Culture);
        public static string String_FormattingDialogFormattingFirstNumInSeqItem3 => ResourceManager.GetString("String_FormattingDialogFormattingFirstNumInSeqItem3", Culture);
        public static string String_GenericAvailableParamsListBox => ResourceManager.GetString("String_GenericAvailableParamsListBox", Culture);
        public static string String_GenericError => ResourceManager.GetString("String_GenericError", Culture);
        public static string String_GenericMatching => ResourceManager.GetString("String_GenericMatching", Culture);
        public static string String_GenericPartitioning => ResourceManager.GetString("String_GenericPartitioning", Culture);
        public static string String_GenericVaries => ResourceManager.GetString("String_GenericVaries", Culture);
        public static string String_GenericWarning => ResourceManager.GetString("String_GenericWarning", Culture);
        public static string String_NamingDialogDuplicatedError => ResourceManager.GetString("String_NamingDialogDuplicatedError", Culture);
        public static string String_NamingDialogErrorInvalidCharactersInName => ResourceManager.GetString("String_NamingDialogErrorInvalidCharactersInName", Culture);
        public static string String_NamingDialogErrorLengthTooLong => ResourceManager.GetString("String_NamingDialogErrorLengthTooLong", Culture);
        public static string String_NamingDialogLengthZeroErrorMC => ResourceManager.GetString("String_NamingDialogLengthZeroErrorMC", Culture);
        public static string String_NamingDialogLengthZeroErrorMI => ResourceManager.GetString("String_NamingDialogLengthZeroErrorMI", Culture);
        public static string String_NamingDialogTitleCopy => ResourceManager.GetString("String_NamingDialogTitleCopy", Culture);
        public static string String_NamingDialogTitleNew => ResourceManager.GetString("String_NamingDialogTitleNew", Culture);
        public static string String_NamingDialogTitleRename => ResourceManager.GetString("String_NamingDialogTitleRename", Culture);
        public static string String_NumberingDialogFilterWarrningInvalidCategoriesTooltip => ResourceManager.GetString("String_NumberingDialogFilterWarrningInvalidCategoriesTooltip", Culture);
        public static string String_NumberingDialogFilterWarrningOnlyInvalidCategoriesTooltip => ResourceManager.GetString("String_NumberingDialogFilterWarrningOnlyInvalidCategoriesTooltip", Culture);
        public static string String_NumberingDialogFilterWarrningTooltip => ResourceManager.GetString("String_NumberingDialogFilterWarrningTooltip", Culture);
        public static string String_NumberingDialogOutputParamWarrningTooltip => ResourceManager.GetString("String_NumberingDialogOutputParamWarrningTooltip", Culture);
        public static string String_NumberingDialogTargetMatching => ResourceManager.GetString("String_NumberingDialogTargetMatching", Culture);
        public static string String_NumberingDialogTargetMatchingPartitioning => ResourceManager.GetString("String_NumberingDialogTargetMatchingPartitioning", Culture);
        public static string String_NumberingDialogTargetPartitioning => ResourceManager.GetString("String_NumberingDialogTargetPartitioning", Culture);
        public static string String_NumberingDialogTemplateStatusDisabled => ResourceManager.GetString("String_NumberingDialogTemplateStatusDisabled", Culture);
        public static string String_NumberingDialogTemplateStatusEnabledNA => ResourceManager.GetString("String_NumberingDialogTemplateStatusEnabledNA", Culture);
        public static string String_NumberingDialogTemplateWarrningTooltip => ResourceManager.GetString("String_NumberingDialogTemplateWarrningTooltip", Culture);
        public static string String_NumberingDialogWarningMC => ResourceManager.GetString("String_NumberingDialogWarningMC", Culture);
        public static string String_NumberingDialogWarningMI => ResourceManager.GetString("String_NumberingDialogWarningMI", Culture);
        public static string String_NumberingSequenceStartingValueBigIntTooltip => ResourceManager.GetString("String_NumberingSequenceStartingValueBigIntTooltip", Culture);
        public static string String_NumberingSequenceStartingValueEmptyStringTooltip => ResourceManager.GetString("String_NumberingSequenceStartingValueEmptyStringTooltip", Culture);
        public static string String_NumberingSequenceStartingValueOnlyLettersTooltip => ResourceManager.GetString("String_NumberingSequenceStartingValueOnlyLettersTooltip", Culture);
        public static string String_NumberingSequenceStartingValuePositiveIntTooltip => ResourceManager.GetString("String_NumberingSequenceStartingValuePositiveIntTooltip", Culture);
        public static string String_NumberingSequenceStartingValueSameCaseTooltip => ResourceManager.GetString("String_NumberingSequenceStartingValueSameCaseTooltip", Culture);
        public static string String_PartitioningRulesDescription => ResourceManager.GetString("String_PartitioningRulesDescription", Culture);
        public static string String_Revit => ResourceManager.GetString("String_Revit", Culture);
        public static string StructuralMaterial => ResourceManager.GetString("StructuralMaterial", Culture);
        public static string StructuralSection => ResourceManager.GetString("StructuralSection", Culture);
        public static string ToRoom => ResourceManager.GetString("ToRoom", Culture);
        public static string Unassigned_PartitionUIName => ResourceManager.GetString("Unassigned_PartitionUIName", Culture);
        public static string UpdateTemplateTransaction => ResourceManager.GetString("UpdateTemplateTransaction", Culture);
    }
}

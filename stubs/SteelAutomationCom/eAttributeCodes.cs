// Stand-in for the steel automation COM library: the attribute codes a role can open for editing.
namespace AstSTEELAUTOMATIONLib
{
    public enum eAttributeCodes
    {
        cMaterial, cCoating, cCommodityCode, cItemNumber, cPrefix, cDrawingNumber, cMaterialIndex, cWeightIndex,
        cProductionPlan, cShowInPartList, cUseMaterial, cUseCoating, cUseDenote, cUseSetType, cUnloadingArea, cAnchoredLength,
        cUserStatistic, cUserStatistic1, cUserText4, cBriefNoteLevel1, cStatisticalDesignation, cStatisticalDesignation1,
        cStatisticalDesignation2, cStatisticalDesignation3, cStatisticalDesignation5, cStatisticalDesignation6,
        cStatisticalDesignation7, cStatisticalDesignation8, cStatisticalDesignation9, cStatisticalDesignation10,
        ltAttributeDenotationPrefix, ltAttributeMainpartPrefix, ltAttributeSecpartPrefix, ltAttributeHiddenInPlanBDimensions,
        ltAttributeHiddenInSideBDimensions, ltAttributeLOffsetFromWP, DoUnfolding, DoBowPartComputation, DoSpringBackComputation
    }
}

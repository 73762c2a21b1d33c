namespace JointDesignUtils
{
    /// <summary>The design code a joint is checked against.</summary>
    public enum DesignSystem { EC3 = 0, IS081B2020 = 1 }

    public enum eBoltThreadCondition { Threaded = 0, NotThreaded = 1 }

    public enum eSlipResistant { UltimateLimitState = 0, ServiceabilityLimitState = 1 }

    public enum eDetailedReportFormat { RTF = 0, HTML = 1 }

    public enum eTextReportFormat { BY_CASE = 0, SHORT = 1 }

    public enum eStandardEN { EN_10025 = 0, EN_10025_5 = 1 }

    public enum eSteel { kExposed = 0, kNotExposed = 1 }

    public enum eBoltsOption { Normal = 0, Preloaded = 1 }

    /// <summary>Result of one check; results are joined with |, so any failure stays.</summary>
    [System.Flags]
    public enum CheckState { kOK = 0, kFailed = 1 }

    /// <summary>The joint families the checks are written for.</summary>
    public enum EC3Joints { SpliceJoint, ClipAngle, EndPlate, BasePlate }
}

/*
 * Checks a bolted or welded splice between two beams for each load case and writes a conclusion
 * report and a detailed report. The host assigns Joint and then calls CheckJoint. CheckJoint loads
 * the module settings, forces and profiles through setDefaultValues, reads the joint parameters
 * into a JointFillerData, and builds six rectangular bolt patterns, one per flange side and one
 * per web side. For every load case it sends each side to a bolt check or a weld check, and each
 * of those adds plate, flange and web section checks, OR-ing its status into the joint result.
 * Index 0 of the profile data, materials and efforts refers to the first input beam (the "left" or
 * "1stBeam" side) and index 1 to the second. setDefaultValues must run before the pattern builders
 * and checks, because they read the hole tolerance, the efforts and the profile data it fills.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using System;
using System.Runtime.InteropServices;
using UnitsManager = JointDesignUtils.UnitsManager;

namespace EC3JointDesign
{
    /// <summary>
    /// The class is exposed to COM under this fixed GUID, so COM clients locate it by that
    /// identifier; changing the GUID changes the identity they look up.
    /// </summary>
    [ComVisible(true)]
    [Guid("E6A99AAB-99C2-441d-8588-F379DFC0934D")]

    public class SpliceJointDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Created anew in each CheckJoint call and read through GenericString; it is null until
        /// the first CheckJoint, so no formatting helper may run before that call.
        /// </summary>
        private UnitFormattableString m_UnitFormattableString;
        /// <summary>
        /// Value holder for all joint parameters, filled field by field in readFillerData and then
        /// passed by value to every helper, so a callee's changes never reach its caller. Fields
        /// tagged 1stBeam belong to input object 0 and the left-side checks, 2ndBeam fields to
        /// input object 1 and the right-side checks, and Top/Bottom fields to the upper and lower
        /// flange plates.
        /// </summary>
        struct JointFillerData
        {
            /// <summary>
            /// Selects which parts CheckJoint checks: the top flange for 1, 3 or 4, the bottom
            /// flange for 1, 3 or 5, and the web for every value except 3. The value 1 also
            /// switches M and N to being shared out by the area and inertia ratios of
            /// SpliceJointEffortDistribution.
            /// </summary>
            public int nTypeOfSplice;
            public double dDistWebPlateFromTop;
            public double dLengthWebPlate1stBeam;
            public double dLengthWebPlate2ndBeam;
            public double dWidthWebPlate;
            public double dThicknessWebPlate;
            /// <summary>
            /// In CheckJoint, 0 bolts both web sides, 1 bolts the left side and welds the right, 2
            /// bolts the right and welds the left, and any other value welds both.
            /// GetBoltProperties uses the same mapping when it lists the web bolt groups.
            /// </summary>
            public int nWebPlateConnectionType;
            /// <summary>
            /// The value 0 gives the web bolts two shear planes and two identical connection
            /// objects in checkBoltsOnWeb; any other value gives one of each.
            /// </summary>
            public int nWebPlateSide;
            /// <summary>
            /// The values 2 and 3 place the web bolt group from dDistWebPlateFromTop. Any other
            /// value centres the group on the profile height and treats dDistWebPlateFromTop as a
            /// shift from that centre.
            /// </summary>
            public int nWebPlateAlignment;
            /// <summary>
            /// Used only with web alignment 2 or 3. The value 1 takes dDistWebPlateFromTop directly
            /// as the top offset of the first bolt line; any other value adds
            /// dWebBoltsEdgeDistFromEdges to it.
            /// </summary>
            public int nDistanceRelation;
            public double dWebBoltsEdgeDist1stBeam;
            public double dWebBoltsIntermDist1stBeam;
            public double dWebBoltsPlaneDist1stBeam;
            public double dWebBoltsEdgeDistFromEdges;
            public double dWebBoltsIntermDist;
            public double dWebBoltsEdgeDist2ndBeam;
            public double dWebBoltsIntermDist2ndBeam;
            public double dWebBoltsPlaneDist2ndBeam;
            public double dWebBoltsDiameter;
            public string sWebBoltsStandard;
            public string sWebBoltsMaterial;
            public string sWebBoltsSet;
            public int nWebBoltsNoCols1stBeam;
            public int nWebBoltsNoRows;
            public int nWebBoltsNoCols2ndBeam;
            public double dFlangeBoltsEdgeDist1stBeamTop;
            public double dFlangeBoltsIntermDist1stBeamTop;
            public double dFlangeBoltsPlaneDist1stBeamTop;
            public double dFlangeBoltsEdgeDistFromEdgesTop;
            public double dFlangeBoltsIntermDistTop;
            public double dFlangeBoltsGaugeDistTop;
            public double dFlangeBoltsEdgeDist2ndBeamTop;
            public double dFlangeBoltsIntermDist2ndBeamTop;
            public double dFlangeBoltsPlaneDist2ndBeamTop;
            public double dFlangeBoltsDiameterTop;
            public string sFlangeBoltsStandardTop;
            public string sFlangeBoltsMaterialTop;
            public string sFlangeBoltsSetTop;
            public int nFlangeBoltsNoCols1stBeamTop;
            public int nFlangeBoltsNoCols2ndBeamTop;
            public int nFlangeBoltsNoRowsTop;
            public double dFlangeBoltsEdgeDist1stBeamBottom;
            public double dFlangeBoltsIntermDist1stBeamBottom;
            public double dFlangeBoltsPlaneDist1stBeamBottom;
            public double dFlangeBoltsEdgeDistFromEdgesBottom;
            public double dFlangeBoltsIntermDistBottom;
            public double dFlangeBoltsGaugeDistBottom;
            public double dFlangeBoltsEdgeDist2ndBeamBottom;
            public double dFlangeBoltsIntermDist2ndBeamBottom;
            public double dFlangeBoltsPlaneDist2ndBeamBottom;
            public double dFlangeBoltsDiameterBottom;
            public string sFlangeBoltsStandardBottom;
            public string sFlangeBoltsMaterialBottom;
            public string sFlangeBoltsSetBottom;
            public int nFlangeBoltsNoCols1stBeamBottom;
            public int nFlangeBoltsNoCols2ndBeamBottom;
            public int nFlangeBoltsNoRowsBottom;
            public double dFlangePlateThicknessTop;
            public double dFlangePlateThicknessBottom;
            public double dFlangePlateWidthTop;
            public double dFlangePlateWidthBottom;
            public double dFlangePlateDistFromEdgeTop;
            public double dFlangePlateDistFromEdgeBottom;
            /// <summary>
            /// The value 1 lets Calculate_dFvRd derive a reduction factor from the reinforcement
            /// plate thickness; any other value skips that branch.
            /// </summary>
            public int nWebReinforcedPlate;
            /// <summary>
            /// The value 1 adds inner plates. Flange bolts then get two shear and two friction
            /// planes, the inner plate areas join the gross, net, tension and shear areas, and weld
            /// and strength checks take the weakest of the outer plate, inner plate and beam
            /// values.
            /// </summary>
            public int nCreateInnerPlates;
            public double dInnerPlatesThicknessTop;
            public double dInnerPlatesThicknessBottom;
            public double dInnerPlatesWidthTop;
            public double dInnerPlatesWidthBottom;
            public double dInnerPlatesDistFromEdgeTop;
            public double dInnerPlatesDistFromEdgeBottom;
            public double dInnerPlatesDistFromEdge1stBeamTop;
            public double dInnerPlatesDistFromEdge2ndBeamTop;
            public double dInnerPlatesDistFromEdge1stBeamBottom;
            public double dInnerPlatesDistFromEdge2ndBeamBottom;
            /// <summary>
            /// Per flange side: 1 welds the right (2ndBeam) side and bolts the left, 2 bolts the
            /// right and welds the left, 3 welds both, and any other value bolts both. The Bottom
            /// field follows the same mapping.
            /// </summary>
            public int nFlangePlateConnectionTypeTop;
            public int nFlangePlateConnectionTypeBottom;
            public double dWeldsWebPlate1stBeam;
            public double dWeldsWebPlate2ndBeam;
            public double dWeldsTopFlangePlate1stBeam;
            public double dWeldsTopFlangePlate2ndBeam;
            public double dWeldsBottomFlangePlate1stBeam;
            public double dWeldsBottomFlangePlate2ndBeam;
            public double dFlangePlateLength1stBeamTop;
            public double dFlangePlateLength2ndBeamTop;
            public double dFlangePlateLength1stBeamBottom;
            public double dFlangePlateLength2ndBeamBottom;
            public double dInnerPlatesLengthTop;
            public double dInnerPlatesLengthBottom;
            public double dGapTo1stBeam;
            public double dGapTo2ndBeam;
            /// <summary>
            /// Stagger types passed on as StaggerType. Any non-zero value makes
            /// CalculateBoltsNumber reduce the bolt count, and the check then treats the group as
            /// one row of that many bolts.
            /// </summary>
            public int nZigZagWebBeam1;
            public int nZigZagWebBeam2;
            public int nZigZagFlangeTopBeam1;
            public int nZigZagFlangeTopBeam2;
            public int nZigZagFlangeDownBeam1;
            public int nZigZagFlangeDownBeam2;

        };

        /// <summary>
        /// The joint whose input objects, parameters and created objects every check reads. Only
        /// InitializeDesignModuleData tests it for null; the other members dereference it directly,
        /// so it must be set first.
        /// </summary>
        private StressModuleJoint m_joint = null;

        /// <summary>
        /// Assigned only by setDefaultValues(true) when a created plate with the matching role name
        /// is found, and never reset there, so they keep their earlier value (0 at start)
        /// otherwise. Calculate_dFvRd compares them with one third of the bolt diameter.
        /// </summary>
        private double dThicknessRightReinforcementPlate = 0;
        private double dThicknessLeftReinforcementPlate = 0;

        /// <summary>
        /// Dialog pages created on demand by GetUserPages, GetUserTorsorsPage and
        /// GetUserSettingsPages, and disposed and cleared by FreeUserPages and FreeUserTorsorsPage.
        /// </summary>
        private DesignSystem m_DesignSystem;
        private TorsorsDlg m_pTorsorsPage;
        private SimpleTorsorsDlg m_SimpleTorsorsPage;
        private SettingsDlg m_SettingsPage;

        /// <summary>
        /// Module settings. The constructor gives placeholder values; setDefaultValues replaces
        /// each one from the joint's module data before any check uses it. m_SlipResistant has no
        /// constructor value and stays at its enum default until then.
        /// </summary>
        private eBoltThreadCondition m_BoltThreadCondition;
        private eSlipResistant m_SlipResistant;
        private eDetailedReportFormat m_DetailedReportFormat;
        private eTextReportFormat m_ConclusionReportFormat;
        private eStandardEN m_StandardEN;
        private eSteel m_Steel;
        private eBoltsOption m_BoltsOption;
        private eDisplayOptions m_DisplayOptions;
        /// <summary>
        /// Friction coefficient derived in setDefaultValues from the stored friction class through
        /// Utils.getFrictionCoefficient; 0.5 applies only until that happens.
        /// </summary>
        private double m_dFrictionCoefficient;

        private int m_nRecalculateSimpleMaxTorsor;
        /// <summary>
        /// Filled together by Utils.computeTheEfforts. CheckJoint reads m_sCaseName[i], m_dfM[i],
        /// m_dfN[i] and m_dfV[i] with the same load-case index, so the four arrays must have equal
        /// lengths.
        /// </summary>
        private string[] m_sCaseName;
        private double[] m_dfM = null;
        private double[] m_dfN = null;
        private double[] m_dfV = null;
        /// <summary>
        /// Weld sizes for the report summary. The weld checks append an entry only while checking
        /// load case index 0, so one CheckJoint call adds each checked weld once. The list is
        /// created in the constructor and only appended to in the methods shown.
        /// </summary>
        private System.Collections.Generic.List<WeldInfo> m_WeldsThickness;

        /// <summary>
        /// Plate materials built in setDefaultValues from the default material name, or from the
        /// material of the matching created plate when checking. Their Fu and Fy feed the strength
        /// formulas.
        /// </summary>
        private Material m_TopFlangePlateMaterial;
        private Material m_BottomFlangePlateMaterial;
        private Material m_TopInnerPlateMaterial;
        private Material m_BottomInnerPlateMaterial;
        private Material m_WebPlateMaterial;

        /// <summary>
        /// Added to the bolt diameter to size the holes in every getBoltPattern method. It is read
        /// in setDefaultValues, so those builders must run after it.
        /// </summary>
        private double m_dfHoleTolerance;

        /// <summary>
        /// Holds two entries built at the beam intersection point: [0] from input object 0 for
        /// left-side checks and [1] from input object 1 for right-side checks.
        /// </summary>
        private ProfileData[] m_ProfilesData;

        /// <summary>
        /// Built in CheckJoint from input object 1 (Right) and input object 0 (Left). Their area
        /// and inertia ratios are read only in the nTypeOfSplice == 1 branches of the checks.
        /// </summary>
        private SpliceJointEffortDistribution m_SpliceEff_Right;
        private SpliceJointEffortDistribution m_SpliceEff_Left;

        /// <summary>
        /// Gives every setting a starting value so the object is usable before a check.
        /// setDefaultValues overwrites these from the joint's stored data.
        /// </summary>
        public SpliceJointDesign()
        {
            m_DesignSystem = DesignSystem.IS081B2020;
            m_nRecalculateSimpleMaxTorsor = 0;
            m_BoltThreadCondition = eBoltThreadCondition.Threaded;
            m_DetailedReportFormat = eDetailedReportFormat.RTF;
            m_ConclusionReportFormat = eTextReportFormat.BY_CASE;
            m_StandardEN = eStandardEN.EN_10025;
            m_Steel = eSteel.kExposed;
            m_BoltsOption = eBoltsOption.Normal;
            m_DisplayOptions = eDisplayOptions.Detailed;
            m_dFrictionCoefficient = 0.5;

            m_dfHoleTolerance = 0;

            m_WeldsThickness = new System.Collections.Generic.List<WeldInfo>();

            m_SpliceEff_Right = null;
            m_SpliceEff_Left = null;
        }

        ~SpliceJointDesign()
        {
        }

        /// <summary>
        /// The host assigns the joint here before calling the page, report-name or check methods,
        /// which read it without a null test.
        /// </summary>
        public StressModuleJoint Joint
        {
            get
            {
                return m_joint;
            }
            set
            {
                m_joint = value;
            }
        }


        public string ModuleName
        {
            get { return "EC3 Design"; }
        }

        /// <summary>
        /// The getter returns a fixed string and the setter discards its value, so the standard
        /// cannot be changed through this property.
        /// </summary>
        public string Standard
        {
            get { return "Standard"; }
            set
            {
            }
        }

        /// <summary>
        /// Always reports the engine as available; this module needs no external check before
        /// CheckJoint.
        /// </summary>
        public bool DesignEngineAvailable()
        {
            return true;
        }

        /// <summary>
        /// Export is not offered: GetProcessingModes reports it as unavailable and this method does
        /// nothing but return kNotChecked.
        /// </summary>
        public eJointStatus ExportJoint()
        {
            return eJointStatus.kNotChecked;
        }

        /// <summary>
        /// Returns without work when no joint is attached; otherwise Utils initialises the joint's
        /// module data for this module.
        /// </summary>
        public void InitializeDesignModuleData()
        {
            if (m_joint == null)
                return;

            Utils.InitializeEC3JointDesignData(m_joint, this);
        }

        /// <summary>
        /// Disposes the torsors and settings pages and nulls the fields, so a second call finds
        /// nothing to free. The simple torsors page is left to FreeUserTorsorsPage.
        /// </summary>
        public void FreeUserPages()
        {
            if (m_pTorsorsPage != null)
            {
                m_pTorsorsPage.Dispose();
                m_pTorsorsPage = null;
            }
            if (m_SettingsPage != null)
            {
                m_SettingsPage.Dispose();
                m_SettingsPage = null;
            }
        }

        /// <summary>
        /// Counterpart of GetUserTorsorsPage; disposes and clears only that page.
        /// </summary>
        public void FreeUserTorsorsPage()
        {
            if (m_SimpleTorsorsPage != null)
            {
                m_SimpleTorsorsPage.Dispose();
                m_SimpleTorsorsPage = null;
            }
        }

        /// <summary>
        /// Hands back a fixed feature key and always reports success.
        /// </summary>
        public bool GetFeatureName(ref string FeatureName)
        {
            FeatureName = "JOINT_DESIGN_EC3";
            return true;
        }

        public void InvalidFeature(int reserved)
        {
        }

        /// <summary>
        /// Empty name because export is not offered.
        /// </summary>
        public string GetExportName()
        {
            return "";
        }

        public string GetImportName()
        {
            return "";
        }

        /// <summary>
        /// Chooses the extension of the last report from the stored report format. As a side effect
        /// it also sets m_DetailedReportFormat.
        /// </summary>
        public string GetLastReportFilename(bool bQuickReportFilename)
        {
            // The quick report is always the .txt file that CheckJoint writes as the conclusion
            // report.
            if (bQuickReportFilename)
                return m_joint.GetModuleOutputFileName(this) + ".txt";


            // Reads the stored ReportFormat value, with the defaults provider value given as the
            // fallback. setDefaultValues reads the same key.
            int value = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            switch (value)
            {
                case (int)eDetailedReportFormat.RTF:
                    m_DetailedReportFormat = eDetailedReportFormat.RTF;
                    return m_joint.GetModuleOutputFileName(this) + ".rtf";

                // Any stored value other than RTF selects HTML, matching CheckJoint, which writes
                // an .html file whenever the format is not RTF.
                default:
                    m_DetailedReportFormat = eDetailedReportFormat.HTML;
                    return m_joint.GetModuleOutputFileName(this) + ".html";
            }
        }

        /// <summary>
        /// Only checking and load-case use are offered; presize, import and export are reported
        /// unavailable, and their methods just return kNotChecked or empty names.
        /// </summary>
        public void GetProcessingModes(out bool bCheckAvailable,
                                       out bool bPresizeAvailable,
                                       out bool bImportAvailable,
                                       out bool bExportAvailable,
                                       out bool bUseLoadCasesAvailable)

        {
            bCheckAvailable = true;
            bPresizeAvailable = false;
            bImportAvailable = false;
            bExportAvailable = false;
            bUseLoadCasesAvailable = true;
        }

        /// <summary>
        /// Creates the torsors dialog, binds it to this module, and hands its window handle to the
        /// host as a rule page. FreeUserPages disposes it later.
        /// </summary>
        public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            //Init Torsors page
            //
            m_pTorsorsPage = new TorsorsDlg(true);
            m_pTorsorsPage.setJoint(this);

            // The rule page comes from the joint. Its title is a numeric prompt id that is passed
            // through unchanged.
            RulePage torsorsRulePage = m_joint.CreateRulePage();
            torsorsRulePage.title = 88136;
            // The host embeds the dialog through this window handle, so the dialog must stay alive
            // until FreeUserPages runs.
            torsorsRulePage.hWnd = m_pTorsorsPage.Handle.ToInt32();
            pagesRet.Add(torsorsRulePage);
            return;
        }

        /// <summary>
        /// Same pattern as GetUserPages for the settings dialog. The sheet prompt and the page
        /// title use the same prompt id.
        /// </summary>
        public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
        {
            // Sets the prompt of the whole property sheet, not only of this page.
            pPropSheetData.SheetPrompt = 88140;

            m_SettingsPage = new SettingsDlg();
            m_SettingsPage.setJoint(this);

            RulePage settingsRulePage = m_joint.CreateRulePage();
            settingsRulePage.title = 88140;
            settingsRulePage.hWnd = m_SettingsPage.Handle.ToInt32();
            pagesSettingsRet.Add(settingsRulePage);
        }

        /// <summary>
        /// Unlike GetUserPages, fills the window handle of a page the caller supplies instead of
        /// adding a new page to a list.
        /// </summary>
        public void GetUserTorsorsPage(RulePage pageRet)
        {
            m_SimpleTorsorsPage = new SimpleTorsorsDlg(true);
            m_SimpleTorsorsPage.setJoint(this);

            // The handle is the only link between the host page and the dialog;
            // FreeUserTorsorsPage disposes the dialog afterwards.
            pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
        }

        public eJointStatus ImportJoint()
        {
            return eJointStatus.kNotChecked;
        }

        /// <summary>
        /// Loads every module setting from the joint, computes the per-case efforts, builds the two
        /// profile records and resolves the plate materials. With bUsedForChecking set it also
        /// reads the actual materials and reinforcement plate thicknesses from the created objects.
        /// bShowLoadCaseName comes back false when the only load case is a "SimpleMax" one;
        /// CheckJoint discards this flag.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            bShowLoadCaseName = true;
            m_DesignSystem = DesignSystem.IS081B2020;
            // Utils may replace the IS081B2020 value just set with the design system stored on the
            // joint; the reset keeps an earlier run's choice from carrying over.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Each setting is read with a fallback value, so a joint that never stored one still
            // gets a defined setting.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (int)eBoltThreadCondition.Threaded);
            m_ConclusionReportFormat = (eTextReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "StandardEN", (int)eStandardEN.EN_10025);
            m_BoltsOption = (eBoltsOption)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltsOption", (int)eBoltsOption.Normal);
            m_SlipResistant = (eSlipResistant)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "SlipResistant", (int)eSlipResistant.UltimateLimitState);
            m_Steel = (eSteel)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "Exposed", (int)eSteel.kExposed);
            // The friction class is stored as an index and turned into a coefficient right away,
            // so later checks only see m_dfFrictionCoefficient.
            int nFrictionClass = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "FrictionClass", 0);
            m_dFrictionCoefficient = Utils.getFrictionCoefficient(nFrictionClass);
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Fills M, N and V and the case names from the joint's load cases, in simple or
            // detailed torsor mode as the joint specifies. Every check later indexes these arrays.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
            // A single case whose name starts with "SimpleMax" has its name hidden.
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                bShowLoadCaseName = false;

            IPoint3d ip;
            // The intersection of the input objects is the shared reference point for both
            // ProfileData records.
            Utils.getIntersectionPoint(m_joint.InputObjects, out ip, null);

            // Exactly two records are built, and both input objects are cast to IBeam. CheckJoint
            // checks that there are exactly two input objects before calling this method.
            m_ProfilesData = new ProfileData[2];
            for (int i = 0; i < 2; i++)
            {
                m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], ip);
            }

            // Every plate starts with the default material name, so a plate without a matching
            // created object is checked with the default material.
            string sDefaultMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
            string sMatFlangeTop = sDefaultMaterial;
            string sMatFlangeBottom = sDefaultMaterial;
            string sMatInnerTop = sDefaultMaterial;
            string sMatInnerBottom = sDefaultMaterial;
            string sMatWeb = sDefaultMaterial;
            // The hole tolerance is read again on each call, so a changed default applies from the
            // next check on.
            m_dfHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");

            // Only checking scans the created plates; other callers keep the default material
            // names and leave the reinforcement thicknesses untouched.
            if (bUsedForChecking)
            {
                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string Name = m_joint.CreatedObjects[i].RoleObject.Name.ToString();
                    // Each plate family is recognised by one of two role names. If both are
                    // present, the plate that comes later in CreatedObjects supplies the material.
                    // Plate#3 and Plate#4 supply the left and right reinforcement thicknesses.
                    if (Name == "Plate#13" || Name == "Plate#9")
                        sMatFlangeTop = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                    else if (Name == "Plate#14" || Name == "Plate#10")
                        sMatFlangeBottom = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                    else if (Name == "Plate#5" || Name == "Plate#6")
                        sMatInnerTop = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                    else if (Name == "Plate#7" || Name == "Plate#8")
                        sMatInnerBottom = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                    else if (Name == "Plate#11" || Name == "Plate#12")
                        sMatWeb = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                    else if (Name == "Plate#3")
                        dThicknessLeftReinforcementPlate = ((IPlate)m_joint.CreatedObjects[i]).Thickness;
                    else if (Name == "Plate#4")
                        dThicknessRightReinforcementPlate = ((IPlate)m_joint.CreatedObjects[i]).Thickness;
                }
            }

            // The Material objects are built from the resolved names; their Fu and Fy drive the
            // plate strengths in every verification.
            m_TopFlangePlateMaterial = new Material(sMatFlangeTop);
            m_BottomFlangePlateMaterial = new Material(sMatFlangeBottom);
            m_TopInnerPlateMaterial = new Material(sMatInnerTop);
            m_BottomInnerPlateMaterial = new Material(sMatInnerBottom);
            m_WebPlateMaterial = new Material(sMatWeb);
        }

        /// <summary>
        /// Runs the whole design check and writes the reports. It returns kNotChecked when there
        /// are not exactly two input objects or the input forces are rejected; otherwise it returns
        /// the OR of every partial status.
        /// </summary>
        public eJointStatus CheckJoint()
        {
            eJointStatus result = eJointStatus.kNotChecked;

            // Every later step reads InputObjects[0] and [1] as beams, so anything other than two
            // objects ends the check before a report is made.
            if (m_joint.InputObjects.Count != 2) return result;

            // Starts from success; each partial check ORs in kSuccess or kError, so a later
            // success cannot clear bits that an earlier failure set.
            result = eJointStatus.kSuccess;

            // The report formats its values with the joint's unit settings.
            JointDesignReport myReport = new JointDesignReport(new UnitsManager(m_joint.Units));

            myReport.Name = Prompts.Instance["SpliceJoint_ReportTitle"];
            // Must come before the report sections and bolt patterns below, which read the
            // efforts, profile data, materials and hole tolerance it fills.
            setDefaultValues(true, out _);

            // Right uses input object 1 and Left uses input object 0, the same sides as
            // m_ProfilesData[1] and [0].
            m_SpliceEff_Right = new SpliceJointEffortDistribution((IBeam)(m_joint.InputObjects[1]));
            m_SpliceEff_Left = new SpliceJointEffortDistribution((IBeam)(m_joint.InputObjects[0]));

            // GenericString returns this formatter, so it must exist before the first
            // GenericString.Format call.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            myReport.SubTitle = Prompts.Instance["Standard"];
            myReport.AddDescription(Prompts.Instance["SpliceJoint_ReportTitle"] + " " + Prompts.Instance["Description"]);

            // The two connected elements are labelled with the same prompt text followed by " 1"
            // and " 2".
            UtilsBase.addConnectedElements(myReport, m_joint, m_UnitFormattableString, new System.Collections.Generic.List<string> { AstCrtlDb.Instance.readUPS_PRP(96842) + " 1", AstCrtlDb.Instance.readUPS_PRP(96842) + " 2" });
            UtilsBase.addForcesAtEdges();

            UtilsBase.addLoadingCases(myReport, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
            // Rejected forces end the check with kNotChecked and no report files are written.
            if (!UtilsBase.checkInputForces(myReport, m_joint, this, m_DetailedReportFormat, m_sCaseName))
                return eJointStatus.kNotChecked;

            UtilsBase.addJointDescription(myReport, this, m_UnitFormattableString);
            UtilsBase.addJointDetailPictures(myReport, m_joint, this, m_DetailedReportFormat, "EC3SpliceJoint_NSAModule");

            // readFillerData assigns every field, so the empty struct built here serves only as an
            // initial value.
            JointFillerData fillerData = new JointFillerData();
            readFillerData(out fillerData);

            // These empty patterns are replaced right away, because each getBoltPattern method
            // assigns its out parameter.
            RectangularBoltPattern BoltPatternRightTopFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            RectangularBoltPattern BoltPatternLeftTopFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            RectangularBoltPattern BoltPatternRightBottomFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            RectangularBoltPattern BoltPatternLeftBottomFlange = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            RectangularBoltPattern BoltPatternRightWeb = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);
            RectangularBoltPattern BoltPatternLeftWeb = new RectangularBoltPattern(m_DesignSystem, 0, 0, 0.0, 0);

            // Patterns for all six sides are built once and reused for every load case, since they
            // depend only on joint parameters.
            getBoltPatternOnRightTopFlange(fillerData, out BoltPatternRightTopFlange);
            getBoltPatternOnLeftTopFlange(fillerData, out BoltPatternLeftTopFlange);
            getBoltPatternOnRightBottomFlange(fillerData, out BoltPatternRightBottomFlange);
            getBoltPatternOnLeftBottomFlange(fillerData, out BoltPatternLeftBottomFlange);
            getBoltPatternOnWebRight(fillerData, out BoltPatternRightWeb);
            getBoltPatternOnWebLeft(fillerData, out BoltPatternLeftWeb);

            // Each index i selects one load case; the checks read m_dfM[i], m_dfN[i] and m_dfV[i]
            // and only record welds when i is 0.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                myReport.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));
                // The top flange is checked for splice types 1, 3 and 4. The connection type then
                // decides weld or bolt checks per side, the right side being the 2ndBeam side.
                if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 4)
                {
                    // Connection type 1 or 3 welds the right top flange plate; any other value
                    // bolts it.
                    if (fillerData.nFlangePlateConnectionTypeTop == 1 || fillerData.nFlangePlateConnectionTypeTop == 3)
                        result |= checkWeldsOnFlange(myReport, BoltPatternRightTopFlange, fillerData, i, true, true);
                    else
                        result |= checkBoltsOnFlange(myReport, BoltPatternRightTopFlange, fillerData, i, true, true);

                    // Connection type 2 or 3 welds the left top flange plate; any other value
                    // bolts it.
                    if (fillerData.nFlangePlateConnectionTypeTop == 2 || fillerData.nFlangePlateConnectionTypeTop == 3)
                        result |= checkWeldsOnFlange(myReport, BoltPatternLeftTopFlange, fillerData, i, true, false);
                    else
                        result |= checkBoltsOnFlange(myReport, BoltPatternLeftTopFlange, fillerData, i, true, false);
                }

                // The bottom flange is checked for splice types 1, 3 and 5 and uses the same
                // weld/bolt mapping as the top flange.
                if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 5)
                {
                    if (fillerData.nFlangePlateConnectionTypeBottom == 1 || fillerData.nFlangePlateConnectionTypeBottom == 3)
                        result |= checkWeldsOnFlange(myReport, BoltPatternRightBottomFlange, fillerData, i, false, true);
                    else
                        result |= checkBoltsOnFlange(myReport, BoltPatternRightBottomFlange, fillerData, i, false, true);

                    if (fillerData.nFlangePlateConnectionTypeBottom == 2 || fillerData.nFlangePlateConnectionTypeBottom == 3)
                        result |= checkWeldsOnFlange(myReport, BoltPatternLeftBottomFlange, fillerData, i, false, false);
                    else
                        result |= checkBoltsOnFlange(myReport, BoltPatternLeftBottomFlange, fillerData, i, false, false);
                }

                // Every splice type except 3 has a web plate to check.
                if (fillerData.nTypeOfSplice != 3)
                {
                    // Web connection type 0 or 2 bolts the right web side; any other value welds
                    // it.
                    if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 2)
                        result |= checkBoltsOnWeb(myReport, BoltPatternRightWeb, fillerData, i, true);
                    else
                        result |= checkWeldsOnWeb(myReport, BoltPatternRightWeb, fillerData, i, true);

                    // Web connection type 0 or 1 bolts the left web side; any other value welds
                    // it.
                    if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 1)
                        result |= checkBoltsOnWeb(myReport, BoltPatternLeftWeb, fillerData, i, false);
                    else
                        result |= checkWeldsOnWeb(myReport, BoltPatternLeftWeb, fillerData, i, false);
                }
            }

            // The summary sections follow all load cases, so m_WeldsThickness already holds the
            // welds recorded during case 0.
            UtilsBase.SetParametersConnectionCapacity(m_joint, this, myReport);
            EC3Utils.addWeldsThickness(myReport, m_UnitFormattableString, m_WeldsThickness);
            // The bolt list is built from the same splice and connection types that selected the
            // bolt checks above.
            EC3Utils.addBoltProperties(myReport, m_UnitFormattableString, GetBoltProperties(fillerData), false);
            UtilsBase.addConclusion(myReport, result);

            myReport.SetDisplayFormula(m_DisplayOptions);
            myReport.SetSupportMathMl(true);
            myReport.SetSupportGreekLetters(true);
            // Both conclusion formats go to the same .txt file that GetLastReportFilename returns
            // for the quick report.
            if (m_ConclusionReportFormat == eTextReportFormat.BY_CASE)
                myReport.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
            else
                myReport.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");

            // The extension chosen here must match the one GetLastReportFilename builds from the
            // same stored format.
            if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
                myReport.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
            else
                myReport.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");

            return result;
        }

        public eJointStatus PresizeJoint()
        {
            return eJointStatus.kNotChecked;
        }

        public int RecalculateSimpleMaxTorsor
        {
            get { return m_nRecalculateSimpleMaxTorsor; }
            set { m_nRecalculateSimpleMaxTorsor = value; }
        }

        /// <summary>
        /// Short access to the formatter created in CheckJoint; it is null before the first check.
        /// </summary>
        private UnitFormattableString GenericString => m_UnitFormattableString;

        /// <summary>
        /// Builds the bolt pattern of the right (2ndBeam) top flange plate. Bolts are mirrored on
        /// both sides of the web, so the across-width count is twice the rows per side.
        /// Across-width spacings go into IntermedDistCols and along-beam spacings into
        /// IntermedDistRows.
        /// </summary>
        void getBoltPatternOnRightTopFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // The second argument is the along-beam column count and the third is twice the rows
            // per side.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols2ndBeamTop, fillerData.nFlangeBoltsNoRowsTop * 2, fillerData.dFlangeBoltsDiameterTop, 2);
            BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist2ndBeamTop;
            BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist2ndBeamTop;
            BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
            BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;

            // Across-width slots 1 to n-1 hold the row pitch of the first half.
            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistTop;
            }
            // Slot n holds the gauge between the two mirrored halves. Example with 2 rows per
            // side, pitch p and gauge g: the slots read [1]=p, [2]=g, [3]=p.
            BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsGaugeDistTop;
            // Slots n+1 to 2n-1 repeat the row pitch for the second half.
            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; i++)
            {
                BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsIntermDistTop;
            }
            // Along-beam spacings of the 2ndBeam columns; slot 1 is the first gap.
            for (int i = 1; i < fillerData.nFlangeBoltsNoCols2ndBeamTop; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
            }

            // Both hole entries [0] and [1] are round holes sized as bolt diameter plus hole
            // tolerance with no offset. Example: a diameter of 20 with a tolerance of 2 gives 22
            // in both directions.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Same layout as the right top flange, with the 1stBeam column count, edge distance and
        /// pitch of the left side.
        /// </summary>
        void getBoltPatternOnLeftTopFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols1stBeamTop, fillerData.nFlangeBoltsNoRowsTop * 2, fillerData.dFlangeBoltsDiameterTop, 2);
            BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist1stBeamTop;
            BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist1stBeamTop;
            BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;
            BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesTop;

            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistTop;
            }
            BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsGaugeDistTop;
            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsTop; i++)
            {
                BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsTop] = fillerData.dFlangeBoltsIntermDistTop;
            }
            for (int i = 1; i < fillerData.nFlangeBoltsNoCols1stBeamTop; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist1stBeamTop;
            }

            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterTop + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Bottom-flange counterpart of getBoltPatternOnRightTopFlange, using the 2ndBeam bottom
        /// values and the bottom gauge.
        /// </summary>
        void getBoltPatternOnRightBottomFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // The constructor diameter here is the bottom flange bolt diameter, as for the holes
            // below.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols2ndBeamBottom, fillerData.nFlangeBoltsNoRowsBottom * 2, fillerData.dFlangeBoltsDiameterBottom, 2);
            BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist2ndBeamBottom;
            BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist2ndBeamBottom;
            BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
            BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;

            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistBottom;
            }
            BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsGaugeDistBottom;
            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; i++)
            {
                BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsIntermDistBottom;
            }
            for (int i = 1; i < fillerData.nFlangeBoltsNoCols2ndBeamBottom; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
            }

            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Bottom-flange counterpart for the left (1stBeam) side.
        /// </summary>
        void getBoltPatternOnLeftBottomFlange(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nFlangeBoltsNoCols1stBeamBottom, fillerData.nFlangeBoltsNoRowsBottom * 2, fillerData.dFlangeBoltsDiameterBottom, 2);
            BoltPattern.evT = fillerData.dFlangeBoltsEdgeDist1stBeamBottom;
            BoltPattern.evB = fillerData.dFlangeBoltsEdgeDist1stBeamBottom;
            BoltPattern.ehL = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;
            BoltPattern.ehR = fillerData.dFlangeBoltsEdgeDistFromEdgesBottom;

            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dFlangeBoltsIntermDistBottom;
            }
            BoltPattern.IntermedDistCols[fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsGaugeDistBottom;
            for (int i = 1; i < fillerData.nFlangeBoltsNoRowsBottom; i++)
            {
                BoltPattern.IntermedDistCols[i + fillerData.nFlangeBoltsNoRowsBottom] = fillerData.dFlangeBoltsIntermDistBottom;
            }

            for (int i = 1; i < fillerData.nFlangeBoltsNoCols1stBeamBottom; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
            }

            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dFlangeBoltsDiameterBottom + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Builds the right (2ndBeam) web bolt pattern. Here the rows run up the web and the
        /// columns along the beam, so the row pitch goes into IntermedDistRows and the 2ndBeam
        /// column pitch into IntermedDistCols.
        /// </summary>
        void getBoltPatternOnWebRight(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // Unlike the flange patterns, the arguments are rows first and then columns, with no
            // doubling.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nWebBoltsNoRows, fillerData.nWebBoltsNoCols2ndBeam, fillerData.dWebBoltsDiameter, 2);
            BoltPattern.evT = fillerData.dWebBoltsEdgeDistFromEdges;
            BoltPattern.evB = fillerData.dWebBoltsEdgeDistFromEdges;
            BoltPattern.ehL = fillerData.dWebBoltsEdgeDist2ndBeam;
            BoltPattern.ehR = fillerData.dWebBoltsEdgeDist2ndBeam;

            // Vertical pitch between web bolt rows, shared by both web sides.
            for (int i = 1; i < fillerData.nWebBoltsNoRows; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dWebBoltsIntermDist;
            }
            // Along-beam pitch between the 2ndBeam columns.
            for (int i = 1; i < fillerData.nWebBoltsNoCols2ndBeam; i++)            
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dWebBoltsIntermDist2ndBeam;
            }

            // Web holes use the web bolt diameter plus the same hole tolerance as the flanges.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }

        }

        /// <summary>
        /// Left web pattern, identical to the right one except for the 1stBeam column count, edge
        /// distance and pitch.
        /// </summary>
        void getBoltPatternOnWebLeft(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nWebBoltsNoRows, fillerData.nWebBoltsNoCols1stBeam, fillerData.dWebBoltsDiameter, 2);
            BoltPattern.evT = fillerData.dWebBoltsEdgeDistFromEdges;
            BoltPattern.evB = fillerData.dWebBoltsEdgeDistFromEdges;
            BoltPattern.ehL = fillerData.dWebBoltsEdgeDist1stBeam;
            BoltPattern.ehR = fillerData.dWebBoltsEdgeDist1stBeam;

            for (int i = 1; i < fillerData.nWebBoltsNoRows; i++)
            {
                BoltPattern.IntermedDistRows[i] = fillerData.dWebBoltsIntermDist;
            }
            for (int i = 1; i < fillerData.nWebBoltsNoCols1stBeam; i++)
            {
                BoltPattern.IntermedDistCols[i] = fillerData.dWebBoltsIntermDist1stBeam;
            }

            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dWebBoltsDiameter + m_dfHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }
        /// <summary>
        /// Checks one bolted flange side. It configures a BoltStrengthCheck with the splice plate
        /// as element 0 and the beam flange as element 1, runs the bolt check, and then the splice
        /// plate, beam flange and, for preloaded bolts at the ultimate slip state, the category C
        /// tension checks.
        /// </summary>
        eJointStatus checkBoltsOnFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right)
        {
            eJointStatus result = eJointStatus.kSuccess;

            int nStaggerType = 0;
            int nBoltsNumber = 0;
            double dLeftOff;
            double dTopOff;
            double dBottomOff;
            bool bColumnSituation;
            // Index 0 holds the splice plate and index 1 the beam flange, in both arrays.
            double[] plateThickness = new double[2] { 0.0, 0.0 };
            double[] plateFu = new double[2] { 0.0, 0.0 };

            // The right side reads the second beam's profile and the left side the first.
            ProfileData Profile = m_ProfilesData[right ? 1 : 0];
            plateFu[1] = Profile.Material.Fu;
            plateThickness[1] = Profile.tf;
            bool bZigZag = false;

            if (top)
            {
                plateThickness[0] = fillerData.dFlangePlateThicknessTop;
                plateFu[0] = m_TopFlangePlateMaterial.Fu;
                if (right)
                {
                    // Flange edge distances are symmetric, so the top and bottom offsets match;
                    // only the top and bottom offsets reach the inspector below.
                    getEdgeDistancesRightTopFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
                    // With a non-zero stagger type the reduced bolt count comes back here and
                    // bZigZag is set; with type 0 the count is ignored.
                    nBoltsNumber = CalculateBoltsNumber(fillerData.nZigZagFlangeTopBeam2, true, BoltPattern, out bZigZag);
                    nStaggerType = fillerData.nZigZagFlangeTopBeam2;
                }
                else
                {
                    getEdgeDistancesLeftTopFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
                    nBoltsNumber = CalculateBoltsNumber(fillerData.nZigZagFlangeTopBeam1, true, BoltPattern, out bZigZag);
                    nStaggerType = fillerData.nZigZagFlangeTopBeam1;
                }
            }
            else
            {
                plateThickness[0] = fillerData.dFlangePlateThicknessBottom;
                plateFu[0] = m_BottomFlangePlateMaterial.Fu;
                if (right)
                {
                    getEdgeDistancesRightBottomFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
                    nBoltsNumber = CalculateBoltsNumber(fillerData.nZigZagFlangeDownBeam2, true, BoltPattern, out bZigZag);
                    nStaggerType = fillerData.nZigZagFlangeDownBeam2;
                }
                else
                {
                    getEdgeDistancesLeftBottomFlangePlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
                    nBoltsNumber = CalculateBoltsNumber(fillerData.nZigZagFlangeDownBeam1, true, BoltPattern, out bZigZag);
                    nStaggerType = fillerData.nZigZagFlangeDownBeam1;
                }
            }

            // The inspector keeps the pattern, thicknesses and strengths given here; every setting
            // below must be made before Check runs.
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, plateThickness, plateFu);

            // Only entry [1], the beam flange side, gets measured offsets.
            BoltInspector.BoltVerticalTopOffset[1] = dTopOff;
            BoltInspector.BoltVerticalBottomOffset[1] = dBottomOff;
            // The horizontal offsets are given Double.MaxValue rather than a measured distance.
            BoltInspector.BoltHorizontalLeftOffset[1] = Double.MaxValue;
            BoltInspector.BoltHorizontalRightOffset[1] = Double.MaxValue;

            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            // The flange bolt standard and material of the checked flange are passed.
            BoltInspector.BoltStandard = top ? fillerData.sFlangeBoltsStandardTop : fillerData.sFlangeBoltsStandardBottom;
            BoltInspector.BoltMaterial = top ? fillerData.sFlangeBoltsMaterialTop : fillerData.sFlangeBoltsMaterialBottom;
            // Inner plates make each flange bolt pass through two shear and two friction planes;
            // otherwise there is one of each.
            BoltInspector.NumberOfShearPlanes = fillerData.nCreateInnerPlates == 1 ? 2 : 1;
            BoltInspector.NumberOfFrictionPlanes = fillerData.nCreateInnerPlates == 1 ? 2 : 1;
            BoltInspector.BoltCheckingOnMain = true;
            BoltInspector.ColumnSituation = bColumnSituation;
            BoltInspector.BoltCheckingOnUpperFlange = top;
            BoltInspector.BoltCheckingOnFlange = true;
            BoltInspector.SlipResistant = m_SlipResistant;
            BoltInspector.BoltsOption = m_BoltsOption;
            BoltInspector.FrictionCoefficient = m_dFrictionCoefficient;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;

            // Only splice type 1 hands over the area and inertia distribution; the other types use
            // the whole M and N.
            if (fillerData.nTypeOfSplice == 1)
                BoltInspector.SpliceJoint_EffortDistribution = right ? m_SpliceEff_Right : m_SpliceEff_Left;

            // A staggered group is presented as one row of nBoltsNumber bolts.
            if (bZigZag)
            {
                BoltInspector.NoOfColumns = nBoltsNumber;
                BoltInspector.NoOfRows = 1;
            }
            BoltInspector.StaggerType = nStaggerType;
            // The total plate thickness counts NumberOfIdenticalConnObjs outer plates plus one
            // inner plate thickness when inner plates exist. Example: 1 × 12 + 10 = 22.
            if (fillerData.nCreateInnerPlates == 1)
            {
                if (top)
                    BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * plateThickness[0] + fillerData.dInnerPlatesThicknessTop;
                else
                    BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * plateThickness[0] + fillerData.dInnerPlatesThicknessBottom;
            }
            else
            {
                BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * plateThickness[0];
            }
            // The beam side thickness is the beam flange thickness.
            BoltInspector.TiSum_OnBeam = plateThickness[1];

            double av = 0.0;
            if (top)
            {
                if (right)
                {
                    // Ev is the distance from the splice plane to the centre of the bolt group
                    // along the beam, and av is the length of the group. Example: plane distance
                    // 50, 3 columns at 80 give Ev = 50 + 2 × 80 / 2 = 130 and av = 160.
                    BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist2ndBeamTop + ((fillerData.nFlangeBoltsNoCols2ndBeamTop - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamTop / 2);
                    av = (fillerData.nFlangeBoltsNoCols2ndBeamTop - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamTop;
                }
                else
                {
                    BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist1stBeamTop + ((fillerData.nFlangeBoltsNoCols1stBeamTop - 1) * fillerData.dFlangeBoltsIntermDist1stBeamTop / 2);
                    av = (fillerData.nFlangeBoltsNoCols1stBeamTop - 1) * fillerData.dFlangeBoltsIntermDist1stBeamTop;
                }
            }
            else
            {
                if (right)
                {
                    BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom + ((fillerData.nFlangeBoltsNoCols2ndBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamBottom / 2);
                    av = (fillerData.nFlangeBoltsNoCols2ndBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
                }
                else
                {
                    BoltInspector.Ev = fillerData.dFlangeBoltsPlaneDist1stBeamBottom + ((fillerData.nFlangeBoltsNoCols1stBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist1stBeamBottom / 2);
                    av = (fillerData.nFlangeBoltsNoCols1stBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist1stBeamBottom;
                }
            }

            // av is the joint length that Calculate_dFvRd tests against 15 bolt diameters for the
            // long-joint factor.
            BoltInspector.FvRdAdditional = Calculate_dFvRd(BoltPattern, av, dThicknessRightReinforcementPlate, dThicknessLeftReinforcementPlate, true, fillerData.nWebReinforcedPlate);
            BoltInspector.BeamWebThickness = Profile.tw;

            // W and C sections take the lever arm to mid-flange and one flange; other shapes take
            // H − tf and two flanges. Example: H = 300, tf = 10 gives 295 for W and 290 otherwise.
            if (Profile.SectionShape == "W" || Profile.SectionShape == "C")
            {
                BoltInspector.MomentArm = Profile.H - Profile.tf / 2;
                BoltInspector.NumberOfFlanges = 1;
            }
            else
            {
                BoltInspector.MomentArm = Profile.H - Profile.tf;
                BoltInspector.NumberOfFlanges = 2;
            }

            // The chapter title must come first, since the checks below write their sections into
            // the current chapter.
            DisplayChapterName(ref Report, true, top, right, false);
            // Each check's status is turned into kSuccess or kError and OR-ed in, so any failed
            // check marks the side.
            result |= BoltInspector.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            result |= SplicePlateVerifications(Report, BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector, true) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            result |= FlangeVerifications(Report, BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector, true) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            // The category C tension check runs only for preloaded bolts at the ultimate slip
            // state, and it reuses the Ev and MomentArm set above.
            if (BoltInspector.BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
                result |= TensionVerificationsOfCategoryC(Report, BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            return result;
        }

        /// <summary>
        /// Checks a welded flange side. It sizes the fillet weld around the splice plate, computes
        /// its inertia and radial distances, checks the weld conditions and the flange force from
        /// N, M and V, and then runs the splice plate and beam flange section checks without block
        /// tearing.
        /// </summary>
        eJointStatus checkWeldsOnFlange(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right)
        {
            eJointStatus result = eJointStatus.kSuccess;

            double dIx, dIy, dCx, dCy, d2, dp, d1, dt, dProfileWidth, dplate;
            double dInnerThickness = 0.0, dInnerWidth = 0.0;
            double dl, dlength;
            double dInnerLength = 0.0;
            double dd, dw, d3;

            // Fmaterial is the flange splice plate material and Wmaterial the beam material; both
            // go into the WeldInfo below.
            Material Fmaterial = top ? m_TopFlangePlateMaterial : m_BottomFlangePlateMaterial;
            // The weld material follows the checked side: the right side uses profile 1 and the
            // left side uses profile 0.
            Material Wmaterial = m_ProfilesData[0].Material;
            ProfileData Profile = m_ProfilesData[right ? 1 : 0];
            dProfileWidth = Profile.W;
            d1 = Profile.tf;
            double hv = Profile.H;
            string sSection = Profile.SectionShape;
            double dInEv;
            double dInnerFu = 0.0;
            double dPlateFu, plateFu;
            Material plateFuFyMaterial;
            // Starts as the first beam's material and becomes the inner plate material when inner
            // plates exist. It only supplies a material name for the weld correlation factor.
            Material Fymaterial = m_ProfilesData[0].Material;

            if (top)
            {
                dt = fillerData.dFlangePlateWidthTop;
                dp = fillerData.dFlangePlateThicknessTop;
                dPlateFu = m_TopFlangePlateMaterial.Fu;
                plateFuFyMaterial = m_TopFlangePlateMaterial;
                if (right)
                {
                    dl = fillerData.dWeldsTopFlangePlate2ndBeam;
                    dlength = fillerData.dFlangePlateLength2ndBeamTop;
                    Wmaterial = m_ProfilesData[1].Material;
                    // dInEv is the distance from the splice plane to the middle of the flange bolt
                    // columns on this side, computed as in checkBoltsOnFlange, and it reduces the
                    // moment in the non-type-1 formula.
                    dInEv = fillerData.dFlangeBoltsPlaneDist2ndBeamTop + ((fillerData.nFlangeBoltsNoCols2ndBeamTop - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamTop / 2);
                }
                else
                {
                    dl = fillerData.dWeldsTopFlangePlate1stBeam;
                    dlength = fillerData.dFlangePlateLength1stBeamTop;
                    Wmaterial = m_ProfilesData[0].Material;
                    dInEv = fillerData.dFlangeBoltsPlaneDist1stBeamTop + ((fillerData.nFlangeBoltsNoCols1stBeamTop - 1) * fillerData.dFlangeBoltsIntermDist1stBeamTop / 2);
                }

                // Inner plate values override the zeros only when inner plates are created, so the
                // Min calls below see zeros only in the branch that ignores them.
                if (fillerData.nCreateInnerPlates == 1)
                {
                    dInnerThickness = fillerData.dInnerPlatesThicknessTop;
                    dInnerWidth = fillerData.dInnerPlatesWidthTop;
                    dInnerLength = fillerData.dInnerPlatesLengthTop;
                    dInnerFu = m_TopInnerPlateMaterial.Fu;
                    Fymaterial = m_TopInnerPlateMaterial;
                }
            }
            else
            {
                dt = fillerData.dFlangePlateWidthBottom;
                dp = fillerData.dFlangePlateThicknessBottom;
                Fmaterial = m_BottomFlangePlateMaterial;
                dPlateFu = m_BottomFlangePlateMaterial.Fu;
                plateFuFyMaterial = m_BottomFlangePlateMaterial;
                if (right)
                {
                    dl = fillerData.dWeldsBottomFlangePlate2ndBeam;
                    dlength = fillerData.dFlangePlateLength2ndBeamBottom;
                    Wmaterial = m_ProfilesData[1].Material;
                    dInEv = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom + ((fillerData.nFlangeBoltsNoCols2ndBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist2ndBeamBottom / 2);
                }
                else
                {
                    dl = fillerData.dWeldsBottomFlangePlate1stBeam;
                    dlength = fillerData.dFlangePlateLength1stBeamBottom;
                    Wmaterial = m_ProfilesData[0].Material;
                    dInEv = fillerData.dFlangeBoltsPlaneDist1stBeamBottom + ((fillerData.nFlangeBoltsNoCols1stBeamBottom - 1) * fillerData.dFlangeBoltsIntermDist1stBeamBottom / 2);
                }
                if (fillerData.nCreateInnerPlates == 1)
                {
                    dInnerThickness = fillerData.dInnerPlatesThicknessBottom;
                    dInnerWidth = fillerData.dInnerPlatesWidthBottom;
                    dInnerLength = fillerData.dInnerPlatesLengthBottom;
                    dInnerFu = m_BottomInnerPlateMaterial.Fu;
                    Fymaterial = m_BottomInnerPlateMaterial;
                }
            }
            // dd is the weld size from the joint parameters and dw equals dd × √2. Example: 5
            // gives 7.07.
            dd = dl;
            dw = dd * Math.Sqrt(2);

            // With inner plates, the weakest and shortest of the outer and inner plates govern:
            // the thinnest of the two plates and the beam flange, the shortest weld run, the
            // narrowest width and the lowest Fu.
            if (fillerData.nCreateInnerPlates == 1)
            {
                dplate = Math.Min(Math.Min(dp, dInnerThickness), d1);
                // The weld run is the shorter of plate length and width, less two weld sizes at
                // the ends. Example: length 200, width 150, weld 5 give min(190, 140) = 140.
                double dOuterWeldLength = Math.Min(dlength - 2 * dd, dt - 2 * dd);
                double dInnerWeldLength = Math.Min(dInnerLength - 2 * dd, dInnerWidth - 2 * dd);
                d2 = Math.Min(dOuterWeldLength, dInnerWeldLength);
                // d3 is the narrowest of splice plate, beam flange and inner plate;
                // CheckConditions2 tests it against the weld.
                d3 = Math.Min(Math.Min(dt, dProfileWidth), dInnerWidth);
                plateFu = Math.Min(Math.Min(dPlateFu, dInnerFu), Wmaterial.Fu);
            }
            else
            {
                // Without inner plates, only the outer plate and beam flange are compared.
                dplate = Math.Min(dp, d1);
                d2 = Math.Min(dlength - 2 * dd, dt - 2 * dd);
                d3 = Math.Min(dt, dProfileWidth);
                plateFu = Math.Min(dPlateFu, Wmaterial.Fu);
            }

            // The weld outline is given the plate length for both its top and bottom legs and the
            // plate width as its height.
            getWeldMommentOfInertia(dlength, dlength, dt, dd, out dIx, out dIy);
            // Radial distances use the length plus one weld size, placing the measurement at the
            // outer weld edge.
            WeldInfo.ComponentOfRadialDistance(dlength + dd, dlength + dd, dt, dd, out dCx, out dCy);
            // One weld line of size dd whose three lengths are all the shortest run d2, joining
            // the beam material and the splice plate material.
            WeldInfo weld = new WeldInfo(1, dd, d2, d2, d2, new Material[] { Wmaterial, Fmaterial });
            weld.Ix = dIx;
            weld.Iy = dIy;
            weld.Cx = dCx;
            weld.Cy = dCy;

            WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weld);


            // Each welded flange side is checked as one connection object.
            WeldInspector.NumberOfIdenticalConnObjs = 1;

            if (top)
            {
                if (right)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationRightUpperFlange"]);
                    // Recording only for the first load case keeps the summary to one entry per
                    // weld; the name comes from a numeric weld id.
                    if (nTorsorsIndex == 0)
                        m_WeldsThickness.Add(new WeldInfo { Name = AstorJointsCalculation.Instance.getWeldName(20), Thickness = fillerData.dWeldsTopFlangePlate2ndBeam });
                }
                else
                {
                    Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationLeftUpperFlange"]);
                    if (nTorsorsIndex == 0)
                        m_WeldsThickness.Add(new WeldInfo { Name = AstorJointsCalculation.Instance.getWeldName(19), Thickness = fillerData.dWeldsTopFlangePlate1stBeam });
                }
            }
            else
            {
                if (right)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationRightLowerFlange"]);
                    if (nTorsorsIndex == 0)
                        m_WeldsThickness.Add(new WeldInfo { Name = AstorJointsCalculation.Instance.getWeldName(22), Thickness = fillerData.dWeldsBottomFlangePlate2ndBeam });
                }
                else
                {
                    Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationLeftLowerFlange"]);
                    if (nTorsorsIndex == 0)
                        m_WeldsThickness.Add(new WeldInfo { Name = AstorJointsCalculation.Instance.getWeldName(21), Thickness = fillerData.dWeldsBottomFlangePlate1stBeam });
                }
            }


            Report.AddSection(Prompts.Instance["JCheckWelds_Conditions"]);
            // Checks the weld against the thinnest joined plate and the narrowest width found
            // above.
            result |= WeldInspector.CheckConditions2(dplate, d3);

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);

            double dHbf;
            double FlangeNumber;
            // Same lever arm and flange count rule as in the bolt checks: W and C use H − tf/2 and
            // one flange, other shapes H − tf and two.
            if (sSection == "W" || sSection == "C")
            {
                dHbf = hv - d1 / 2;
                FlangeNumber = 1;
            }
            else
            {
                dHbf = hv - d1;
                FlangeNumber = 2;
            }


            // The design fillet strength is fu / (√3 × βw × γMw). Example: fu = 360, βw = 0.8, γMw
            // = 1.25 give 360 / 1.732 ≈ 207.8.
            double dgammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw");
            string sMat;
            // Math.Min returns one of its inputs unchanged, so these exact comparisons find which
            // material governs and take βw from it.
            if (plateFu == Wmaterial.Fu)
                sMat = Wmaterial.MaterialName;
            else if (plateFu == dPlateFu)
                sMat = plateFuFyMaterial.MaterialName;
            else
                sMat = Fymaterial.MaterialName;
            double dBetaW = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(sMat);
            double dFu = plateFu / (Math.Sqrt(3) * dBetaW * dgammaMw);

            SpliceJointEffortDistribution effDistribution = right ? m_SpliceEff_Right : m_SpliceEff_Left;

            double dStressertN;
            // Type 1 gives the flange its inertia share of M: FlangeNumber × Iy_flange /
            // Iy_profile × M / dHbf.
            if (fillerData.nTypeOfSplice == 1)
            {
                dStressertN = FlangeNumber * effDistribution.Iy_flange / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] / dHbf;
                result |= WeldInspector.CheckWeldFormula13_2(m_dfN[nTorsorsIndex], FlangeNumber, dStressertN, dFu, dw, d2, top, right ? m_SpliceEff_Right : m_SpliceEff_Left);
            }
            else
            {
                // Other types reduce M by V times the distance to the bolt centre before dividing
                // by the lever arm. Example: M = 120, V = 50, dInEv = 0.4, dHbf = 0.3 give (120 −
                // 20) / 0.3 = 333.3.
                dStressertN = (m_dfM[nTorsorsIndex] - m_dfV[nTorsorsIndex] * dInEv) / dHbf;
                result |= WeldInspector.CheckWeldFormula13(m_dfN[nTorsorsIndex], FlangeNumber, dStressertN, dFu, dw, d2, top);
            }

            double[] plateTb = new double[2] { 0.0, 0.0 };
            double[] plateFuValues = new double[2] { 0.0, 0.0 };
            if (top)
                plateTb[0] = fillerData.dFlangePlateThicknessTop;
            else
                plateTb[0] = fillerData.dFlangePlateThicknessBottom;
            bool isMainBeamRotated;
            // A rotated main beam sends its web thickness to the inspector as the beam element
            // thickness; otherwise the flange thickness is used.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out isMainBeamRotated, true);
            if (isMainBeamRotated)
                plateTb[1] = Profile.tw;
            else
                plateTb[1] = Profile.tf;

            if (top)
                plateFuValues[0] = m_TopFlangePlateMaterial.Fu;
            else
                plateFuValues[0] = m_BottomFlangePlateMaterial.Fu;

            plateFuValues[1] = Profile.Material.Fu;

            // This inspector only carries NumberOfFlanges and MomentArm into the section checks;
            // no bolt check runs on a welded side.
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, plateTb, plateFuValues);
            BoltInspector.NumberOfFlanges = FlangeNumber;
            BoltInspector.MomentArm = dHbf;
            // forBolts is false, so the plate and flange checks skip block tearing, which needs
            // bolt holes.
            result |= SplicePlateVerifications(Report, BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector, false) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            result |= FlangeVerifications(Report, BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector, false) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            return result;
        }

        /// <summary>
        /// Checks one bolted web side. The web plate is element 0 and the beam web element 1; it
        /// sets offsets, shear planes, stagger and eccentricities, runs the bolt check, then the
        /// web plate and beam web checks and, for preloaded bolts at the ultimate slip state, the
        /// category C tension check.
        /// </summary>
        eJointStatus checkBoltsOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool right)
        {
            eJointStatus result = eJointStatus.kSuccess;

            bool bColumnSituation;
            double dLeftOff;
            double dTopOff;
            double dBottomOff;

            double[] plateThickness = new double[2] { 0.0, 0.0 };
            double[] plateFu = new double[2] { 0.0, 0.0 };

            ProfileData Profile = m_ProfilesData[right ? 1 : 0];

            // Element 0 is the web plate and element 1 the beam web.
            plateThickness[0] = fillerData.dThicknessWebPlate;
            plateThickness[1] = Profile.tw;

            plateFu[0] = m_WebPlateMaterial.Fu;
            if (right)
            {
                plateFu[1] = m_ProfilesData[1].Material.Fu;
                getEdgeDistancesRightWebPlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            }
            else
            {
                plateFu[1] = m_ProfilesData[0].Material.Fu;
                getEdgeDistancesLeftWebPlate(BoltPattern, fillerData, out dLeftOff, out dTopOff, out dBottomOff, out bColumnSituation);
            }

            // Created after the offsets are known, since they are written into the inspector's [1]
            // entries right after.
            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, plateThickness, plateFu);

            // WebMemberVerifications later reads these vertical offsets back from the inspector,
            // so they must be set before it runs.
            BoltInspector.BoltVerticalTopOffset[1] = dTopOff;
            BoltInspector.BoltVerticalBottomOffset[1] = dBottomOff;
            BoltInspector.BoltHorizontalLeftOffset[1] = dLeftOff;
            // Only the left horizontal offset is measured; the right one is set to
            // Double.MaxValue.
            BoltInspector.BoltHorizontalRightOffset[1] = Double.MaxValue;
            BoltInspector.ThreadCondition = m_BoltThreadCondition;
            BoltInspector.BoltStandard = fillerData.sWebBoltsStandard;
            BoltInspector.BoltMaterial = fillerData.sWebBoltsMaterial;
            // Web plate side 0 means plates on both faces: two shear planes and two identical
            // connection objects. Other values mean one plate.
            BoltInspector.NumberOfShearPlanes = fillerData.nWebPlateSide == 0 ? 2 : 1;
            // Always one friction plane, unlike the flange bolts, which get two with inner plates.
            BoltInspector.NumberOfFrictionPlanes = 1;
            BoltInspector.NumberOfIdenticalConnObjs = fillerData.nWebPlateSide == 0 ? 2 : 1;
            BoltInspector.BoltCheckingOnMain = true;
            BoltInspector.ColumnSituation = bColumnSituation;
            BoltInspector.BoltCheckingOnFlange = false;
            BoltInspector.SlipResistant = m_SlipResistant;
            BoltInspector.BoltsOption = m_BoltsOption;
            BoltInspector.FrictionCoefficient = m_dFrictionCoefficient;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;
            BoltInspector.TiSum_OnBeam = plateThickness[1];
            // Total plate thickness is the number of plates times the web plate thickness.
            // Example: 2 × 10 = 20.
            BoltInspector.TiSum_OnPlate = BoltInspector.NumberOfIdenticalConnObjs * plateThickness[0];
            // A joint length of 0 never exceeds 15 diameters, so only the reinforcement branch of
            // Calculate_dFvRd can give a factor; false selects the left reinforcement thickness.
            BoltInspector.FvRdAdditional = Calculate_dFvRd(BoltPattern, 0.0, dThicknessRightReinforcementPlate, dThicknessLeftReinforcementPlate, false, fillerData.nWebReinforcedPlate);
            BoltInspector.BeamWebThickness = Profile.tw;

            // Same lever arm rule as for the flanges, without setting the flange count.
            if (Profile.SectionShape == "W" || Profile.SectionShape == "C")
            {
                BoltInspector.MomentArm = Profile.H - Profile.tf / 2;
            }
            else
            {
                BoltInspector.MomentArm = Profile.H - Profile.tf;
            }
            // For the web, CalculateBoltsNumber subtracts bolts per column; its count is used only
            // when the stagger type is non-zero.
            bool bZigZag = false;
            int Columns = 1;
            if (right)
            {
                Columns = CalculateBoltsNumber(fillerData.nZigZagWebBeam2, false, BoltPattern, out bZigZag);
                BoltInspector.StaggerType = fillerData.nZigZagWebBeam2;
            }
            else
            {
                Columns = CalculateBoltsNumber(fillerData.nZigZagWebBeam1, false, BoltPattern, out bZigZag);
                BoltInspector.StaggerType = fillerData.nZigZagWebBeam1;
            }
            // A staggered web group is presented as one row whose column count is the reduced bolt
            // count.
            if (bZigZag)
            {
                BoltInspector.NoOfRows = 1;
                BoltInspector.NoOfColumns = Columns;
            }

            // As on the flanges, only splice type 1 hands over the area and inertia distribution.
            if (fillerData.nTypeOfSplice == 1)
                BoltInspector.SpliceJoint_EffortDistribution = right ? m_SpliceEff_Right : m_SpliceEff_Left;

            double dNEccentricity;
            // The axial eccentricity is measured with half the pattern height as DistY, in web
            // mode.
            GetNEccentricity(fillerData, BoltPattern, out dNEccentricity, BoltPattern.VertLength / 2, right, true);
            // Ev is half the pattern length plus the left offset from the splice plane.
            BoltInspector.Ev = BoltPattern.HorizLength / 2 + dLeftOff;
            BoltInspector.En = dNEccentricity;

            DisplayChapterName(ref Report, false, false, false, right);
            // Results are OR-ed exactly as in checkBoltsOnFlange.
            result |= BoltInspector.Check(m_dfM[nTorsorsIndex], m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            result |= WebPlateVerifications(Report, BoltPattern, fillerData, nTorsorsIndex, right, BoltInspector, true) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            result |= WebMemberVerifications(Report, BoltPattern, fillerData, nTorsorsIndex, right, BoltInspector, true) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            // The web category C check uses the bolt forces computed by
            // ComputeShearForcesSpliceJoint with this inspector's offsets.
            if (BoltInspector.BoltsOption == eBoltsOption.Preloaded && m_SlipResistant == eSlipResistant.UltimateLimitState)
                result |= TensionVerificationsOfCategoryCOnWeb(Report, BoltPattern, fillerData, nTorsorsIndex, right, BoltInspector) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;
            return result;
        }

        /// <summary>
        /// Checks a welded web side. A three-sided fillet weld around the web plate carries a
        /// direct share of N and V over its area, plus a twisting share from V's lever arm, M and
        /// N's eccentricity through the polar inertia. The resultant is compared with the fillet
        /// strength, and the web plate and beam web shear checks follow.
        /// </summary>
        eJointStatus checkWeldsOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool right)
        {
            eJointStatus result = eJointStatus.kSuccess;

            double dl, dd, d2, dIx, dIy, dCx, dCy, dPlateThickness, dLength, dplength;
            Material Fmaterial = m_WebPlateMaterial;
            Material Wmaterial;
            ProfileData Profile = m_ProfilesData[right ? 1 : 0];
            Wmaterial = Profile.Material;
            double df = Profile.tf;
            string sSection = Profile.SectionShape;
            double hw = Profile.H;
            double twProfile = Profile.tw;
            double dgammaMw;
            double dBetaW;
            double dFu;
            double dPu;

            double dGap;
            if (right)
            {
                dl = fillerData.dWeldsWebPlate2ndBeam;
                dLength = fillerData.dLengthWebPlate2ndBeam;
                dGap = fillerData.dGapTo2ndBeam;
            }
            else
            {
                dl = fillerData.dWeldsWebPlate1stBeam;
                dLength = fillerData.dLengthWebPlate1stBeam;
                dGap = fillerData.dGapTo1stBeam;
            }

            // The weld check uses the thinner of the beam web and the web plate.
            dPlateThickness = Math.Min(twProfile, fillerData.dThicknessWebPlate);
            // dd is the shorter weld run after removing two weld sizes; it becomes all three
            // lengths of the WeldInfo.
            dd = Math.Min(dLength - 2 * dl, fillerData.dWidthWebPlate - 2 * dl);
            // d2 is the vertical run and dplength the horizontal run; the direct-stress area below
            // is dl × (d2 + 2 × dplength).
            d2 = fillerData.dWidthWebPlate - 2 * dl;
            dplength = dLength - 2 * dl;

            // Same outline as the flange welds: two legs of plate length with the plate width as
            // height.
            getWeldMommentOfInertia(dLength, dLength, fillerData.dWidthWebPlate, dl, out dIx, out dIy);
            WeldInfo.ComponentOfRadialDistance(dLength + dl, dLength + dl, fillerData.dWidthWebPlate, dl, out dCx, out dCy);
            // Here the weld joins the beam material and the web plate material.
            WeldInfo weld = new WeldInfo(1, dl, dd, dd, dd, new Material[] { Wmaterial, Fmaterial });
            weld.Ix = dIx;
            weld.Iy = dIy;
            weld.Cx = dCx;
            weld.Cy = dCy;

            WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, weld);

            if (right)
            {
                Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationRightWeb"]);
                // The weld is named with the chapter prompt text, not with a numeric weld id as on
                // the flanges.
                if (nTorsorsIndex == 0)
                    m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldVerificationRightWeb"], Thickness = fillerData.dWeldsWebPlate2ndBeam });
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_WeldVerificationLeftWeb"]);
                if (nTorsorsIndex == 0)
                    m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldVerificationLeftWeb"], Thickness = fillerData.dWeldsWebPlate1stBeam });
            }

            Report.AddSection(Prompts.Instance["JCheckWelds_Conditions"]);
            result |= WeldInspector.CheckConditions2(dPlateThickness, d2);

            Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
            double N, N1, V, V1;
            double chiN, chiV;
            double veccosX;
            double line, dAnet;
            SpliceJointEffortDistribution effDistribution = right ? m_SpliceEff_Right : m_SpliceEff_Left;

            // Type 1 scales N and M by the web's area and inertia shares; the other branch uses
            // them whole.
            if (fillerData.nTypeOfSplice == 1)
            {
                // Direct stresses spread N and V evenly over the weld area. Example: dl = 5, width
                // 200, length 150 give d2 = 190, dplength = 140 and an area of 5 × (190 + 280) =
                // 2350 per connection object.
                V = effDistribution.A_web / effDistribution.A_profile * m_dfN[nTorsorsIndex] / (WeldInspector.NumberOfIdenticalConnObjs * dl * (d2 + 2 * dplength));
                V1 = m_dfV[nTorsorsIndex] / (WeldInspector.NumberOfIdenticalConnObjs * dl * (d2 + 2 * dplength));
                // The eccentricity uses weld.Cy − dl as DistY, so it is measured from the weld's
                // inner edge.
                GetNEccentricity(fillerData, BoltPattern, out dAnet, weld.Cy - dl, right, true);
                // Lever arm of V about the weld centre: the radial x distance less two weld sizes
                // plus the gap to the beam.
                veccosX = weld.Cx - 2 * dl + dGap;
                // Both branches subtract N × |dAnet|: for a positive dAnet the minus applies, and
                // for a zero or negative dAnet adding N × dAnet does the same. The twisting moment
                // is therefore V × veccosX − M − N × |dAnet|, split by Cy and Cx over the polar
                // inertia Ix + Iy.
                if (dAnet > 0)
                {
                    N = (m_dfV[nTorsorsIndex] * veccosX - effDistribution.Iy_web / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] - effDistribution.A_web / effDistribution.A_profile * m_dfN[nTorsorsIndex] * dAnet) * weld.Cy / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                    N1 = (m_dfV[nTorsorsIndex] * veccosX - effDistribution.Iy_web / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] - effDistribution.A_web / effDistribution.A_profile * m_dfN[nTorsorsIndex] * dAnet) * weld.Cx / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                }
                else
                {
                    N = (m_dfV[nTorsorsIndex] * veccosX - effDistribution.Iy_web / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] + effDistribution.A_web / effDistribution.A_profile * m_dfN[nTorsorsIndex] * dAnet) * weld.Cy / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                    N1 = (m_dfV[nTorsorsIndex] * veccosX - effDistribution.Iy_web / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] + effDistribution.A_web / effDistribution.A_profile * m_dfN[nTorsorsIndex] * dAnet) * weld.Cx / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                }

            }
            else
            {
                // The direct stresses of the other splice types use the full N and V over the same
                // weld area.
                V = m_dfN[nTorsorsIndex] / (WeldInspector.NumberOfIdenticalConnObjs * dl * (d2 + 2 * dplength));
                V1 = m_dfV[nTorsorsIndex] / (WeldInspector.NumberOfIdenticalConnObjs * dl * (d2 + 2 * dplength));
                GetNEccentricity(fillerData, BoltPattern, out dAnet, weld.Cy - dl, right, true);
                veccosX = weld.Cx - 2 * dl + dGap;
                if (dAnet > 0)
                {
                    N = (m_dfV[nTorsorsIndex] * veccosX - m_dfM[nTorsorsIndex] - m_dfN[nTorsorsIndex] * dAnet) * weld.Cy / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                    N1 = (m_dfV[nTorsorsIndex] * veccosX - m_dfM[nTorsorsIndex] - m_dfN[nTorsorsIndex] * dAnet) * weld.Cx / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                }
                else
                {
                    N = (m_dfV[nTorsorsIndex] * veccosX - m_dfM[nTorsorsIndex] + m_dfN[nTorsorsIndex] * dAnet) * weld.Cy / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                    N1 = (m_dfV[nTorsorsIndex] * veccosX - m_dfM[nTorsorsIndex] + m_dfN[nTorsorsIndex] * dAnet) * weld.Cx / (WeldInspector.NumberOfIdenticalConnObjs * (weld.Ix + weld.Iy));
                }
            }

            // The direct and twisting parts are added per direction before forming the resultant.
            chiN = V + N;
            chiV = V1 + N1;

            // The weaker of the web plate and beam material governs the fillet strength.
            dPu = Math.Min(m_WebPlateMaterial.Fu, Wmaterial.Fu);
            string sMat;
            if (dPu == m_WebPlateMaterial.Fu)
                sMat = m_WebPlateMaterial.MaterialName;
            else
                sMat = Wmaterial.MaterialName;
            // βw is taken from whichever material supplied the governing Fu.
            dBetaW = AstorJointsCalculation.Instance.getFilletWeldCorrelationFactorBeta(sMat);
            dgammaMw = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaMw");
            // Same design strength as on the flanges, fu / (√3 × βw × γMw).
            dFu = dPu / (Math.Sqrt(3) * dBetaW * dgammaMw);
            // The resultant of both stress directions is compared with dFu in the report.
            line = Math.Sqrt(Math.Pow(chiN, 2) + Math.Pow(chiV, 2));

            Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula"]);
            Report.AddParagraph(Prompts.Instance["JCheckWeldVer2_Formula_Extended"]);
            Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckWeldVer2_Formula_Extended_Vals"], V, N, V1, N1, dPu, Math.Sqrt(3), dBetaW, dgammaMw));
            Report.Inequality("Inequality_Stress", line, dFu);

            double[] plateThickness = new double[2] { 0.0, 0.0 };
            double[] plateFu = new double[2] { 0.0, 0.0 };
            plateThickness[0] = fillerData.dThicknessWebPlate;
            bool bIsMainBeamRotated;
            // As for the flange welds, a rotated main beam sends its web thickness as the beam
            // element thickness.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsMainBeamRotated, true);
            if (bIsMainBeamRotated)
                plateThickness[1] = Profile.tw;
            else
                plateThickness[1] = Profile.tf;

            plateFu[0] = m_WebPlateMaterial.Fu;
            plateFu[1] = Wmaterial.Fu;

            BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SpliceJoint, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, plateThickness, plateFu);
            if (sSection == "W" || sSection == "C")
            {
                BoltInspector.MomentArm = hw - df / 2;
            }
            else
            {
                BoltInspector.MomentArm = hw - df;
            }
            BoltInspector.BeamWebThickness = twProfile;
            BoltInspector.StandardEN = m_StandardEN;
            BoltInspector.Steel = m_Steel;

            // forBolts is false, so the web plate check skips block tearing.
            result |= WebPlateVerifications(Report, BoltPattern, fillerData, nTorsorsIndex, right, BoltInspector, false) == CheckState.kOK ? eJointStatus.kSuccess : eJointStatus.kError;

            // Web member verifications
            Report.AddSection(Prompts.Instance["JCheck_WebMemberVerifications"]);
            double dVpl;
            // The beam web shear below uses the beam's yield strength and web thickness.
            double fybw = Wmaterial.Fy;
            double twbw;
            double gammaM0;
            double Avw;
            twbw = Profile.tw;

            gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            // The shear area is the web plate width times the beam web thickness.
            Avw = fillerData.dWidthWebPlate * twbw;

            // The yield resistance is n × fy × Avw / (γM0 × √3). Example: fy = 275, width 200, tw
            // = 8 give Avw = 1600, multiplied by NumberOfIdenticalConnObjs.
            dVpl = (BoltInspector.NumberOfIdenticalConnObjs * fybw * Avw) / (gammaM0 * Math.Sqrt(3));

            Report.AddSubSection(Prompts.Instance["JCheck_WebMemberInShear"]);
            AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula"]);
            AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula_Extended"]);
            AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, fybw, Avw, gammaM0, Math.Sqrt(3)));
            Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVpl);
            return result;
        }

        /// <summary>
        /// Fills every field of the struct; C# requires each out struct field to be assigned before
        /// return, so a new field must be read here. Defaults that depend on another field come
        /// after it: distances after the bolt diameter, plate sizes after the web plate thickness.
        /// </summary>
        void readFillerData(out JointFillerData fillerData)
        {
            // String defaults come from the defaults provider under a numeric category id.
            fillerData.sWebBoltsStandard = (string)Utils.getJointParameter(m_joint, "WebBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sWebBoltsMaterial = (string)Utils.getJointParameter(m_joint, "WebBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sWebBoltsSet = (string)Utils.getJointParameter(m_joint, "WebBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            // The web bolt diameter is read before the web distances, whose defaults are multiples
            // of it.
            fillerData.dWebBoltsDiameter = (double)Utils.getJointParameter(m_joint, "WebBoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            // Edge and plane distances default to 2 diameters and intermediate distances to 3.
            // Example: a diameter of 20 gives 40 and 60.
            fillerData.dWebBoltsEdgeDist1stBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsEdgeDist1stBeam", 2 * fillerData.dWebBoltsDiameter);
            fillerData.dWebBoltsIntermDist1stBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsIntermDist1stBeam", 3 * fillerData.dWebBoltsDiameter);
            fillerData.dWebBoltsPlaneDist1stBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsPlaneDist1stBeam", 2 * fillerData.dWebBoltsDiameter);
            fillerData.dWebBoltsEdgeDistFromEdges = (double)Utils.getJointParameter(m_joint, "WebBoltsEdgeDistFromEdges", 2 * fillerData.dWebBoltsDiameter);
            fillerData.dWebBoltsIntermDist = (double)Utils.getJointParameter(m_joint, "WebBoltsIntermDist", 3 * fillerData.dWebBoltsDiameter);
            fillerData.dWebBoltsEdgeDist2ndBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsEdgeDist2ndBeam", 2 * fillerData.dWebBoltsDiameter);
            fillerData.dWebBoltsIntermDist2ndBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsIntermDist2ndBeam", 3 * fillerData.dWebBoltsDiameter);
            fillerData.dWebBoltsPlaneDist2ndBeam = (double)Utils.getJointParameter(m_joint, "WebBoltsPlaneDist2ndBeam", 2 * fillerData.dWebBoltsDiameter);
            fillerData.nWebBoltsNoCols1stBeam = (int)Utils.getJointParameter(m_joint, "WebBoltsNoCols1stBeam", 2);
            fillerData.nWebBoltsNoRows = (int)Utils.getJointParameter(m_joint, "WebBoltsNoRows", 2);
            fillerData.nWebBoltsNoCols2ndBeam = (int)Utils.getJointParameter(m_joint, "WebBoltsNoCols2ndBeam", 2);
            fillerData.dDistWebPlateFromTop = (double)Utils.getJointParameter(m_joint, "DistWebPlateFromTop", 0);
            fillerData.dLengthWebPlate1stBeam = (double)Utils.getJointParameter(m_joint, "LengthWebPlate1stBeam", 0);
            fillerData.dLengthWebPlate2ndBeam = (double)Utils.getJointParameter(m_joint, "LengthWebPlate2ndBeam", 0);
            fillerData.dWidthWebPlate = (double)Utils.getJointParameter(m_joint, "WidthWebPlate", 0);
            fillerData.dThicknessWebPlate = (double)Utils.getJointParameter(m_joint, "ThicknessWebPlate", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nWebPlateConnectionType = (int)Utils.getJointParameter(m_joint, "WebPlateConnectionType", 0);
            fillerData.nWebPlateSide = (int)Utils.getJointParameter(m_joint, "WebPlateSide", 0);
            fillerData.nWebPlateAlignment = (int)Utils.getJointParameter(m_joint, "WebPlateAlignment", 0);
            fillerData.nDistanceRelation = (int)Utils.getJointParameter(m_joint, "DistanceRelation", 0);
            fillerData.sFlangeBoltsStandardTop = (string)Utils.getJointParameter(m_joint, "FlangeBoltsStandardTop", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sFlangeBoltsMaterialTop = (string)Utils.getJointParameter(m_joint, "FlangeBoltsMaterialTop", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sFlangeBoltsSetTop = (string)Utils.getJointParameter(m_joint, "FlangeBoltsSetTop", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.dFlangeBoltsDiameterTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsDiameterTop", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.nFlangeBoltsNoCols1stBeamTop = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols1stBeamTop", 2);
            fillerData.nFlangeBoltsNoCols2ndBeamTop = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols2ndBeamTop", 2);
            fillerData.nFlangeBoltsNoRowsTop = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoRowsTop", 1);
            fillerData.dFlangeBoltsEdgeDist1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist1stBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsIntermDist1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist1stBeamTop", 3 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsPlaneDist1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist1stBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsEdgeDistFromEdgesTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDistFromEdgesTop", 2 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsIntermDistTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDistTop", 3 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsGaugeDistTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsGaugeDistTop", 2 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsEdgeDist2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist2ndBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsIntermDist2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist2ndBeamTop", 3 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.dFlangeBoltsPlaneDist2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist2ndBeamTop", 2 * fillerData.dFlangeBoltsDiameterTop);
            fillerData.sFlangeBoltsStandardBottom = (string)Utils.getJointParameter(m_joint, "FlangeBoltsStandardBottom", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sFlangeBoltsMaterialBottom = (string)Utils.getJointParameter(m_joint, "FlangeBoltsMaterialBottom", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sFlangeBoltsSetBottom = (string)Utils.getJointParameter(m_joint, "FlangeBoltsSetBottom", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.dFlangeBoltsDiameterBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsDiameterBottom", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.nFlangeBoltsNoCols1stBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols1stBeamBottom", 2);
            fillerData.nFlangeBoltsNoCols2ndBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols2ndBeamBottom", 2);
            fillerData.nFlangeBoltsNoRowsBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoRowsBottom", 1);
            fillerData.nFlangeBoltsNoCols1stBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols1stBeamBottom", 2);
            fillerData.nFlangeBoltsNoCols2ndBeamBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoCols2ndBeamBottom", 2);
            fillerData.nFlangeBoltsNoRowsBottom = (int)Utils.getJointParameter(m_joint, "FlangeBoltsNoRowsBottom", 1);
            fillerData.dFlangeBoltsEdgeDist1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist1stBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsIntermDist1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist1stBeamBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsPlaneDist1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist1stBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsEdgeDistFromEdgesBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDistFromEdgesBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsIntermDistBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDistBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsGaugeDistBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsGaugeDistBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsEdgeDist2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsEdgeDist2ndBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsIntermDist2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsIntermDist2ndBeamBottom", 3 * fillerData.dFlangeBoltsDiameterBottom);
            fillerData.dFlangeBoltsPlaneDist2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangeBoltsPlaneDist2ndBeamBottom", 2 * fillerData.dFlangeBoltsDiameterBottom);
            // Flange plate thickness and width default to the web plate thickness read above.
            fillerData.dFlangePlateThicknessTop = (double)Utils.getJointParameter(m_joint, "FlangePlateThicknessTop", fillerData.dThicknessWebPlate);
            fillerData.dFlangePlateThicknessBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateThicknessBottom", fillerData.dThicknessWebPlate);
            fillerData.dFlangePlateWidthTop = (double)Utils.getJointParameter(m_joint, "FlangePlateWidthTop", fillerData.dThicknessWebPlate);
            fillerData.dFlangePlateWidthBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateWidthBottom", fillerData.dThicknessWebPlate);
            fillerData.nWebReinforcedPlate = (int)Utils.getJointParameter(m_joint, "WebReinforcedPlate", 0);
            // With the value 0, the inner plate values that follow are ignored by every check.
            fillerData.nCreateInnerPlates = (int)Utils.getJointParameter(m_joint, "CreateInnerPlates", 0);
            fillerData.dInnerPlatesThicknessTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesThicknessTop", 0);
            fillerData.dInnerPlatesThicknessBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesThicknessBottom", 0);
            fillerData.dInnerPlatesWidthTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesWidthTop", 0);
            fillerData.dInnerPlatesWidthBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesWidthBottom", 0);
            fillerData.dInnerPlatesDistFromEdgeTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdgeTop", 0);
            fillerData.dInnerPlatesDistFromEdgeBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdgeBottom", 0);
            fillerData.dInnerPlatesDistFromEdge1stBeamTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge1stBeamTop", 0);
            fillerData.dInnerPlatesDistFromEdge2ndBeamTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge2ndBeamTop", 0);
            fillerData.dInnerPlatesDistFromEdge1stBeamBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge1stBeamBottom", 0);
            fillerData.dInnerPlatesDistFromEdge2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesDistFromEdge2ndBeamBottom", 0);
            fillerData.nWebPlateConnectionType = (int)Utils.getJointParameter(m_joint, "WebPlateConnectionType", 0);
            fillerData.nFlangePlateConnectionTypeTop = (int)Utils.getJointParameter(m_joint, "FlangePlateConnectionTypeTop", 0);
            fillerData.nFlangePlateConnectionTypeBottom = (int)Utils.getJointParameter(m_joint, "FlangePlateConnectionTypeBottom", 0);
            fillerData.dWeldsWebPlate1stBeam = (double)Utils.getJointParameter(m_joint, "WeldsWebPlate1stBeam", 0);
            fillerData.dWeldsWebPlate2ndBeam = (double)Utils.getJointParameter(m_joint, "WeldsWebPlate2ndBeam", 0);
            fillerData.dWeldsTopFlangePlate1stBeam = (double)Utils.getJointParameter(m_joint, "WeldsTopFlangePlate1stBeam", 0);
            fillerData.dWeldsTopFlangePlate2ndBeam = (double)Utils.getJointParameter(m_joint, "WeldsTopFlangePlate2ndBeam", 0);
            fillerData.dWeldsBottomFlangePlate1stBeam = (double)Utils.getJointParameter(m_joint, "WeldsBottomFlangePlate1stBeam", 0);
            fillerData.dWeldsBottomFlangePlate2ndBeam = (double)Utils.getJointParameter(m_joint, "WeldsBottomFlangePlate2ndBeam", 0);
            fillerData.dFlangePlateDistFromEdgeTop = (double)Utils.getJointParameter(m_joint, "FlangePlateDistFromEdgeTop", 0);
            fillerData.dFlangePlateDistFromEdgeBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateDistFromEdgeBottom", 0);
            fillerData.dFlangePlateLength1stBeamTop = (double)Utils.getJointParameter(m_joint, "FlangePlateLength1stBeamTop", 0);
            fillerData.dFlangePlateLength2ndBeamTop = (double)Utils.getJointParameter(m_joint, "FlangePlateLength2ndBeamTop", 0);
            fillerData.dFlangePlateLength1stBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateLength1stBeamBottom", 0);
            fillerData.dFlangePlateLength2ndBeamBottom = (double)Utils.getJointParameter(m_joint, "FlangePlateLength2ndBeamBottom", 0);
            fillerData.dInnerPlatesLengthTop = (double)Utils.getJointParameter(m_joint, "InnerPlatesLengthTop", 0);
            fillerData.dInnerPlatesLengthBottom = (double)Utils.getJointParameter(m_joint, "InnerPlatesLengthBottom", 0);
            fillerData.dGapTo1stBeam = (double)Utils.getJointParameter(m_joint, "GapTo1stBeam", 0);
            fillerData.dGapTo2ndBeam = (double)Utils.getJointParameter(m_joint, "GapTo2ndBeam", 0);
            fillerData.nZigZagWebBeam1 = (int)Utils.getJointParameter(m_joint, "ZigZagWebBeam1", 0);
            fillerData.nZigZagWebBeam2 = (int)Utils.getJointParameter(m_joint, "ZigZagWebBeam2", 0);
            fillerData.nZigZagFlangeTopBeam1 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeTopBeam1", 0);
            fillerData.nZigZagFlangeTopBeam2 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeTopBeam2", 0);
            fillerData.nZigZagFlangeDownBeam1 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeDownBeam1", 0);
            fillerData.nZigZagFlangeDownBeam2 = (int)Utils.getJointParameter(m_joint, "ZigZagFlangeDownBeam2", 0);
            // The splice type is read last; no default above depends on it.
            fillerData.nTypeOfSplice = (int)Utils.getJointParameter(m_joint, "TypeOfSplice", 0);
        }

        /// <summary>
        /// Edge offsets of the right top flange bolts. The top and bottom offsets are the margin
        /// between the outer bolt line and the beam flange edge; the left offset is the plane
        /// distance of the 2ndBeam columns.
        /// </summary>
        void getEdgeDistancesRightTopFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            double dPlateWidth = m_ProfilesData[1].W;
            // group is the distance from the flange centre to the outer bolt line: (rows − 1) ×
            // pitch + half the gauge.
            double group = (fillerData.nFlangeBoltsNoRowsTop - 1) * fillerData.dFlangeBoltsIntermDistTop + (fillerData.dFlangeBoltsGaugeDistTop / 2);

            // Example: W = 200, edge 30, 1 row, gauge 100 give group = 50 and an offset of 100 −
            // 30 − 50 = 20.
            dTopOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - group;
            dLeftOff = fillerData.dFlangeBoltsPlaneDist2ndBeamTop;
            dBottomOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - group;
            // Every edge-distance method reports a column situation.
            bColumnSituation = true;
        }

        void getEdgeDistancesLeftTopFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            double dPlateWidth = m_ProfilesData[0].W;
            double group = (fillerData.nFlangeBoltsNoRowsTop - 1) * fillerData.dFlangeBoltsIntermDistTop + (fillerData.dFlangeBoltsGaugeDistTop / 2);

            dTopOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - group;
            dLeftOff = fillerData.dFlangeBoltsPlaneDist1stBeamTop;
            dBottomOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesTop - group;
            bColumnSituation = true;
        }

        void getEdgeDistancesRightBottomFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            double dPlateWidth = m_ProfilesData[1].W;
            double group = (fillerData.nFlangeBoltsNoRowsBottom - 1) * fillerData.dFlangeBoltsIntermDistBottom + (fillerData.dFlangeBoltsGaugeDistBottom / 2);

            dTopOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - group;
            dLeftOff = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom;
            dBottomOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - group;
            bColumnSituation = true;
        }

        void getEdgeDistancesLeftBottomFlangePlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            double dPlateWidth = m_ProfilesData[0].W;
            double group = (fillerData.nFlangeBoltsNoRowsBottom - 1) * fillerData.dFlangeBoltsIntermDistBottom + (fillerData.dFlangeBoltsGaugeDistBottom / 2);

            dTopOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - group;
            dLeftOff = fillerData.dFlangeBoltsPlaneDist1stBeamBottom;
            dBottomOff = dPlateWidth / 2 - fillerData.dFlangeBoltsEdgeDistFromEdgesBottom - group;
            bColumnSituation = true;
        }

        /// <summary>
        /// Vertical and horizontal offsets of the right web bolt group. dTopOff runs from the
        /// profile top to the first row and dBottomOff from the last row to the bottom, so together
        /// with group they add up to the profile height.
        /// </summary>
        void getEdgeDistancesRightWebPlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            double dPlateHeight = m_ProfilesData[1].H;
            // group is the height of the bolt group: (rows − 1) × vertical pitch.
            double group = (fillerData.nWebBoltsNoRows - 1) * fillerData.dWebBoltsIntermDist;
            if (fillerData.nDistanceRelation == 1)
            {
                // Aligned modes measure from the top; with distance relation 1 the stored distance
                // is already the offset of the first row.
                if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3)
                {
                    dTopOff = fillerData.dDistWebPlateFromTop;
                }
                else
                {
                    // Centred mode puts the group mid-height and shifts it by
                    // dDistWebPlateFromTop. Example: H = 400, 3 rows at 70 give group = 140 and
                    // dTopOff = 200 − 70 = 130.
                    dTopOff = dPlateHeight / 2 - group / 2 + fillerData.dDistWebPlateFromTop;
                }
                // Continuing the example: 400 − 130 − 140 = 130.
                dBottomOff = dPlateHeight - dTopOff - group;
            }
            else
            {
                if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3)
                {
                    // Without distance relation 1, the plate offset is taken to the plate edge, so
                    // the bolt edge distance is added.
                    dTopOff = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
                }
                else
                {
                    dTopOff = dPlateHeight / 2 - group / 2 + fillerData.dDistWebPlateFromTop;
                }
                dBottomOff = dPlateHeight - dTopOff - group;
            }
            // The left offset is the plane distance of the 2ndBeam web bolts.
            dLeftOff = fillerData.dWebBoltsPlaneDist2ndBeam;
            bColumnSituation = true;
        }

        /// <summary>
        /// Same rules as the right web, using the first beam's height and the 1stBeam plane
        /// distance.
        /// </summary>
        void getEdgeDistancesLeftWebPlate(RectangularBoltPattern BoltPattern, JointFillerData fillerData, out double dLeftOff, out double dTopOff, out double dBottomOff, out bool bColumnSituation)
        {
            double dPlateHeight = m_ProfilesData[0].H;
            double group = (fillerData.nWebBoltsNoRows - 1) * fillerData.dWebBoltsIntermDist;
            if (fillerData.nDistanceRelation == 1)
            {
                if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3)
                {
                    dTopOff = fillerData.dDistWebPlateFromTop;
                }
                else
                {
                    dTopOff = dPlateHeight / 2 - group / 2 + fillerData.dDistWebPlateFromTop;
                }
                dBottomOff = dPlateHeight - dTopOff - group;
            }
            else
            {
                if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3)
                {
                    dTopOff = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
                }
                else
                {
                    dTopOff = dPlateHeight / 2 - group / 2 + fillerData.dDistWebPlateFromTop;
                }
                dBottomOff = dPlateHeight - dTopOff - group;
            }
            dLeftOff = fillerData.dWebBoltsPlaneDist1stBeam;
            bColumnSituation = true;
        }

        /// <summary>
        /// Checks the flange splice plates for the force one flange carries. A tensile force gets
        /// yield, net-section ultimate and, for bolted sides, block tearing checks; a compressive
        /// force gets a yield check only. Areas and strengths include the inner plates when they
        /// exist.
        /// </summary>
        CheckState SplicePlateVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
        {
            CheckState result = CheckState.kOK;
            Report.AddSection(Prompts.Instance["JCheck_SplicePlateVerifications"]);

            double stressFormula;
            double stress;
            double tensionFormula;
            double stressFormulaMaxForce, stressPlateMaxForce, stressPlateMaxForce2;
            double compressionFormulaMaxForce;
            double dCorrZig;
            double dAgross, dAnet, dAnt, dAnv;
            double dgammaM0, dgammaMm2;
            double dAveragefu;
            double dAveragefy;
            SpliceJointEffortDistribution effDistribution = right ? m_SpliceEff_Right : m_SpliceEff_Left;

            // Type 1 gives the flange its area share of N and its inertia share of M.
            if (fillerData.nTypeOfSplice == 1)
            {
                // With inner plates, the lever arm comes from the inspector; without them it is
                // measured between the outer plate mid-planes. M is multiplied by 10^3 in both
                // cases.
                if (fillerData.nCreateInnerPlates == 1)
                    stressFormula = BoltInspector.NumberOfFlanges * effDistribution.Iy_flange / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] * Math.Pow(10, 3) / BoltInspector.MomentArm;
                else
                {
                    double dProfileHeight = 0.0;
                    double dLeverArm;
                    if (right)
                    {
                        dProfileHeight = m_ProfilesData[1].H;
                    }
                    else
                    {
                        dProfileHeight = m_ProfilesData[0].H;
                    }
                    // Lever arm = profile height plus half of each outer plate thickness. Example:
                    // H = 300 and 10 mm plates give 310.
                    dLeverArm = dProfileHeight + fillerData.dFlangePlateThicknessTop / 2 + fillerData.dFlangePlateThicknessBottom / 2;
                    stressFormula = BoltInspector.NumberOfFlanges * effDistribution.Iy_flange / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] * Math.Pow(10, 3) / dLeverArm;
                }
                if (top)
                {
                    // M adds tension on the top flange and subtracts it on the bottom, so the sign
                    // of stress picks the check below.
                    stress = effDistribution.A_flange / effDistribution.A_profile * m_dfN[nTorsorsIndex] + stressFormula;
                }
                else
                {
                    stress = effDistribution.A_flange / effDistribution.A_profile * m_dfN[nTorsorsIndex] - stressFormula;
                }

            }
            else
            {
                // The other types use the whole M over the lever arm and split N evenly between
                // the flanges.
                if (fillerData.nCreateInnerPlates == 1)
                    stressFormula = m_dfM[nTorsorsIndex] * Math.Pow(10, 3) / BoltInspector.MomentArm;
                else
                {
                    double dProfileHeight = 0.0;
                    double dLeverArm;
                    if (right)
                    {
                        dProfileHeight = m_ProfilesData[1].H;
                    }
                    else
                    {
                        dProfileHeight = m_ProfilesData[0].H;
                    }
                    dLeverArm = dProfileHeight + fillerData.dFlangePlateThicknessTop / 2 + fillerData.dFlangePlateThicknessBottom / 2;
                    stressFormula = m_dfM[nTorsorsIndex] * Math.Pow(10, 3) / dLeverArm;
                }

                if (top)
                {
                    // Example: N = 100, 2 flanges, stressFormula = 300 give 350 on top and −250 on
                    // the bottom.
                    stress = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges + stressFormula;
                }
                else
                {
                    stress = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges - stressFormula;
                }

            }
            dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            dgammaMm2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
            // Each area and strength helper reads the top or bottom plates and adds the inner
            // plates when they exist.
            dAgross = CalculateA(BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector);
            dAnet = CalculateAnet(BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector);
            dAveragefu = CalculateFu(BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector);
            dAveragefy = CalculateFy(BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector);
            dAnt = CalculateAnt(BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector);
            dAnv = CalculateAnv(BoltPattern, fillerData, nTorsorsIndex, top, right, BoltInspector);

            // Tension yield resistance is Agross × fy / γM0.
            tensionFormula = dAgross * dAveragefy / dgammaM0;
            // Net-section ultimate resistance is 0.9 × Anet × fu / γM2.
            stressFormulaMaxForce = 0.9 * dAnet * dAveragefu / dgammaMm2;
            // Concentric block tearing resistance: fu × Ant / γM2 + fy × Anv / (γM0 × √3).
            stressPlateMaxForce = (dAveragefu * dAnt) / dgammaMm2 + (dAveragefy * dAnv) / (dgammaM0 * Math.Sqrt(3));
            // Eccentric block tearing halves the tension term.
            stressPlateMaxForce2 = 0.5 * (dAveragefu * dAnt) / dgammaMm2 + (dAveragefy * dAnv) / (dgammaM0 * Math.Sqrt(3));
            compressionFormulaMaxForce = dAgross * dAveragefy / dgammaM0;
            // Zero counts as tension, so an unloaded plate goes through the tension checks.
            if (stress >= 0)
            {
                Report.AddSubSection(Prompts.Instance["JCheck_TensionYieldingVerification"]);
                AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula"]);
                if (fillerData.nTypeOfSplice == 1)
                {
                    if (top)
                    {
                        AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula_Extend4"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckTensionYielding_Formula_Extended_Vals4"], effDistribution.A_flange, effDistribution.A_profile, m_dfN[nTorsorsIndex], stressFormula, dAgross, dAveragefy, dgammaM0));
                    }
                    else
                    {
                        AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula_Extend3"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckTensionYielding_Formula_Extended_Vals3"], effDistribution.A_flange, effDistribution.A_profile, m_dfN[nTorsorsIndex], stressFormula, dAgross, dAveragefy, dgammaM0));
                    }
                }
                else
                {
                    if (top)
                    {
                        AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula_Extend2"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckTensionYielding_Formula_Extended_Vals2"], m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, stressFormula, dAgross, dAveragefy, dgammaM0));
                    }
                    else
                    {
                        AddReportLine(Report, Prompts.Instance["JCheckTensionYielding_Formula_Extend"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckTensionYielding_Formula_Extended_Vals"], m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, stressFormula, dAgross, dAveragefy, dgammaM0));
                    }
                }
                result |= Report.Inequality("Inequality_Force", stress, tensionFormula);

                Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
                AddReportLine(Report, Prompts.Instance["JCheck_SplicePlateVerifications_TensionUltim_Formula"]);
                AddReportLine(Report, Prompts.Instance["JCheck_SplicePlateVerifications_TensionUltim_Formula1_Extended"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlateVerifications_TensionUltim_Formula1_Vals"], stress, dAnet, dAveragefu, dgammaMm2));
                result |= Report.Inequality("Inequality_Force", stress, stressFormulaMaxForce);

                // Block tearing needs bolt holes, so welded sides skip it.
                if (forBolts)
                {
                    GetNEccentricity(fillerData, BoltPattern, out dCorrZig, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);

                    Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
                    // For flange bolts, GetNEccentricity returns −BeamOffsetX, so a beam without X
                    // offset takes the concentric formula.
                    if (dCorrZig == 0)
                    {
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula"], 1));
                        AddReportLine(Report, Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Extend1"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals1"], stress, dAveragefu, dAnt, dgammaMm2, dAveragefy, dAnv, dgammaM0, Math.Sqrt(3)));
                        result |= Report.Inequality("Inequality_Force", stress, stressPlateMaxForce);
                    }
                    else
                    {
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula"], 2));
                        AddReportLine(Report, Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Extend2"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals2"], stress, dAveragefu, dAnt, dgammaMm2, dAveragefy, dAnv, dgammaM0, Math.Sqrt(3)));
                        result |= Report.Inequality("Inequality_Force", stress, stressPlateMaxForce2);
                    }
                }
            }
            else
            {
                // Compression uses the same gross area and yield strength as tension yielding.
                Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);
                AddReportLine(Report, Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding_Formula"]);
                AddReportLine(Report, Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding_Formula_Extended"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding_Formula_Extended_Vals"], stress, dAgross, dAveragefy, dgammaM0));
                result |= Report.Inequality("Inequality_Force", stress, compressionFormulaMaxForce);
            }
            return result;
        }

        /// <summary>
        /// Checks the web splice plates: gross-section shear yield, net-section shear ultimate and,
        /// for bolted sides, block tearing, all scaled by the number of identical plates and
        /// compared with V.
        /// </summary>
        CheckState WebPlateVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
        {
            CheckState result = CheckState.kOK;

            Report.AddSection(Prompts.Instance["JCheck_WebPlateVerifications"]);
            double dVpl;
            double fy = m_WebPlateMaterial.Fy;
            double fu = m_WebPlateMaterial.Fu;
            double dgammaM0;
            double dgammaM2;
            double Avw;
            dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            dgammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
            // Gross shear area is the plate thickness times its width.
            Avw = fillerData.dThicknessWebPlate * fillerData.dWidthWebPlate;
            // Shear yield resistance is n × fy × Avw / (γM0 × √3).
            dVpl = (BoltInspector.NumberOfIdenticalConnObjs * fy * Avw) / (dgammaM0 * Math.Sqrt(3));
            Report.AddSubSection(Prompts.Instance["JCheck_ShearYield"]);
            AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula"]);
            AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula_Extended"]);
            AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, fy, fillerData.dWidthWebPlate * fillerData.dThicknessWebPlate, dgammaM0, Math.Sqrt(3)));
            result |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVpl);

            Report.AddSubSection(Prompts.Instance["JCheck_ShearUltimate"]);

            // Hole diameter is the bolt diameter plus the pattern's hole tolerance.
            double diameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            double dAnvShear = 0.0;
            // The net area removes one hole per vertical bolt row. Example: width 200, 3 rows,
            // hole 22, t = 10 give (200 − 66) × 10 = 1340.
            dAnvShear = (fillerData.dWidthWebPlate - BoltPattern.nv * diameter) * fillerData.dThicknessWebPlate;
            // Shear ultimate resistance is n × 0.9 × fu × Anv / (γM2 × √3).
            double dVpluo = BoltInspector.NumberOfIdenticalConnObjs * 0.9 * fu * dAnvShear / (dgammaM2 * Math.Sqrt(3));
            AddReportLine(Report, Prompts.Instance["JCheckShearUltimate_Formula"]);
            AddReportLine(Report, Prompts.Instance["JCheckShearUltimate_Formula_Extended"]);
            AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearUltimate_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, fu, dAnvShear, dgammaM2, Math.Sqrt(3)));
            result |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVpluo);

            // Only bolted sides reach block tearing.
            if (forBolts)
            {
                Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
                // Three tension-path candidates: edge plus all horizontal pitches, pitches only,
                // and edge only, each less the holes they cross.
                double Ant = (BoltPattern.ehR + (BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 0.5) * diameter) * fillerData.dThicknessWebPlate;
                double Ant1 = ((BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 1.0) * diameter) * fillerData.dThicknessWebPlate;
                double Ant2 = (BoltPattern.ehR - 0.5 * diameter) * fillerData.dThicknessWebPlate;
                // The smallest of the three candidates is used as the tension area.
                double dAntw = Math.Min(Math.Min(Ant, Ant1), Ant2);

                double Anv;
                double Anv1 = 0.0, Anv2 = 0.0;

                // A positive V measures the shear path from the top edge distance, any other V
                // from the bottom one.
                if (m_dfV[nTorsorsIndex] > 0)
                {
                    Anv1 = (fillerData.dWidthWebPlate - BoltPattern.evT - (BoltPattern.nv - 0.5) * diameter) * fillerData.dThicknessWebPlate;
                    Anv2 = 2 * (fillerData.dWidthWebPlate - BoltPattern.evT - (BoltPattern.nv - 0.5) * diameter) * fillerData.dThicknessWebPlate;
                }
                else
                {
                    Anv1 = (fillerData.dWidthWebPlate - BoltPattern.evB - (BoltPattern.nv - 0.5) * diameter) * fillerData.dThicknessWebPlate;
                    Anv2 = 2 * (fillerData.dWidthWebPlate - BoltPattern.evB - (BoltPattern.nv - 0.5) * diameter) * fillerData.dThicknessWebPlate;
                }

                // Anv2 is twice Anv1, so for a non-negative Anv1 the minimum is Anv1.
                Anv = Math.Min(Anv1, Anv2);

                double dGap;
                if (right)
                    dGap = fillerData.dGapTo2ndBeam;
                else
                    dGap = fillerData.dGapTo1stBeam;

                // The plate-to-group offset is half the pattern length plus the gap plus the
                // inspector's left offset.
                double leftOffset = BoltPattern.HorizLength / 2 + dGap + BoltInspector.BoltHorizontalLeftOffset[1];
                double dAnet;
                GetNEccentricity(fillerData, BoltPattern, out dAnet, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);
                // The concentric formula applies only when both the offset and the eccentricity
                // are exactly zero.
                if (leftOffset == 0 && dAnet == 0)
                {
                    double dVerify = BoltInspector.NumberOfIdenticalConnObjs * (fu * dAntw / dgammaM2 + fy * Anv / (dgammaM0 * Math.Sqrt(3)));
                    AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula2"]);
                    AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended2"]);
                    AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, fu, dAntw, dgammaM2, fy, Anv, dgammaM0, Math.Sqrt(3)));
                    result |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVerify);
                }
                else
                {
                    // Otherwise the tension term is halved, as for eccentric block tearing.
                    double dVerify = BoltInspector.NumberOfIdenticalConnObjs * (0.5 * fu * dAntw / dgammaM2 + fy * Anv / (dgammaM0 * Math.Sqrt(3)));
                    AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula"]);
                    AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended"]);
                    AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], BoltInspector.NumberOfIdenticalConnObjs, fu, dAntw, dgammaM2, fy, Anv, dgammaM0, Math.Sqrt(3)));
                    result |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVerify);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the beam flange itself, with the flange width and thickness of this side's
        /// profile, for the same force as SplicePlateVerifications: gross yield, net ultimate and,
        /// for bolted sides, block tearing in tension, or gross yield in compression.
        /// </summary>
        CheckState FlangeVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
        {
            CheckState result = CheckState.kOK;
            Report.AddSection(Prompts.Instance["JCheck_FlangeVerifications"]);
            double stressFormula;
            double stress;
            double tensionFormulaMaxForce, stressTearMaxForce, stressShearMaxForce, stressShearMaxForce2, compressionFormulaMaxForce;
            double dAgross, dAnet, dAnv;
            double fu, fy;
            double diameter;
            double dgammaM2;
            double dgammaM0;
            double spaceBetweenBolts, spaceBetweenBolts1, spaceBetwenBolts8;
            double dAnt2;

            dgammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            dgammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");

            // The areas here come from the beam profile, not from the splice plates.
            double plateWidth = m_ProfilesData[right ? 1 : 0].W;
            double plateThickness = m_ProfilesData[right ? 1 : 0].tf;

            // Same hole diameter as in the plate checks: bolt diameter plus hole tolerance.
            diameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            if (top)
            {
                spaceBetwenBolts8 = fillerData.dFlangeBoltsIntermDistTop;
                // fy and fu here come from the beam material, matching the beam flange areas.
                fy = m_ProfilesData[right ? 1 : 0].Material.Fy;
                fu = m_ProfilesData[right ? 1 : 0].Material.Fu;
                if (right)
                {
                    spaceBetweenBolts1 = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
                    // spaceBetweenBolts is the plane distance less the gap, measured from the beam
                    // end to the first bolt column.
                    spaceBetweenBolts = fillerData.dFlangeBoltsPlaneDist2ndBeamTop - fillerData.dGapTo2ndBeam;
                }
                else
                {
                    spaceBetweenBolts1 = fillerData.dFlangeBoltsIntermDist1stBeamTop;
                    spaceBetweenBolts = fillerData.dFlangeBoltsPlaneDist1stBeamTop - fillerData.dGapTo1stBeam;
                }

            }
            else
            {
                spaceBetwenBolts8 = fillerData.dFlangeBoltsIntermDistBottom;
                fy = m_ProfilesData[right ? 1 : 0].Material.Fy;
                fu = m_ProfilesData[right ? 1 : 0].Material.Fu;
                if (right)
                {
                    spaceBetweenBolts1 = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
                    spaceBetweenBolts = fillerData.dFlangeBoltsPlaneDist2ndBeamBottom - fillerData.dGapTo2ndBeam;
                }
                else
                {
                    spaceBetweenBolts1 = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
                    spaceBetweenBolts = fillerData.dFlangeBoltsPlaneDist1stBeamBottom - fillerData.dGapTo1stBeam;
                }
            }

            SpliceJointEffortDistribution effDistribution = right ? m_SpliceEff_Right : m_SpliceEff_Left;

            // The same force split as SplicePlateVerifications, always using the inspector's lever
            // arm.
            if (fillerData.nTypeOfSplice == 1)
            {
                stressFormula = BoltInspector.NumberOfFlanges * effDistribution.Iy_flange / effDistribution.Iy_profile * m_dfM[nTorsorsIndex] * Math.Pow(10, 3) / BoltInspector.MomentArm;
                if (top)
                {
                    stress = effDistribution.A_flange / effDistribution.A_profile * m_dfN[nTorsorsIndex] + stressFormula;
                }
                else
                {
                    stress = effDistribution.A_flange / effDistribution.A_profile * m_dfN[nTorsorsIndex] - stressFormula;
                }
            }
            else
            {
                // Other types split N over the flanges and add or subtract M over the lever arm.
                stressFormula = m_dfM[nTorsorsIndex] * Math.Pow(10, 3) / BoltInspector.MomentArm;
                if (top)
                {
                    stress = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges + stressFormula;
                }
                else
                {
                    stress = m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges - stressFormula;
                }
            }

            // The gross and net areas use the full flange width; the net area removes one hole per
            // bolt line across the width.
            dAgross = plateWidth * plateThickness;
            tensionFormulaMaxForce = dAgross * fy / dgammaM0;
            // Example: W = 200, 4 lines, hole 22, tf = 10 give (200 − 88) × 10 = 1120.
            dAnet = (plateWidth - BoltPattern.nh * diameter) * plateThickness;
            stressTearMaxForce = 0.9 * dAnet * fu / dgammaM2;
            compressionFormulaMaxForce = dAgross * fy / dgammaM0;

            // nh is an integer (it is passed to CalculateNvInner's int parameter), so nh / 2
            // truncates; it counts the bolt lines on each side of the web.
            double dnv9 = (BoltPattern.nh / 2 - 1) * spaceBetwenBolts8;
            double dnv9_p1 = 2 * (dnv9 - ((BoltPattern.nh / 2 - 1) * diameter)) * plateThickness;
            double dnv9_p2 = (BoltPattern.ehL - 0.5 * diameter + (BoltPattern.ehR - 0.5 * diameter)) * plateThickness;
            // With one line per side, the tension area is the two edge strips and two shear paths
            // run along the beam.
            if (BoltPattern.nh / 2 == 1)
            {
                dAnt2 = dnv9_p2;
                dAnv = 2 * ((BoltPattern.nv - 1) * spaceBetweenBolts1 + spaceBetweenBolts - (BoltPattern.nv - 0.5) * diameter) * plateThickness;
            }
            else
            {
                // Otherwise the smaller of the strip between inner lines and the edge strips
                // governs. Example: p = 60, hole 22, tf = 10 give 2 × 38 × 10 = 760 against edges
                // of 40: 58 × 10 = 580, so the edges govern.
                dAnt2 = Math.Min(dnv9_p1, dnv9_p2);
                if (dAnt2 == dnv9_p1)
                {
                    dAnv = 4 * ((BoltPattern.nv - 1) * spaceBetweenBolts1 + spaceBetweenBolts - (BoltPattern.nv - 0.5) * diameter) * plateThickness;
                }
                else
                {
                    dAnv = 2 * ((BoltPattern.nv - 1) * spaceBetweenBolts1 + spaceBetweenBolts - (BoltPattern.nv - 0.5) * diameter) * plateThickness;
                }
            }

            // The same concentric and eccentric block tearing formulas as for the splice plate,
            // with the flange areas.
            stressShearMaxForce = fu * dAnt2 / dgammaM2 + fy * dAnv / (dgammaM0 * Math.Sqrt(3));
            // This eccentric variant halves the tension term.
            stressShearMaxForce2 = 0.5 * fu * dAnt2 / dgammaM2 + fy * dAnv / (dgammaM0 * Math.Sqrt(3));

            if (stress >= 0)
            {
                Report.AddSubSection(Prompts.Instance["JCheck_TensionYieldingVerification"]);
                AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula"]);
                if (fillerData.nTypeOfSplice == 1)
                {
                    if (top)
                    {
                        AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended3"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended_Vals3"], effDistribution.A_flange, effDistribution.A_profile, m_dfN[nTorsorsIndex], stressFormula, dAgross, fy, dgammaM0));
                    }
                    else
                    {
                        AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended4"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended_Vals4"], effDistribution.A_flange, effDistribution.A_profile, m_dfN[nTorsorsIndex], stressFormula, dAgross, fy, dgammaM0));
                    }
                }
                else
                {
                    if (top)
                    {
                        AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended_Vals"], m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, stressFormula, dAgross, fy, dgammaM0));
                    }
                    else
                    {
                        AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended2"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionYielding_Formula_Extended_Vals2"], m_dfN[nTorsorsIndex], BoltInspector.NumberOfFlanges, stressFormula, dAgross, fy, dgammaM0));
                    }
                }
                result |= Report.Inequality("Inequality_Force", stress, tensionFormulaMaxForce);

                Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
                AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionUltim_Formula"]);
                AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_TensionUltim_Formula_Extended"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_TensionUltim_Formula_Extended_Vals"], stress, dAnet, fu, dgammaM2));
                result |= Report.Inequality("Inequality_Force", stress, stressTearMaxForce);

                // Only bolted sides reach flange block tearing.
                if (forBolts)
                {
                    double dAntw;
                    GetNEccentricity(fillerData, BoltPattern, out dAntw, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);

                    Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
                    // For flange bolts the eccentricity is −BeamOffsetX, so a beam without X
                    // offset takes the concentric formula.
                    if (dAntw == 0)
                    {
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula"], 1));
                        AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula_Extended1"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals1"], stress, fu, dAnt2, dgammaM2, fy, dAnv, dgammaM0, Math.Sqrt(3)));
                        result |= Report.Inequality("Inequality_Force", stress, stressShearMaxForce);
                    }
                    else
                    {
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula"], 2));
                        AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_BlockTearing_Formula_Extended2"]);
                        AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SplicePlate_BlockTearing_Formula_Vals2"], stress, fu, dAnt2, dgammaM2, fy, dAnv, dgammaM0, Math.Sqrt(3)));
                        result |= Report.Inequality("Inequality_Force", stress, stressShearMaxForce2);
                    }
                }
            }
            else
            {
                Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);
                AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_CompressionYielding_Formula"]);
                AddReportLine(Report, Prompts.Instance["JCheck_FlangeVerifications_CompressionYielding_Formula_Extended"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_SpliceVerifications_CompressionYielding_Formula_Extended_Vals"], stress, dAgross, fy, dgammaM0));
                result |= Report.Inequality("Inequality_Force", stress, compressionFormulaMaxForce);
            }
            return result;
        }

        /// <summary>
        /// Checks the beam web at a bolted web side: shear yield over the plate width times the web
        /// thickness, then block tearing using the vertical offsets that checkBoltsOnWeb stored in
        /// the inspector.
        /// </summary>
        CheckState WebMemberVerifications(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool right, BoltStrengthCheck BoltInspector, bool forBolts)
        {
            CheckState result = CheckState.kOK;
            Report.AddSection(Prompts.Instance["JCheck_WebMemberVerifications"]);
            double dVpl;
            double fy;
            double fu;
            double tyw;
            double dGammaM0;
            double dGammaM2;
            double Awv;
            double dDiameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            double dNetD1;
            // dNetD1 is the distance from the beam end to the first bolt column: the plane
            // distance less the gap.
            if (right)
                dNetD1 = fillerData.dWebBoltsPlaneDist2ndBeam - fillerData.dGapTo2ndBeam;
            else
                dNetD1 = fillerData.dWebBoltsPlaneDist1stBeam - fillerData.dGapTo1stBeam;
            Material Material = m_ProfilesData[right ? 1 : 0].Material;

            fy = Material.Fy;
            fu = Material.Fu;
            tyw = m_ProfilesData[right ? 1 : 0].tw;
            double dHb = m_ProfilesData[right ? 1 : 0].H;
            dGammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            dGammaM2 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
            // The shear area is the web plate width times the beam web thickness, one web.
            Awv = fillerData.dWidthWebPlate * tyw;
            // The factor 1 is the single beam web, unlike the plate check, which multiplies by the
            // plate count.
            dVpl = (1 * fy * Awv) / (dGammaM0 * Math.Sqrt(3));
            Report.AddSubSection(Prompts.Instance["JCheck_WebMemberInShear"]);
            AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula"]);
            AddReportLine(Report, Prompts.Instance["JCheckShearYield_Formula_Extended"]);
            AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearYield_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], 1, fy, Awv, dGammaM0, Math.Sqrt(3)));
            result |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVpl);

            Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
            // The three tension-path candidates use dNetD1 as the edge, as in
            // WebPlateVerifications.
            double Ant = (dNetD1 + (BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 0.5) * dDiameter) * tyw;
            double Ant1 = ((BoltPattern.nh - 1) * BoltPattern.sh - (BoltPattern.nh - 1.0) * dDiameter) * tyw;
            double Ant2 = (dNetD1 - 0.5 * dDiameter) * tyw;
            // The smallest candidate is used as the tension area.
            double dAnetDwb = Math.Min(Math.Min(Ant, Ant1), Ant2);

            double Anv;
            double Anv1, Anv2;
            double dGap;
            // A positive V runs the shear path from the top offset, any other V from the bottom
            // offset; both were set in checkBoltsOnWeb.
            if (m_dfV[nTorsorsIndex] > 0)
            {
                Anv1 = (dHb - BoltInspector.BoltVerticalTopOffset[1] - (BoltPattern.nv - 0.5) * dDiameter) * tyw;
                Anv2 = 2 * (dHb - BoltInspector.BoltVerticalTopOffset[1] - (BoltPattern.nv - 0.5) * dDiameter) * tyw;
            }
            else
            {
                Anv1 = (dHb - BoltInspector.BoltVerticalBottomOffset[1] - (BoltPattern.nv - 0.5) * dDiameter) * tyw;
                Anv2 = 2 * (dHb - BoltInspector.BoltVerticalBottomOffset[1] - (BoltPattern.nv - 0.5) * dDiameter) * tyw;
            }
            // As in the plate check, the doubled candidate never wins while Anv1 is non-negative.
            Anv = Math.Min(Anv1, Anv2);

            if (right)
                dGap = fillerData.dGapTo2ndBeam;
            else
                dGap = fillerData.dGapTo1stBeam;

            // The offset is built as in WebPlateVerifications and chooses the concentric or
            // eccentric formula.
            double dLeftOffset = BoltPattern.HorizLength / 2 + dGap + BoltInspector.BoltHorizontalLeftOffset[1];
            double dAnet;
            GetNEccentricity(fillerData, BoltPattern, out dAnet, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);
            // The concentric case needs both values to be exactly zero.
            if (dLeftOffset == 0 && dAnet == 0)
            {
                double dVerify = 1 * (fu * dAnetDwb / dGammaM2 + fy * Anv / (dGammaM0 * Math.Sqrt(3)));
                AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula2"]);
                AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended2"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals2"], m_dfV[nTorsorsIndex], 1, fu, dAnetDwb, dGammaM2, fy, Anv, dGammaM0, Math.Sqrt(3)));
                result |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVerify);
            }
            else
            {
                double dVerify = 1 * (0.5 * fu * dAnetDwb / dGammaM2 + fy * Anv / (dGammaM0 * Math.Sqrt(3)));
                AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula"]);
                AddReportLine(Report, Prompts.Instance["JCheckShearTear_Formula_Extended"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheckShearTear_Formula_Extended_Vals"], m_dfV[nTorsorsIndex], 1, fu, dAnetDwb, dGammaM2, fy, Anv, dGammaM0, Math.Sqrt(3)));
                result |= Report.Inequality("Inequality_Force", m_dfV[nTorsorsIndex], dVerify);
            }
            return result;
        }

        /// <summary>
        /// Writes one formula or value line as its own paragraph.
        /// </summary>
        void AddReportLine(JointDesignReport Report, string Line)
        {
            Report.AddParagraph(Line);
        }

        /// <summary>
        /// Counts how many across-width bolt lines fall inside the inner plate, walking from the
        /// flange plate edge. It removes the edge distance first, then one pitch per line, using
        /// the gauge where the walk reaches the middle of the group, and stops once the remaining
        /// width is not positive or no lines are left.
        /// </summary>
        int CalculateNvInner(double InnerPlateDistFromEdge, double InnerPlateWidth, int NoOfRows, double SplicePlateIntermediateDistance, double SplicePlateEdgeDistance, double SplicePlateGaugeDistance)
        {
            int nv = 0;
            // The walk starts at the far side of the inner plate, measured from the plate edge.
            double dWidth = InnerPlateDistFromEdge + InnerPlateWidth;
            int nRows = NoOfRows;
            dWidth -= SplicePlateEdgeDistance;
            // An inner plate that does not reach the first bolt line holds no bolts.
            if (dWidth < 0)
                return 0;

            // The first line counts as soon as the edge distance fits, even when no width remains
            // after it.
            if (NoOfRows != 0)
            {
                nv++;
                nRows--;
            }

            while (dWidth > 0 && nRows != 0)
            {
                // When nRows equals half the total, the next gap is the gauge between the halves.
                if (nRows != NoOfRows / 2)
                {
                    dWidth -= SplicePlateIntermediateDistance;
                    if (dWidth > 0)
                    {
                        nRows--;
                        nv++;
                    }
                }
                else
                {
                    dWidth -= SplicePlateGaugeDistance;
                    if (dWidth > 0)
                    {
                        nRows--;
                        nv++;
                    }
                }
            }
            return nv;
        }

        /// <summary>
        /// Gross area of the splice plates at one flange: the outer plate plus two inner plates
        /// when inner plates exist.
        /// </summary>
        double CalculateA(RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
        {
            double result;
            if (top)
            {
                result = fillerData.dFlangePlateWidthTop * fillerData.dFlangePlateThicknessTop;
                if (fillerData.nCreateInnerPlates == 1)
                {
                    // Example: 200 × 10 + 2 × (80 × 10) = 3600.
                    result += 2 * (fillerData.dInnerPlatesThicknessTop * fillerData.dInnerPlatesWidthTop);
                }
            }
            else
            {
                result = fillerData.dFlangePlateWidthBottom * fillerData.dFlangePlateThicknessBottom;
                if (fillerData.nCreateInnerPlates == 1)
                {
                    result += 2 * (fillerData.dInnerPlatesThicknessBottom * fillerData.dInnerPlatesWidthBottom);
                }
            }
            return result;
        }

        /// <summary>
        /// Net area of the splice plates: the outer plate loses one hole per across-width line, and
        /// each of the two inner plates loses the holes CalculateNvInner counts inside it.
        /// </summary>
        double CalculateAnet(RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
        {
            double anet;
            // Holes are bolt diameter plus the pattern's hole tolerance.
            double diameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
            double nvInner;
            if (top)
            {
                anet = (fillerData.dFlangePlateWidthTop - BoltPattern.nh * diameter) * fillerData.dFlangePlateThicknessTop;
                if (fillerData.nCreateInnerPlates == 1)
                {
                    nvInner = CalculateNvInner(
                        fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop, BoltPattern.nh,
                        fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop, fillerData.dFlangeBoltsGaugeDistTop
                        );
                    // The inner count is found from one plate edge and doubled for the two inner
                    // plates.
                    anet += 2 * (fillerData.dInnerPlatesWidthTop - nvInner * diameter) * fillerData.dInnerPlatesThicknessTop;
                }
            }
            else
            {
                anet = (fillerData.dFlangePlateWidthBottom - BoltPattern.nh * diameter) * fillerData.dFlangePlateThicknessBottom;
                if (fillerData.nCreateInnerPlates == 1)
                {
                    nvInner = CalculateNvInner(
                        fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom, BoltPattern.nh,
                        fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom, fillerData.dFlangeBoltsGaugeDistBottom
                        );
                    anet += 2 * (fillerData.dInnerPlatesWidthBottom - nvInner * diameter) * fillerData.dInnerPlatesThicknessBottom;
                }
            }
            return anet;
        }

        /// <summary>
        /// Net tension area for splice plate block tearing. With one line per side it takes the
        /// smaller of the gauge strip and the edge strips of the outer plate. Otherwise it adds,
        /// for inner plates only, twice the smaller of the inner pitch strip and the inner edge
        /// strips.
        /// </summary>
        double CalculateAnt(RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
        {
            double result;
            double spaceBetwenBolts8;
            double group;
            double dDiameter;
            double plateThickness;
            double Anv;
            double Anv2;
            double tColumnOff;
            double bColumnOff;
            if (top)
            {
                spaceBetwenBolts8 = fillerData.dFlangeBoltsIntermDistTop;
                group = fillerData.dFlangeBoltsGaugeDistTop;
                dDiameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
                plateThickness = fillerData.dFlangePlateThicknessTop;
                // Anv holds the count of bolt lines inside the inner plate, computed even when no
                // inner plates exist; those cases multiply it by 0 below.
                Anv = CalculateNvInner(
                       fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop, BoltPattern.nh,
                       fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop, fillerData.dFlangeBoltsGaugeDistTop);
                Anv2 = fillerData.dInnerPlatesThicknessTop;
                tColumnOff = BoltPattern.ehL + fillerData.dInnerPlatesDistFromEdgeTop;
                bColumnOff = BoltPattern.ehR + fillerData.dInnerPlatesDistFromEdgeTop;
            }
            else
            {
                spaceBetwenBolts8 = fillerData.dFlangeBoltsIntermDistBottom;
                group = fillerData.dFlangeBoltsGaugeDistBottom;
                dDiameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
                plateThickness = fillerData.dFlangePlateThicknessBottom;
                Anv = CalculateNvInner(
                       fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom, BoltPattern.nh,
                       fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom, fillerData.dFlangeBoltsGaugeDistBottom);
                Anv2 = fillerData.dInnerPlatesThicknessBottom;
                tColumnOff = BoltPattern.ehL + fillerData.dInnerPlatesDistFromEdgeBottom;
                bColumnOff = BoltPattern.ehR + fillerData.dInnerPlatesDistFromEdgeBottom;
            }
            // nh / 2 == 1 holds for 2 or 3 lines, since the division truncates.
            if (BoltPattern.nh / 2 == 1)
            {
                // Example: gauge 100, 2 lines, hole 22, t = 10 give (100 − 22) × 10 = 780; edges
                // of 40 give (29 + 29) × 10 = 580, so 580 is used.
                double xss9 = (group - (BoltPattern.nh - 1) * dDiameter) * plateThickness;
                double dnv9_p2 = (BoltPattern.ehL - 0.5 * dDiameter + (BoltPattern.ehR - 0.5 * dDiameter)) * plateThickness;
                result = Math.Min(xss9, dnv9_p2);

            }
            else
            {
                // With more lines, the central strip spans the pitches of both halves plus the
                // gauge, less the holes between.
                double xss9 = ((BoltPattern.nh - 2) * spaceBetwenBolts8 + group - (BoltPattern.nh - 1) * dDiameter) * plateThickness;
                double dnv9_p2 = (BoltPattern.ehL - 0.5 * dDiameter + (BoltPattern.ehR - 0.5 * dDiameter)) * plateThickness;
                double dnt9_p1 = Math.Min(xss9, dnv9_p2);
                // The inner plate strip uses the pitch between the lines inside it and the inner
                // plate thickness.
                double dnv9_p1 = ((Anv - 1) * spaceBetwenBolts8 - (Anv - 1) * dDiameter) * Anv2;
                double dnv9_p2xss = (tColumnOff - 0.5 * dDiameter + (bColumnOff - 0.5 * dDiameter)) * Anv2;
                double dnv9 = Math.Min(dnv9_p1, dnv9_p2xss);
                double dnv_fla;
                // The factor 2 counts the two inner plates; 0 drops the inner term.
                if (fillerData.nCreateInnerPlates == 1)
                    dnv_fla = 2.0;
                else
                    dnv_fla = 0.0;
                result = dnt9_p1 + dnv9 * dnv_fla;
            }
            return result;
        }

        /// <summary>
        /// Net shear area for splice plate block tearing: two paths along the beam through the
        /// outer plate, plus two through the inner plates when present, whose end distance is
        /// extended by the inner plate offset.
        /// </summary>
        double CalculateAnv(RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
        {
            double result;
            double spacesBetwenBolts1;
            double EvT;
            double dDiameter;
            double plateThickness;
            double platethick;
            if (top)
            {
                if (right)
                {
                    spacesBetwenBolts1 = fillerData.dFlangeBoltsIntermDist2ndBeamTop;
                    // The inner plate end distance is the outer one plus the inner plate's
                    // distance from the edge on this beam.
                    EvT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge2ndBeamTop;
                }
                else
                {
                    spacesBetwenBolts1 = fillerData.dFlangeBoltsIntermDist1stBeamTop;
                    EvT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge1stBeamTop;
                }
                dDiameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
                plateThickness = fillerData.dFlangePlateThicknessTop;
                platethick = fillerData.dInnerPlatesThicknessTop;
            }
            else
            {
                if (right)
                {
                    spacesBetwenBolts1 = fillerData.dFlangeBoltsIntermDist2ndBeamBottom;
                    EvT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge2ndBeamBottom;
                }
                else
                {
                    spacesBetwenBolts1 = fillerData.dFlangeBoltsIntermDist1stBeamBottom;
                    EvT = BoltPattern.evT + fillerData.dInnerPlatesDistFromEdge1stBeamBottom;
                }
                dDiameter = BoltPattern.BoltDiameter + BoltPattern.Hole.HoleTolerance;
                plateThickness = fillerData.dFlangePlateThicknessBottom;
                platethick = fillerData.dInnerPlatesThicknessBottom;
            }
            double xss9;
            double dnv9_p1;
            if (BoltPattern.nh / 2 == 1)
            {
                // Example: 2 columns at 80, evT = 40, hole 22, t = 10 give 2 × (80 + 40 − 33) × 10
                // = 1740.
                xss9 = 2 * ((BoltPattern.nv - 1) * spacesBetwenBolts1 + BoltPattern.evT - (BoltPattern.nv - 0.5) * dDiameter) * plateThickness;
                dnv9_p1 = ((BoltPattern.nv - 1) * spacesBetwenBolts1 + EvT - (BoltPattern.nv - 0.5) * dDiameter) * platethick;
            }
            else
            {
                xss9 = 2 * ((BoltPattern.nv - 1) * spacesBetwenBolts1 + BoltPattern.evT - (BoltPattern.nv - 0.5) * dDiameter) * plateThickness;
                dnv9_p1 = ((BoltPattern.nv - 1) * spacesBetwenBolts1 + EvT - (BoltPattern.nv - 0.5) * dDiameter) * platethick;
            }
            double dnv_fla;
            // The factor 2 counts the two inner plates; 0 drops the inner term.
            if (fillerData.nCreateInnerPlates == 1)
                dnv_fla = 2.0;
            else
                dnv_fla = 0.0;
            result = xss9 + dnv_fla * dnv9_p1;
            return result;

        }

        /// <summary>
        /// Ultimate strength for the splice plate checks: the outer plate's Fu, lowered to the
        /// inner plate's Fu when inner plates exist and are weaker.
        /// </summary>
        double CalculateFu(RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
        {
            double result = 0.0;
            if (top)
            {
                result = m_TopFlangePlateMaterial.Fu;
                // The inner material is compared only when inner plates are created; otherwise its
                // value is ignored.
                if (m_TopInnerPlateMaterial.Fu < result && fillerData.nCreateInnerPlates == 1)
                    result = m_TopInnerPlateMaterial.Fu;
            }
            else
            {
                result = m_BottomFlangePlateMaterial.Fu;
                if (m_BottomInnerPlateMaterial.Fu < result && fillerData.nCreateInnerPlates == 1)
                    result = m_BottomInnerPlateMaterial.Fu;
            }

            return result;
        }

        /// <summary>
        /// Yield strength counterpart of CalculateFu, with the same inner plate rule.
        /// </summary>
        double CalculateFy(RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
        {
            double result;
            if (top)
            {
                result = m_TopFlangePlateMaterial.Fy;
                if (m_TopInnerPlateMaterial.Fy < result && fillerData.nCreateInnerPlates == 1)
                    result = m_TopInnerPlateMaterial.Fy;
            }
            else
            {
                result = m_BottomFlangePlateMaterial.Fy;
                if (m_BottomInnerPlateMaterial.Fy < result && fillerData.nCreateInnerPlates == 1)
                    result = m_BottomInnerPlateMaterial.Fy;
            }
            return result;
        }

        /// <summary>
        /// Net-section check of the flange for preloaded bolts at the ultimate slip state. The
        /// per-bolt force comes from N and M over the bolt count, the net area is the weaker of the
        /// plate/flange section and the inner plates, and the check runs only for a non-negative
        /// per-bolt force.
        /// </summary>
        CheckState TensionVerificationsOfCategoryC(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool top, bool right, BoltStrengthCheck BoltInspector)
        {
            CheckState result = CheckState.kOK;
            Report.AddSection(Prompts.Instance["JCheck_TensionVerificationOfCategoryC"]);
            double fyInner = 0;
            double hm;
            double Anet;
            double Line;
            double LineforceFla;
            double gammaM0;
            gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            double inner = 0;
            double innerWidth = 0;
            double innerThickness = 0;
            double platefy;
            double fyf;
            double Flangefu;
            int nNv;
            // Stagger types 1 and 2 remove half a line of bolts. Example: 2 × 4 − 2 = 6.
            nNv = BoltPattern.nv * BoltPattern.nh;
            if (BoltInspector.StaggerType == 1 || BoltInspector.StaggerType == 2)
                nNv = nNv - BoltPattern.nh / 2;
            // The flange force comes from M reduced by V × Ev over the lever arm; both Ev and
            // MomentArm were set on the inspector by checkBoltsOnFlange.
            hm = (m_dfM[nTorsorsIndex] - m_dfV[nTorsorsIndex] * BoltInspector.Ev) / BoltInspector.MomentArm;
            if (top)
            {
                // The force is split evenly over the bolts, with M adding on top and subtracting
                // on the bottom.
                LineforceFla = (m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges + hm) / nNv;
            }
            else
            {
                LineforceFla = (m_dfN[nTorsorsIndex] / BoltInspector.NumberOfFlanges - hm) / nNv;
            }
            double ass;
            double am;
            double tyf;
            double df81;
            double diameter;
            am = m_ProfilesData[right ? 1 : 0].W;
            df81 = m_ProfilesData[right ? 1 : 0].tf;
            fyf = m_ProfilesData[right ? 1 : 0].Material.Fy;
            double inputed = 0;
            if (top)
            {
                ass = fillerData.dFlangePlateWidthTop;
                tyf = fillerData.dFlangePlateThicknessTop;
                platefy = m_TopFlangePlateMaterial.Fy;
                if (fillerData.nCreateInnerPlates == 1)
                {
                    innerWidth = fillerData.dInnerPlatesWidthTop;
                    innerThickness = fillerData.dInnerPlatesThicknessTop;
                    inner = 2;
                    fyInner = m_TopInnerPlateMaterial.Fy;
                }
                diameter = fillerData.dFlangeBoltsDiameterTop;
                inputed = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeTop, fillerData.dInnerPlatesWidthTop, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistTop, fillerData.dFlangeBoltsEdgeDistFromEdgesTop, fillerData.dFlangeBoltsGaugeDistTop);
            }
            else
            {
                ass = fillerData.dFlangePlateWidthBottom;
                tyf = fillerData.dFlangePlateThicknessBottom;
                platefy = m_BottomFlangePlateMaterial.Fy;
                if (fillerData.nCreateInnerPlates == 1)
                {
                    innerWidth = fillerData.dInnerPlatesWidthBottom;
                    innerThickness = fillerData.dInnerPlatesThicknessBottom;
                    inner = 2;
                    fyInner = m_BottomInnerPlateMaterial.Fy;
                }
                diameter = fillerData.dFlangeBoltsDiameterBottom;
                inputed = CalculateNvInner(fillerData.dInnerPlatesDistFromEdgeBottom, fillerData.dInnerPlatesWidthBottom, BoltPattern.nh, fillerData.dFlangeBoltsIntermDistBottom, fillerData.dFlangeBoltsEdgeDistFromEdgesBottom, fillerData.dFlangeBoltsGaugeDistBottom);
            }
            // The thinner of splice plate and beam flange, and the narrower of their widths,
            // define the section.
            double xsedy = Math.Min(tyf, df81);
            double df85 = Math.Min(ass, am);
            // This net area deducts the plain bolt diameter, without hole tolerance.
            if (fillerData.nCreateInnerPlates == 0)
            {
                Anet = (df85 - BoltPattern.nh * diameter) * xsedy;
                Flangefu = Math.Min(platefy, fyf);
            }
            else
            {
                double bGross = inner * (innerWidth - inputed * diameter) * innerThickness;
                double anetBolts = (df85 - BoltPattern.nh * diameter) * xsedy;

                // Math.Min returns one of its inputs unchanged, so the equality test finds out
                // whether the inner plates govern.
                Anet = Math.Min(bGross, anetBolts);
                if (Anet == bGross)
                    Flangefu = fyInner;
                else
                    Flangefu = Math.Min(platefy, fyf);
            }
            // Flangefu holds a yield strength here, and the resistance is Anet × f / γM0.
            Line = Anet * Flangefu / gammaM0;
            // For a negative per-bolt force only the section heading is written and the status
            // stays kOK.
            if (LineforceFla >= 0)
            {
                AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula"]);
                AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended_Vals"], LineforceFla, BoltPattern.nh, Anet, Flangefu, gammaM0));
                result |= Report.Inequality("Inequality_Force", LineforceFla * BoltPattern.nh, Line);
            }
            return result;
        }

        /// <summary>
        /// Web counterpart of the category C check: the largest bolt force from
        /// ComputeShearForcesSpliceJoint, times the bolt rows, is compared with a flange-thickness
        /// strip over the lever arm less the bolt diameters.
        /// </summary>
        CheckState TensionVerificationsOfCategoryCOnWeb(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool right, BoltStrengthCheck BoltInspector)
        {
            CheckState result = CheckState.kOK;
            Report.AddSection(Prompts.Instance["JCheck_TensionVerificationOfCategoryC"]);
            double LineForBolt;
            double LineforceFla;
            double dGroups;
            double[] NwebTop;
            double[] NwebDown;
            int tfTop;
            double tyf;
            if (right)
            {
                tyf = m_ProfilesData[1].tf;
            }
            else
            {
                tyf = m_ProfilesData[0].tf;
            }
            // Only the largest resultant bolt force is used; the other outputs are computed and
            // ignored here.
            ComputeShearForcesSpliceJoint(m_dfN[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex], out LineForBolt, out LineforceFla, out dGroups, out NwebTop, out NwebDown, out tfTop, BoltPattern, BoltInspector, right, fillerData);
            double dbt;
            double anet;
            double platefy;
            double gammaM0 = AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
            // The yield strength comes from the profile of the side being checked.
            platefy = Math.Min(m_WebPlateMaterial.Fy, m_ProfilesData[right ? 1 : 0].Material.Fy);
            // Strip area = (MomentArm − rows × bolt diameter) × flange thickness of this side.
            dbt = (BoltInspector.MomentArm - BoltPattern.nv * fillerData.dWebBoltsDiameter) * tyf;
            anet = dbt * platefy / gammaM0;
            // For a negative bolt force only the heading is written and the status stays kOK.
            if (LineForBolt >= 0)
            {
                AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula"]);
                AddReportLine(Report, Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended"]);
                AddReportLine(Report, GenericString.Format(Prompts.Instance["JCheck_TensionVerificationOfCategoryC_Formula_Extended_Vals"], LineForBolt, BoltPattern.nv, dbt, platefy, gammaM0));
                result |= Report.Inequality("Inequality_Force", LineForBolt * BoltPattern.nv, anet);
            }
            return result;
        }

        /// <summary>
        /// Elastic bolt group analysis. Direct shares N/n and V/n go to every bolt, and the
        /// twisting moment V × l − M − N × e is spread in proportion to each bolt's distance from
        /// the group centroid. Returns the largest resultant, its index and the per-bolt twisting
        /// components.
        /// </summary>
        void ComputeShearForcesSpliceJoint(double dN, double dV, double dM, out double dFvEd, out double dFvEdNx, out double dFvEdVy, out double[] dFvEdMx, out double[] dFvEdMy, out int k_max, RectangularBoltPattern BoltPattern, BoltStrengthCheck BoltInspector, bool right, JointFillerData fillerData)
        {
            // Stagger types 1 and 2 remove nh/2 bolts, as in the flange checks.
            int NoOfBolts = BoltPattern.nv * BoltPattern.nh;
            if (BoltInspector.StaggerType == 1 || BoltInspector.StaggerType == 2)
                NoOfBolts = NoOfBolts - BoltPattern.nh / 2;

            // Every bolt receives the same direct share.
            dFvEdNx = dN / NoOfBolts;
            dFvEdVy = dV / NoOfBolts;

            double dGap;
            if (right)
                dGap = fillerData.dGapTo2ndBeam;
            else
                dGap = fillerData.dGapTo1stBeam;
            // Lever arm of V: half the pattern length plus gap plus the inspector's left offset.
            double dl = BoltPattern.HorizLength / 2 + dGap + BoltInspector.BoltHorizontalLeftOffset[1];
            double dAnet;
            GetNEccentricity(fillerData, BoltPattern, out dAnet, BoltPattern.VertLength / 2, right, !BoltInspector.BoltCheckingOnFlange);
            // Centroid positions along each axis, measured from the first bolt line.
            double dGx = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistCols);
            double dGy = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);

            // The fixed 10 × 10 buffers hold indices up to 9, so the loops below rely on each
            // spacing array having at most 10 entries.
            double[,] CijX = new double[10, 10];
            double[,] CijY = new double[10, 10];

            // dIxy is the polar sum Σ(cx² + cy²) over all grid positions.
            double dIxy = 0;
            for (int i = 1; i <= BoltPattern.IntermedDistCols.Length - 1; i++)
            {
                for (int j = 1; j <= BoltPattern.IntermedDistRows.Length - 1; j++)
                {
                    getRadialDist(i, j, dGx, dGy, out CijX[i, j], out CijY[i, j], BoltPattern);
                    dIxy += Math.Pow(CijX[i, j], 2) + Math.Pow(CijY[i, j], 2);
                }
            }

            // The arrays hold nv × nh entries, one per grid position visited below.
            int NoRightBolts = BoltPattern.nv * BoltPattern.nh;
            dFvEdMx = new double[NoRightBolts];
            dFvEdMy = new double[NoRightBolts];
            dFvEd = 0;
            k_max = 0;

            int k = 0;
            for (int i = 1; i <= BoltPattern.IntermedDistCols.Length - 1; i++)
            {
                for (int j = 1; j <= BoltPattern.IntermedDistRows.Length - 1; j++)
                {
                    // Twisting components: T × cy / Σr² and T × cx / Σr², with T = V × l − M − N ×
                    // e.
                    dFvEdMx[k] = (dV * dl - dM - dN * dAnet) * CijY[i, j] / dIxy;
                    dFvEdMy[k] = (dV * dl - dM - dN * dAnet) * CijX[i, j] / dIxy;
                    // The resultant adds the direct and twisting parts per axis; the largest one
                    // and its index are kept.
                    double buffer = Math.Sqrt(Math.Pow(dFvEdNx + dFvEdMx[k], 2) + Math.Pow(dFvEdVy + dFvEdMy[k], 2));
                    if (buffer > dFvEd)
                    {
                        k_max = k;
                        dFvEd = buffer;
                    }
                    k++;
                }
            }
        }

        /// <summary>
        /// Mean position of bolt lines whose gaps are in dist[1..], with the first line at 0 and
        /// dist[0] unused. Example: gaps 60, 60 with Length 4 give positions 0, 60, 120 and (60 +
        /// 120) / 3 = 60.
        /// </summary>
        double getWeightCenterCoordinateOnOneDir(double[] dist)
        {
            double dTotalDistaceFromStart = 0;
            double dTotalDistance = 0;
            int length = dist.Length - 1;

            // One line or fewer has its centroid at 0.
            if (length <= 1)
                return 0.0;

            // dTotalDistance is the running position of each line after the first; their sum over
            // the line count is the mean.
            for (int i = 1; i < dist.Length - 1; i++)
            {
                dTotalDistance += dist[i];
                dTotalDistaceFromStart += dTotalDistance;
            }
            // Divides by the line count, Length − 1, which includes the first line at position 0.
            return dTotalDistaceFromStart / length;
        }

        /// <summary>
        /// Signed distance of grid line (i, j) from the centroid: the sum of the gaps before line i
        /// (and before line j) less the centroid coordinate.
        /// </summary>
        void getRadialDist(int i, int j, double XG, double YG, out double CijX, out double CijY, RectangularBoltPattern BoltPattern)
        {
            double XGi = 0.0;
            double YGi = 0.0;
            for (int ii = 1; ii < i; ii++)
            {
                XGi += BoltPattern.IntermedDistCols[ii];
            }
            for (int jj = 1; jj < j; jj++)
            {
                YGi += BoltPattern.IntermedDistRows[jj];
            }

            // Example: gaps 60, 60 and i = 3 give 120 − 60 = 60.
            CijX = XGi - XG;
            CijY = YGi - YG;
        }

        /// <summary>
        /// Moments of inertia of a three-sided weld of thickness dWeldThick wrapped outside a
        /// rectangle: along its top (dWeldLenTop), its left side (height dWeldLenRight) and its
        /// bottom (dWeldLenBottom). The eight vertices trace this C-shaped outline, and the polygon
        /// library returns Ix and Iy.
        /// </summary>
        void getWeldMommentOfInertia(double dWeldLenTop, double dWeldLenBottom, double dWeldLenRight, double dWeldThick, out double dIx, out double dIy)
        {
            dIx = 0.0;
            dIy = 0.0;
            double dIxy;
            DSCGEOMCOMLib.Point3d ptCentroid;
            DSCGEOMCOMLib.Point3d pt1 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pt2 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pt3 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pt4 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pt5 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pt6 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pt7 = new DSCGEOMCOMLib.Point3dClass();
            DSCGEOMCOMLib.Point3d pt8 = new DSCGEOMCOMLib.Point3dClass();
            ((DSCGEOMCOMLib.IPoint3d)pt1).Create(dWeldLenTop, dWeldLenRight, 0.0);
            ((DSCGEOMCOMLib.IPoint3d)pt2).Create(0.0, dWeldLenRight, 0.0);
            ((DSCGEOMCOMLib.IPoint3d)pt3).Create(0.0, 0.0, 0.0);
            ((DSCGEOMCOMLib.IPoint3d)pt4).Create(dWeldLenBottom, 0.0, 0.0);
            ((DSCGEOMCOMLib.IPoint3d)pt5).Create(dWeldLenBottom, -dWeldThick, 0.0);
            ((DSCGEOMCOMLib.IPoint3d)pt6).Create(-dWeldThick, -dWeldThick, 0.0);
            ((DSCGEOMCOMLib.IPoint3d)pt7).Create(-dWeldThick, dWeldLenRight + dWeldThick, 0.0);
            ((DSCGEOMCOMLib.IPoint3d)pt8).Create(dWeldLenTop, dWeldLenRight + dWeldThick, 0.0);

            // The vertices are appended in outline order, inner corners then outer corners, and
            // Reinitialize is called before the moments are read; the product of inertia and
            // centroid are discarded.
            DSCGEOMCOMLib.AugPolygon3dClass polygon = new DSCGEOMCOMLib.AugPolygon3dClass();
            DSCGEOMCOMLib.vertexInfo vertex = new DSCGEOMCOMLib.vertexInfoClass();
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt1, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt2, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt3, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt4, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt5, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt6, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt7, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).AppendNewVertex(pt8, vertex, false);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).Reinitialize(true);
            ((DSCGEOMCOMLib.IAugPolygon3d)polygon).GetMomentsOfInertia(out dIx, out dIy, out dIxy, out ptCentroid);
        }

        /// <summary>
        /// Offset of the axial force from the bolt or weld group. In web mode it is the distance
        /// from the beam start point to a point h/2 along the reference direction from the beam's
        /// physical origin, less DistY and the splice's distance from the top. In flange mode it is
        /// the beam's X offset with the sign flipped.
        /// </summary>
        void GetNEccentricity(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dNEccentricity, double DistY, bool right, bool web)
        {
            dNEccentricity = 0.0;
            IVector3d RefVec;
            IVector3d vLevelVector;
            IVector3d DipVec;
            // RefVec gives the direction in which the profile centre is located; the other two
            // directions are not used.
            Utils.getAngleDirections((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out RefVec, out vLevelVector, out DipVec);

            bool bRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bRotated, true);
            IBeam beam;
            if (right)
                beam = (IBeam)m_joint.InputObjects[1];
            else
                beam = (IBeam)m_joint.InputObjects[0];

            // A rotated main beam measures across its height, otherwise across its width.
            double h = 0;
            if (bRotated)
                h = m_ProfilesData[right ? 1 : 0].H;
            else
                h = m_ProfilesData[right ? 1 : 0].W;

            IPoint3d vertCenterOfProfile;
            // Moves half of h from the physical origin to reach the profile centre.
            Utils.movePoint(beam.PhysicalCSStart.Origin, RefVec, h / 2, out vertCenterOfProfile);
            // Ldist is how far that centre lies from the beam start point.
            double Ldist = vertCenterOfProfile.DistanceTo(beam.StartPoint);
            // In web mode the splice offset follows the alignment and distance relation rules of
            // the web edge-distance methods; centred mode places it at h/2 − plate width/2 + edge
            // distance + shift. Example: h = 400, width 300, edge 40, shift 0 give 90.
            if (web)
            {
                double distSplice;
                if (fillerData.nWebPlateAlignment == 2 || fillerData.nWebPlateAlignment == 3)
                    if (fillerData.nDistanceRelation == 1)
                        distSplice = fillerData.dDistWebPlateFromTop;
                    else
                        distSplice = fillerData.dDistWebPlateFromTop + fillerData.dWebBoltsEdgeDistFromEdges;
                else
                    distSplice = h / 2 - fillerData.dWidthWebPlate / 2 + fillerData.dWebBoltsEdgeDistFromEdges + fillerData.dDistWebPlateFromTop;
                // Subtracts the group half-height (DistY) and the splice offset from the centre
                // distance.
                dNEccentricity = Ldist - DistY - distSplice;
            }
            else
            {
                // Flange mode ignores DistY and returns −BeamOffsetX, which the block tearing
                // checks compare with zero.
                dNEccentricity = -beam.BeamOffsetX;
            }
        }

        /// <summary>
        /// Bolt count after staggering. On flanges, stagger types 1 and 2 remove nh/2 bolts. On
        /// webs, nv/2 bolts are removed, plus one more for type 1 with an odd row count.
        /// </summary>
        int CalculateBoltsNumber(int nStaggerType, bool bCheckOnFlange, RectangularBoltPattern boltPattern, out bool bZigZagEnable)
        {
            // Any non-zero stagger type enables zigzag; the callers use the returned count only
            // then.
            bZigZagEnable = (nStaggerType == 0) ? false : true;
            int nv = boltPattern.nh * boltPattern.nv;
            // Example flange: nh = 4, nv = 3, type 1 give 12 − 2 = 10.
            if (bCheckOnFlange)
            {
                if (nStaggerType == 1 || nStaggerType == 2)
                    nv = nv - boltPattern.nh / 2;
            }
            else
            {
                // Example web: nv = 3, nh = 2 give 6 − 1 − 1 = 4 for type 1 and 6 − 1 = 5 for
                // other types, type 0 included; with type 0 the caller ignores the count.
                if (nStaggerType == 1)
                {
                    nv = nv - boltPattern.nv / 2;
                    if (boltPattern.nv % 2 != 0)
                        nv = nv - 1;
                }
                else
                    nv = nv - boltPattern.nv / 2;
            }
            return nv;
        }

        /// <summary>
        /// Returns a bolt resistance factor. With web reinforcement, a plate at least d/3 thick
        /// gives 9d / (8d + 3tp). A joint longer than 15d then replaces that with 1 − (Lj − 15d) /
        /// (200d). When neither condition holds the result is 0.
        /// </summary>
        double Calculate_dFvRd(RectangularBoltPattern boltPattern, double dLj, double dThicknessRightReinforcementPlate, double dThicknessLeftReinforcementPlate, bool bBoltCheckingOnRightFlange, int nWebReinforcedPlate)
        {
            double temp = 0;
            if (nWebReinforcedPlate == 1)
            {
                if (bBoltCheckingOnRightFlange == true)
                {
                    // Example: d = 20, tp = 10 ≥ 6.67 give 180 / (160 + 30) ≈ 0.947.
                    if (dThicknessRightReinforcementPlate >= boltPattern.BoltDiameter / 3)
                        temp = 9 * boltPattern.BoltDiameter / (8 * boltPattern.BoltDiameter + 3 * dThicknessRightReinforcementPlate);
                }
                else
                {
                    if (dThicknessLeftReinforcementPlate >= boltPattern.BoltDiameter / 3)
                        temp = 9 * boltPattern.BoltDiameter / (8 * boltPattern.BoltDiameter + 3 * dThicknessLeftReinforcementPlate);
                }
            }
            // Example: d = 20, Lj = 400 give 1 − 100 / 4000 = 0.975. This assignment overwrites
            // any reinforcement factor set above.
            if (dLj > 15 * boltPattern.BoltDiameter)
                temp = 1 - (dLj - 15 * boltPattern.BoltDiameter) / (200 * boltPattern.BoltDiameter);
            return temp;
        }

        /// <summary>
        /// Adds the bolt verification chapter for the checked part: flange chapters by upper/lower
        /// and right/left, web chapters by right/left.
        /// </summary>
        void DisplayChapterName(ref JointDesignReport Report, bool bBoltCheckingOnFlange, bool bBoltCheckingOnUpperFlange, bool bBoltCheckingOnRightFlange, bool bBoltCheckingOnRightWeb)
        {
            if (bBoltCheckingOnFlange)
            {
                if (bBoltCheckingOnUpperFlange)
                {
                    if (bBoltCheckingOnRightFlange)
                        Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightUpperFlange"]);
                    else
                        Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftUpperFlange"]);
                }
                else
                {
                    if (bBoltCheckingOnRightFlange)
                        Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightLowerFlange"]);
                    else
                        Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftLowerFlange"]);
                }
            }
            else
            {
                if (bBoltCheckingOnRightWeb)
                    Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationRightWeb"]);
                else
                    Report.AddChapter(Prompts.Instance["JCheck_BoltVerificationLeftWeb"]);
            }
        }

        /// <summary>
        /// Builds the bolt summary for the report: one entry per bolted group chosen with the same
        /// splice and connection type rules as CheckJoint. Groups with a zero bolt count are left
        /// out.
        /// </summary>
        System.Collections.Generic.List<BoltInfo> GetBoltProperties(JointFillerData fillerData)
        {
            System.Collections.Generic.List<BoltInfo> boltsProp = new System.Collections.Generic.List<BoltInfo>();
            // The hole tolerance default is read again here rather than taken from
            // m_dfHoleTolerance.
            double dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Flange groups are listed for the same splice types whose flanges CheckJoint checks.
            if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 4)
            {
                if (fillerData.nFlangePlateConnectionTypeTop != 2 && fillerData.nFlangePlateConnectionTypeTop != 3)
                {
                    BoltInfo bolt = new BoltInfo();
                    bolt.Name = AstorJointsCalculation.Instance.getBoltName(16);
                    bolt.BoltType = fillerData.sFlangeBoltsStandardTop;
                    bolt.Diameter = fillerData.dFlangeBoltsDiameterTop;
                    // Flange bolts are counted on both sides of the web: columns × rows × 2.
                    // Example: 2 columns, 1 row give 4.
                    bolt.Number = fillerData.nFlangeBoltsNoCols1stBeamTop * fillerData.nFlangeBoltsNoRowsTop * 2;
                    bolt.Grade = fillerData.sFlangeBoltsMaterialTop;
                    bolt.Assembly = fillerData.sFlangeBoltsSetTop;
                    // The value stored as HoleDiameter is the default hole tolerance read above.
                    bolt.HoleDiameter = dHoleTolerance;
                    double dArea = 0;
                    Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out dArea);
                    bolt.Area = dArea;
                    // A group with no bolts is not listed.
                    if (bolt.Number != 0)
                        boltsProp.Add(bolt);
                }
                if (fillerData.nFlangePlateConnectionTypeTop != 1 && fillerData.nFlangePlateConnectionTypeTop != 3)
                {
                    BoltInfo bolt = new BoltInfo();
                    bolt.Name = AstorJointsCalculation.Instance.getBoltName(17);
                    bolt.BoltType = fillerData.sFlangeBoltsStandardTop;
                    bolt.Diameter = fillerData.dFlangeBoltsDiameterTop;
                    bolt.Number = fillerData.nFlangeBoltsNoCols2ndBeamTop * fillerData.nFlangeBoltsNoRowsTop * 2;
                    bolt.Grade = fillerData.sFlangeBoltsMaterialTop;
                    bolt.Assembly = fillerData.sFlangeBoltsSetTop;
                    bolt.HoleDiameter = dHoleTolerance;
                    double dArea = 0;
                    Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out dArea);
                    bolt.Area = dArea;
                    if (bolt.Number != 0)
                        boltsProp.Add(bolt);
                }
            }
            if (fillerData.nTypeOfSplice == 1 || fillerData.nTypeOfSplice == 3 || fillerData.nTypeOfSplice == 5)
            {
                if (fillerData.nFlangePlateConnectionTypeBottom != 2 && fillerData.nFlangePlateConnectionTypeBottom != 3)
                {
                    BoltInfo bolt = new BoltInfo();
                    bolt.Name = AstorJointsCalculation.Instance.getBoltName(18);
                    bolt.BoltType = fillerData.sFlangeBoltsStandardBottom;
                    bolt.Diameter = fillerData.dFlangeBoltsDiameterBottom;
                    bolt.Number = fillerData.nFlangeBoltsNoCols1stBeamBottom * fillerData.nFlangeBoltsNoRowsBottom * 2;
                    bolt.Grade = fillerData.sFlangeBoltsMaterialBottom;
                    bolt.Assembly = fillerData.sFlangeBoltsSetBottom;
                    bolt.HoleDiameter = dHoleTolerance;
                    double dArea = 0;
                    Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out dArea);
                    bolt.Area = dArea;
                    if (bolt.Number != 0)
                        boltsProp.Add(bolt);
                }
                if (fillerData.nFlangePlateConnectionTypeBottom != 1 && fillerData.nFlangePlateConnectionTypeBottom != 3)
                {
                    BoltInfo bolt = new BoltInfo();
                    bolt.Name = AstorJointsCalculation.Instance.getBoltName(19);
                    bolt.BoltType = fillerData.sFlangeBoltsStandardBottom;
                    bolt.Diameter = fillerData.dFlangeBoltsDiameterBottom;
                    bolt.Number = fillerData.nFlangeBoltsNoCols2ndBeamBottom * fillerData.nFlangeBoltsNoRowsBottom * 2;
                    bolt.Grade = fillerData.sFlangeBoltsMaterialBottom;
                    bolt.Assembly = fillerData.sFlangeBoltsSetBottom;
                    bolt.HoleDiameter = dHoleTolerance;
                    double dArea = 0;
                    Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out dArea);
                    bolt.Area = dArea;
                    if (bolt.Number != 0)
                        boltsProp.Add(bolt);
                }
            }
            // Web groups are listed for every splice type except 3, as in CheckJoint.
            if (fillerData.nTypeOfSplice != 3)
            {
                // The 1stBeam web bolts are listed for connection types 0 and 1 and the 2ndBeam
                // bolts for 0 and 2, the same bolted sides that CheckJoint checks.
                if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 1)
                {
                    BoltInfo bolt = new BoltInfo();
                    bolt.Name = AstorJointsCalculation.Instance.getBoltName(14);
                    bolt.BoltType = fillerData.sWebBoltsStandard;
                    bolt.Diameter = fillerData.dWebBoltsDiameter;
                    // Web bolt count is columns on this beam × rows, with no doubling.
                    bolt.Number = fillerData.nWebBoltsNoCols1stBeam * fillerData.nWebBoltsNoRows;
                    bolt.Grade = fillerData.sWebBoltsMaterial;
                    bolt.Assembly = fillerData.sWebBoltsSet;
                    bolt.HoleDiameter = dHoleTolerance;
                    double dArea = 0;
                    Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out dArea);
                    bolt.Area = dArea;
                    if (bolt.Number != 0)
                        boltsProp.Add(bolt);
                }
                if (fillerData.nWebPlateConnectionType == 0 || fillerData.nWebPlateConnectionType == 2)
                {
                    BoltInfo bolt = new BoltInfo();
                    bolt.Name = AstorJointsCalculation.Instance.getBoltName(15);
                    bolt.BoltType = fillerData.sWebBoltsStandard;
                    bolt.Diameter = fillerData.dWebBoltsDiameter;
                    bolt.Number = fillerData.nWebBoltsNoCols2ndBeam * fillerData.nWebBoltsNoRows;
                    bolt.Grade = fillerData.sWebBoltsMaterial;
                    bolt.Assembly = fillerData.sWebBoltsSet;
                    bolt.HoleDiameter = dHoleTolerance;
                    double dArea = 0;
                    Utils.getBoltTensileStressArea(bolt.BoltType, bolt.Diameter, out dArea);
                    bolt.Area = dArea;
                    if (bolt.Number != 0)
                        boltsProp.Add(bolt);
                }
            }
            return boltsProp;
        }

        /// <summary>
        /// Reports no used parameters: the array handed back is always empty.
        /// </summary>
        public void GetUsedParameters(ref Array pUsedParams)
        {
            string[] parameters = new string[0];
            pUsedParams = parameters;
        }
    }
}

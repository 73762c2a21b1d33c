/*
 * Provides static lookup data for connection code checking. It holds two transaction names that
 * are read from HelperMethods.ReadUPS_PRP on first use and then cached. It also holds a table
 * pairing structural analysis strength parameters with their units, and a table translating a node
 * calculation status into a Revit code-checking status.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.AdvanceSteel.DotNetRoots.Utility; // Interaction messages
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.SteelConnectionsDB.Utils
{
  public static class CodeCheckUtils
  {
    #region #UPS_PRP
    /// <summary>
    /// The name is fetched on first access and cached in the backing field below; the read happens
    /// in the getter, not when the type is initialized.
    /// </summary>
    public static string IdlingTransactionName_UpdateParameters
    {
      get
      {
        // A blank or whitespace result is not treated as cached, so the read repeats on each
        // access until it returns text.
        if (string.IsNullOrWhiteSpace(_IdlingTransactionName_UpdateParameters))
          _IdlingTransactionName_UpdateParameters = HelperMethods.ReadUPS_PRP(120631);
        return _IdlingTransactionName_UpdateParameters;
      }
    }
    public static string IdlingTransactionName_SetCodeCheckStatus
    {
      get
      {
        // Same caching rule as the update-parameters name, with its own argument and backing
        // field.
        if (string.IsNullOrWhiteSpace(_IdlingTransactionName_SetCodeCheckStatus))
          _IdlingTransactionName_SetCodeCheckStatus = HelperMethods.ReadUPS_PRP(120632);
        return _IdlingTransactionName_SetCodeCheckStatus;
      }
    }
    #endregion

    /// <summary>
    /// Twelve entries: the six shear strengths (negative and positive along X, Y and Z) use
    /// newtons, and the six bending strengths use newton-meters.
    /// </summary>
    public static Dictionary<BuiltInParameter, ForgeTypeId> StructuralMemberForces = new Dictionary<BuiltInParameter, ForgeTypeId>()
    {
      {BuiltInParameter.STRUCTURAL_ANALYSIS_SHEAR_STRENGTH_SHAPE_X_NEG,                   UnitTypeId.Newtons },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_SHEAR_STRENGTH_SHAPE_X_POS,                   UnitTypeId.Newtons },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_SHEAR_STRENGTH_SHAPE_Y_NEG,                   UnitTypeId.Newtons },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_SHEAR_STRENGTH_SHAPE_Y_POS,                   UnitTypeId.Newtons },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_SHEAR_STRENGTH_SHAPE_Z_NEG,                   UnitTypeId.Newtons },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_SHEAR_STRENGTH_SHAPE_Z_POS,                   UnitTypeId.Newtons },

      {BuiltInParameter.STRUCTURAL_ANALYSIS_BENDING_STRENGTH_SHAPE_X_NEG,                 UnitTypeId.NewtonMeters },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_BENDING_STRENGTH_SHAPE_X_POS,                 UnitTypeId.NewtonMeters },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_BENDING_STRENGTH_SHAPE_Y_NEG,                 UnitTypeId.NewtonMeters },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_BENDING_STRENGTH_SHAPE_Y_POS,                 UnitTypeId.NewtonMeters },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_BENDING_STRENGTH_SHAPE_Z_NEG,                 UnitTypeId.NewtonMeters },
      {BuiltInParameter.STRUCTURAL_ANALYSIS_BENDING_STRENGTH_SHAPE_Z_POS,                 UnitTypeId.NewtonMeters }
    };

    /// <summary>
    /// Both start blank so that the first getter call triggers the read.
    /// </summary>
    private static string _IdlingTransactionName_UpdateParameters = "";
    private static string _IdlingTransactionName_SetCodeCheckStatus = "";

    #region #calculationResultsMap
    /// <summary>
    /// Maps a node calculation status to the Revit code-checking status; NoIntact maps to NoCheck.
    /// </summary>
    public static Dictionary<UserAutoConstructionObject.NodeStatus, StructuralConnectionCodeCheckingStatus> CalculationStatusMap = new Dictionary<UserAutoConstructionObject.NodeStatus, StructuralConnectionCodeCheckingStatus>()
    {
      { UserAutoConstructionObject.NodeStatus.NoIntact, StructuralConnectionCodeCheckingStatus.NoCheck },
      { UserAutoConstructionObject.NodeStatus.Failed, StructuralConnectionCodeCheckingStatus.Failed },
      { UserAutoConstructionObject.NodeStatus.Warning, StructuralConnectionCodeCheckingStatus.Warning },
      { UserAutoConstructionObject.NodeStatus.OK, StructuralConnectionCodeCheckingStatus.OK }
    };
    #endregion
  }
}
